/*
 * Maps between objects of a class T and string-keyed records by reflection. A TypePopulator<T>
 * builds one setter action, once per instance, for each public property that
 * StringablePublicProperties returns and whose type is listed in TypeMappings. Populate and
 * CreateInstance then run these actions against a record, reading each value by the property's key
 * or its lowered DatabaseColumn name. ToDataDictionary works the other way: it turns each
 * supported property into a string through the static DePopulators table and skips empty results.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Selmelio.Core
{
    /// <summary>
    /// Renames the record key for one property. Both directions lower the given Name, so
    /// [DatabaseColumn("UserId")] reads and writes the key "userid".
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false)]
    public class DatabaseColumnAttribute : Attribute
    {
        public DatabaseColumnAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Non-generic base with a protected constructor, so code can hold any TypePopulator&lt;T&gt;
    /// without naming T.
    /// </summary>
    public abstract class TypePopulator
    {
        protected TypePopulator()
        {
        }
    }

    public class TypePopulator<T> : TypePopulator where T : class
    {
        public TypePopulator()
        {

            // TypeMappings must be assigned before PopulatorsGetter runs, because that method
            // looks up each property type in it. With these lines swapped, the lookup would hit a
            // null dictionary.
            TypeMappings = TypeMappingsGetter();
            Populators = PopulatorsGetter();
        }

        public void Populate(T item, Dictionary<string, string> data)
        {
            // Every cached action runs, so each mapped property is set even when its key is absent
            // from data, taking whatever Get yields in that case.
            foreach (var populator in Populators) populator(data, item);
        }

        /// <summary>
        /// Keyed by exact property type. A nullable type and its plain type share one populate
        /// method, since SetValue accepts the boxed underlying value for a Nullable&lt;&gt;
        /// property.
        /// </summary>
        private Dictionary<Type, Action<Dictionary<string, string>, string, PropertyInfo, T>> TypeMappings { get; }

        private Dictionary<Type, Action<Dictionary<string, string>, string, PropertyInfo, T>> TypeMappingsGetter()
        {
            return new Dictionary<Type, Action<Dictionary<string, string>, string, PropertyInfo, T>>()
            {
                {typeof(string), PopulateString},
                {typeof(int), PopulateInteger},
                {typeof(double), PopulateDouble },
                {typeof(DateTime), PopulateDateTime },
                {typeof(bool), PopulateBool},
                {typeof(long), PopulateLong},
                {typeof(decimal), PopulateDecimal},
                { typeof(TimeSpan), PopulateTimeSpan},

                {typeof(int?), PopulateInteger},
                {typeof(double?), PopulateDouble },
                {typeof(DateTime?), PopulateDateTime },
                {typeof(bool?), PopulateBool},
                {typeof(long?), PopulateLong},
                {typeof(decimal?), PopulateDecimal},
                {typeof(TimeSpan?), PopulateTimeSpan},
            };
        }

        /// <summary>
        /// Built once in the constructor, so reflection over properties happens only then, and each
        /// Populate call just runs these delegates.
        /// </summary>
        private Action<Dictionary<string, string>, T>[] Populators { get; }

        private Action<Dictionary<string, string>, T>[] PopulatorsGetter()
        {
            var actions = new List<Action<Dictionary<string, string>, T>>();

            foreach (var pair in typeof(T).StringablePublicProperties())
            {
                var key = pair.Key;
                // The attribute name replaces the default key from StringablePublicProperties.
                if (pair.Value.IsDefined(typeof(DatabaseColumnAttribute)))
                    key = pair.Value.GetCustomAttribute<DatabaseColumnAttribute>().Name.ToLower();

                Action<Dictionary<string, string>, string, PropertyInfo, T> mapping;
                // Properties of any other type, such as enums or nested classes, get no action,
                // and Populate leaves them untouched.
                if (TypeMappings.TryGetValue(pair.Value.PropertyType, out mapping))
                {
                    // key and pair belong to this iteration, so each lambda captures its own
                    // property and key, not the last one's.
                    actions.Add((record, item) => { mapping(record, key, pair.Value, item); });
                }
            }

            return actions.ToArray();
        }

        private static void PopulateString(Dictionary<string, string> record, string key, PropertyInfo propertyInfo, T item)
        {
            propertyInfo.SetValue(item, record.Get(key));
        }

        private static void PopulateInteger(Dictionary<string, string> record, string key, PropertyInfo propertyInfo, T item)
        {
            propertyInfo.SetValue(item, record.Get<int>(key));
        }

        private static void PopulateDouble(Dictionary<string, string> record, string key, PropertyInfo propertyInfo, T item)
        {
            propertyInfo.SetValue(item, record.Get<double>(key));
        }

        private static void PopulateDateTime(Dictionary<string, string> record, string key, PropertyInfo propertyInfo, T item)
        {
            propertyInfo.SetValue(item, record.Get<DateTime>(key));
        }

        private static void PopulateBool(Dictionary<string, string> record, string key, PropertyInfo propertyInfo, T item)
        {
            propertyInfo.SetValue(item, record.Get<bool>(key));
        }


        private static void PopulateLong(Dictionary<string, string> record, string key, PropertyInfo propertyInfo, T item)
        {
            propertyInfo.SetValue(item, record.Get<long>(key));
        }


        private static void PopulateDecimal(Dictionary<string, string> record, string key, PropertyInfo propertyInfo, T item)
        {
            propertyInfo.SetValue(item, record.Get<decimal>(key));
        }

        private static void PopulateTimeSpan(Dictionary<string, string> record, string key, PropertyInfo propertyInfo, T item)
        {
            propertyInfo.SetValue(item, record.Get<TimeSpan>(key));
        }




        /// <summary>
        /// Static and shared by all instances, unlike TypeMappings. Here each nullable type has its
        /// own method, which returns an empty string for null.
        /// </summary>
        private static readonly Dictionary<Type, Func<T, PropertyInfo, string>> DePopulators = new Dictionary<Type, Func<T, PropertyInfo, string>>()
        {
            {typeof(string), StringDepopulator},
            {typeof(int), IntDepopulator},
            {typeof(double), DoubleDepopulator },
            {typeof(DateTime), DateDepopulator },
            {typeof(bool), BoolDepopulator},
            {typeof(long), LongDepopulator},
            {typeof(decimal), DecimalDepopulator},
            {typeof(TimeSpan), TimeSpanDepopulator},

            {typeof(int?), IntDepopulatorNullable},
            {typeof(double?), DoubleDepopulatorNullable },
            {typeof(DateTime?), DateDepopulatorNullable },
            {typeof(bool?), BoolDepopulatorNullable},
            {typeof(long?), LongDepopulatorNullable},
            {typeof(decimal?), DecimalDepopulatorNullable},
            {typeof(TimeSpan?), TimeSpanDepopulatorNullable},
        };

        private static string StringDepopulator(T item, PropertyInfo prop) => prop.GetValue(item) as string;
        private static string IntDepopulator(T item, PropertyInfo prop) => ((int)prop.GetValue(item)).ToString();
        private static string IntDepopulatorNullable(T item, PropertyInfo prop) => ((int?)prop.GetValue(item))?.ToString() ?? string.Empty;
        private static string DoubleDepopulator(T item, PropertyInfo prop) => ((double)prop.GetValue(item)).ToString();
        private static string DoubleDepopulatorNullable(T item, PropertyInfo prop) => ((double?)prop.GetValue(item))?.ToString() ?? string.Empty;
        private static string LongDepopulator(T item, PropertyInfo prop) => ((long)prop.GetValue(item)).ToString();
        private static string LongDepopulatorNullable(T item, PropertyInfo prop) => ((long?)prop.GetValue(item))?.ToString() ?? string.Empty;
        private static string DecimalDepopulator(T item, PropertyInfo prop) => ((decimal)prop.GetValue(item)).ToString();
        private static string DecimalDepopulatorNullable(T item, PropertyInfo prop) => ((decimal?)prop.GetValue(item))?.ToString() ?? string.Empty;
        private static string BoolDepopulator(T item, PropertyInfo prop) => ((bool)prop.GetValue(item)).ToInteger().ToString();
        private static string BoolDepopulatorNullable(T item, PropertyInfo prop) => prop.GetValue(item) is bool b ? b.ToInteger().ToString() : string.Empty;
        /// <summary>
        /// A date equal to Never becomes an empty string, which ToDataDictionary then drops, so an
        /// unset date leaves no key. Other dates go through ToDatabaseDateTime.
        /// </summary>
        private static string DateDepopulator(T item, PropertyInfo prop)
        {
            var v = (DateTime)prop.GetValue(item);
            return v.IsNever() ? string.Empty : v.ToDatabaseDateTime();
        }
        private static string DateDepopulatorNullable(T item, PropertyInfo prop) => prop.GetValue(item) is DateTime d ? d.IsNever() ? string.Empty : d.ToDatabaseDateTime() : string.Empty;
        /// <summary>
        /// TimeSpans are written as TotalSeconds in the current culture's number format. For
        /// example, 90 seconds gives "90" and 1.5 seconds gives "1.5".
        /// </summary>
        private static string TimeSpanDepopulator(T item, PropertyInfo prop) => ((TimeSpan)prop.GetValue(item)).TotalSeconds.ToString();
        private static string TimeSpanDepopulatorNullable(T item, PropertyInfo prop) => ((TimeSpan?)prop.GetValue(item))?.TotalSeconds.ToString() ?? string.Empty;


        public Dictionary<string, string> ToDataDictionary(T item)
        {
            var storage = new Dictionary<string, string>();

            // Properties come from item.GetType(), the runtime type, so a derived object can
            // contribute properties that T lacks. Their types must still appear in DePopulators.
            foreach (var pair in item.GetType().StringablePublicProperties())
            {
                var key = pair.Key;
                if (pair.Value.IsDefined(typeof(DatabaseColumnAttribute)))
                    key = pair.Value.GetCustomAttribute<DatabaseColumnAttribute>().Name.ToLower();

                Func<T, PropertyInfo, string> mapping;
                if (DePopulators.TryGetValue(pair.Value.PropertyType, out mapping))
                {
                    var mapped = mapping(item, pair.Value);
                    // Results rejected by IsEmpty leave no key. The nullable and date depopulators
                    // return string.Empty for null or Never values to feed this check.
                    if(!mapped.IsEmpty())
                        storage[key] = mapped;
                }
            }

            return storage;
        }

        public T CreateInstance(Dictionary<string, string> data)
        {
            // Activator.CreateInstance needs a public parameterless constructor on T and throws
            // MissingMethodException otherwise.
            var t = Activator.CreateInstance(typeof(T)) as T;
            Populate(t, data);
            return t;
        }
    }
}
