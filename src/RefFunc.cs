/// <summary>
/// Function shape taking three values plus one by-reference argument and returning a result.
/// </summary>
internal delegate TResult RefFunc<T1, T2, T3, T4, TResult>(T1 arg1, T2 arg2, T3 arg3, ref T4 arg4);
