using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Selmelio.Core
{
    /// <summary>
    /// Reflection helpers for flattening nested marked properties into a name/value map for export.
    /// </summary>
    public static class JsonExtensions
    {
        /// <summary>
        /// For all properties on the parent object marked with the <see cref="MergePropertiesAttribute"/>, this
        /// collects the merged values of their properties that have the <see cref="JsonPropertyAttribute"/> attribute,
        /// keyed by the prefix of the <see cref="MergePropertiesAttribute"/>.
        /// </summary>
        public static Dictionary<string, string> GetMergedProperties(this object parent)
        {
            Dictionary<string, string> propertyDictionary = new Dictionary<string, string>();

            if (parent == null)
            {
                return propertyDictionary;
            }

            // Keys of this map are the MergeProperties prefixes, not the property names.
            foreach (var public_prop in GetMergedPublicProperties(parent.GetType()))
            {
                //Each of these properties could be objects (ex: parent is Event, prop is Event.Geo)
                var value = public_prop.Value.GetValue(parent);
                if (value != null)
                {
                    foreach (KeyValuePair<string, string> kvp in GetMergedValues(value, public_prop.Key))
                    {
                        // The indexer is used so that a repeated key overwrites the earlier value
                        // instead of throwing.
                        propertyDictionary[kvp.Key] = kvp.Value;
                    }
                }
            }
            return propertyDictionary;
        }

        private static Dictionary<string, PropertyInfo> GetMergedPublicProperties(this Type type)
        {
            // The cache key is the type's full name, so each type is reflected over only once per
            // process.
            if (MergedPublicPropertiesCache.TryGetValue(type.FullName, out var publicProperties))
            {
                return publicProperties;
            }

            publicProperties = new Dictionary<string, PropertyInfo>();
            // Only class-typed properties qualify, so value types and structs are skipped even
            // when marked.
            foreach (var pair in type.PublicProperties().Where(pair => pair.Value.PropertyType.IsClass && pair.Value.IsDefined(typeof(MergePropertiesAttribute)))) //The attribute can be placed over a class
            {
                var att = pair.Value.GetCustomAttribute<MergePropertiesAttribute>();
                // If two properties share a prefix, the one enumerated last replaces the earlier
                // one.
                publicProperties[att.Prefix] = pair.Value;
            }

            // If another thread cached this type first, TryAdd keeps that entry and this
            // equivalent dictionary is returned instead.
            MergedPublicPropertiesCache.TryAdd(type.FullName, publicProperties);
            return publicProperties;
        }

        //We want this function to be private so that users can't get the merged values of any arbitrary object
        //Otherwise this function would need to throw exceptions for objects that should be merged differently
        private static Dictionary<string, string> GetMergedValues(this object item, string prefix)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            if (item == null)
            {
                return result;
            }

            foreach (var prop in item.GetType().StringablePublicProperties().Where(p => p.Value.IsDefined(typeof(JsonPropertyAttribute))))
            {
                var attribute = prop.Value.GetCustomAttribute<JsonPropertyAttribute>();
                var value = prop.Value.GetValue(item);
                if (value != null)
                    result[prefix + (attribute.PropertyName ?? prop.Value.Name)] = value.ToString();
            }
            return result;
        }

        private static readonly ConcurrentDictionary<string, Dictionary<string, PropertyInfo>> MergedPublicPropertiesCache = new ConcurrentDictionary<string, Dictionary<string, PropertyInfo>>();

        public static JsonSerializerSettings SerializerSettings { get; } = new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii };
    }
}
