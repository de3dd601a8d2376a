/*
 * Contract for converting an object to a requested type, reporting success by boolean.
 */
using Newtonsoft.Json;
using System;

namespace Selmelio.Core.TypeConverters
{

    public interface iTypeConverter
    {
        bool To<TOut>(object value, out TOut output);
        Type Type { get; }
    }
}
