namespace Selmelio.Core
{
    /// <summary>
    /// General.
    /// </summary>
    public interface iStringable
    {
        /// <returns>This object as a <see cref="string" />.</returns>
        string ToString();
    }
}
