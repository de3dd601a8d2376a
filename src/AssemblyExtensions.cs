/*
 * Reflection helpers over the assemblies loaded in the current app domain. They enumerate types,
 * nested ones included, and swallow load failures assembly by assembly. They filter types by
 * interface, base type, visibility or static-method shape, and they read embedded resources,
 * constants and the linker timestamp. Per-type property maps are built on demand and cached in
 * static concurrent dictionaries: PublicProperties feeds StringablePublicProperties, which feeds
 * ToDictionary. Populate keeps one TypePopulator per type full name. Assembly names are compared
 * lowercased through ToName, and interfaces and attributes are matched by full name rather than by
 * Type identity.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.IO;

namespace Selmelio.Core
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// Queried again on each access, so assemblies loaded later show up in later calls.
        /// </summary>
        public static IEnumerable<Assembly> Assemblies => AppDomain.CurrentDomain.GetAssemblies();


        /// <summary>
        /// Lowercased simple name, e.g. "Selmelio.Core" becomes "selmelio.core"; the name
        /// comparisons in this class go through it, so matching ignores case.
        /// </summary>
        public static string ToName(this Assembly assembly)
        {
            return assembly.GetName().Name.ToLower();
        }

        public static bool Contains(FileInfo file)
        {
            // Compares the file name without its ".dll" suffix, e.g. "Selmelio.Core.DLL" matches an
            // assembly named "Selmelio.Core".
            return Assemblies.Any(k => k.ToName() == file.Name.ToLower().StripTrailing(".dll"));
        }

        /// <summary>
        /// Same match as the other Contains, but over the given assemblies instead of all loaded
        /// ones.
        /// </summary>
        public static bool Contains(this IEnumerable<Assembly> assemblies, FileInfo file)
        {
            return assemblies.Any(k => k.ToName() == file.Name.ToLower().StripTrailing(".dll"));
        }

        /// <summary>
        /// True also when the two types are equal, or when abstractType is an interface that type
        /// implements.
        /// </summary>
        public static bool IsInheritedFrom(this Type type, Type abstractType)
        {
            return abstractType.IsAssignableFrom(type);
        }

        /// <summary>
        /// Nested types like ActionType.Type become ActionType+Type when you call .FullName
        /// Outside of the framework nested classes, when referenced through code would be called ActionType.Type
        /// So this method converts the full name into it's coded form
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string NormalizedName(this Type type)
        {
            // this is necessary to replace full name embedded nested class syntax (e.g. MethodParameter+Source)
            // with normal coding syntax (e.g. MethodParameter.Source)
            return type.FullName.DoReplace("+", ".");
        }

        /// <summary>
        /// Uses GetAllTypes, so nested types are included, and keeps only concrete types visible
        /// outside their assembly before applying the predicate. An exception from loading or from
        /// the predicate is swallowed and ends that assembly's contribution without an error.
        /// </summary>
        public static IEnumerable<Type> Find(this IEnumerable<Assembly> assemblies,
            Func<Type, bool> predicate)
        {
            var result = new List<Type>();
            foreach (var assembly in assemblies)
                try
                {
                    result.AddRange(assembly.GetAllTypes()
                        .Where(t => !t.IsAbstract && t.IsVisible)
                        .Where(t => predicate(t)));
                }
                catch
                {
                }

            return result;
        }

        /// <summary>
        /// Merges GetAllTypes of each assembly; a failure in one is swallowed, so the rest still
        /// contribute.
        /// </summary>
        public static Type[] GetAllTypes(this IEnumerable<Assembly> assemblies)
        {
            var result = new List<Type>();
            foreach (var i in assemblies)
                try
                {
                    result.AddRange(i.GetAllTypes());
                }
                catch
                {
                }

            return result.ToArray();
        }

        /// <summary>
        /// If GetTypes throws, for instance with ReflectionTypeLoadException, the list stays empty
        /// and an empty array is returned.
        /// </summary>
        public static Type[] GetAllTypes(this Assembly assembly)
        {
            var list = new List<Type>();
            try
            {
                list.AddRange(assembly.GetTypes());
            }
            catch
            {
            }

            // Iterates a copy because the loop appends to list; each top-level type's nested types
            // at every depth are added.
            foreach (var i in list.ToArray())
                list.AddRange(i.GetNestedTypesRecursively());

            // GetTypes already lists nested types, so each is kept once.
            return list.Distinct().ToArray();
        }

        /// <summary>
        /// Depth-first walk: each public nested type is followed by its own nested types. A failure
        /// stops the walk at that level and keeps what was gathered so far.
        /// </summary>
        public static Type[] GetNestedTypesRecursively(this Type type)
        {
            var list = new List<Type>();
            try
            {
                foreach (var i in type.GetNestedTypes())
                {
                    list.Add(i);
                    list.AddRange(i.GetNestedTypesRecursively());
                }
            }
            catch
            {
            }

            return list.ToArray();
        }

        /// <summary>
        /// Unlike Find, non-public enums are kept as well; an assembly whose types fail to load
        /// contributes nothing.
        /// </summary>
        public static IEnumerable<Type> GetEnums(this IEnumerable<Assembly> assemblies)
        {
            var result = new List<Type>();
            foreach (var i in assemblies)
                try
                {
                    // GetTypes also lists nested types, so nested enums are found too.
                    result.AddRange(i.GetTypes().Where(t => t.IsEnum));
                }
                catch
                {
                }

            return result;
        }

        /// <summary>
        /// Uses GetTypes directly and Type.IsPublic, which is false for nested types, so only
        /// top-level public concrete types pass; Find uses IsVisible instead.
        /// </summary>
        public static IEnumerable<Type> FindTypes(this IEnumerable<Assembly> assemblies,
            Func<Type, bool> predicate)
        {
            var result = new List<Type>();
            foreach (var i in assemblies)
                try
                {
                    result.AddRange(i.GetTypes().Where(t => !t.IsAbstract && t.IsPublic)
                        .Where(t => predicate(t)));
                }
                catch
                {
                }

            return result;
        }


        /// <summary>
        /// Goes through Find over all loaded assemblies, so nested visible types are included,
        /// unlike the FindTypes overload above.
        /// </summary>
        public static IEnumerable<Type> FindTypes(Func<Type, bool> predicate)
        {
            return Assemblies.Find(predicate);
        }

        /// <summary>
        /// Case-insensitive lookup by simple name. Returns null when no loaded assembly matches;
        /// when several match, the first returned by GetAssemblies wins.
        /// </summary>
        public static Assembly Get(string name)
        {
            return Assemblies.FirstOrDefault(a => a.ToName() == name.ToLower());
        }

        /// <summary>
        /// Same read as TextResource, but the text is wrapped in a StringBuilder. Returns null when
        /// the resource is missing or reading fails, with the reason written to standard error.
        /// </summary>
        public static StringBuilder StringResource(this Assembly ass, string name)
        {
            StringBuilder contents = null;
            try
            {
                using (Stream stream = ass.GetManifestResourceStream(name))
                {
                    if (stream == null)
                        Console.Error.WriteLine("Stream is null - resource [" + name + "] not found");
                    else
                        using (var reader = new StreamReader(stream, Encoding.Default))
                        {
                            contents = new StringBuilder(reader.ReadToEnd());
                        }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.ToString());
            }

            return contents;
        }

        /// <summary>
        /// On success the caller owns the returned stream and must dispose it. On failure stream is
        /// null and errorMessage holds the reason.
        /// </summary>
        public static bool StreamResource(this Assembly ass, string name, out Stream stream, out string errorMessage)
        {
            try
            {
                stream = ass.GetManifestResourceStream(name);
                if (stream == null)
                {
                    errorMessage = "GetManifestResourceStream returned null";
                    return false;
                }

                errorMessage = null;
                return true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                stream = null;
                return false;
            }
        }

        /// <summary>
        ///     Reads the contents of an embedded resource and converts it to a string.
        /// </summary>
        /// <param name="ass"></param>
        /// <param name="name">the COMPLETE, RESOLVED, CaSe SeNsItIvE name of the resource</param>
        /// <returns></returns>
        public static string TextResource(this Assembly ass, string name)
        {
            // Stays null when the resource is missing or an exception occurs; both cases are
            // reported on standard error instead of being thrown. Text is decoded with
            // Encoding.Default.
            string contents = null;
            try
            {
                using (Stream stream = ass.GetManifestResourceStream(name))
                {
                    if (stream == null)
                        Console.Error.WriteLine("Stream is null - resource [" + name + "] not found");
                    else
                        using (var reader = new StreamReader(stream, Encoding.Default))
                        {
                            contents = reader.ReadToEnd();
                        }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.ToString());
            }

            return contents;
        }

        /// <summary>
        /// Unlike TextResource, exceptions are not caught here; a missing resource yields null.
        /// </summary>
        public static byte[] BinaryResource(this Assembly ass, string name)
        {
            using (Stream stream = ass.GetManifestResourceStream(name))
            {
                if (stream == null)
                    return null;

                // The buffer is sized from stream.Length, so the resource stream must support
                // Length.
                var bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                return bytes;
            }
        }

        /// <summary>
        /// Loads from the file's bytes rather than its path, so the file is not held open. The
        /// loaded assembly then has an empty Location, which makes BuildDate return its fixed
        /// fallback.
        /// </summary>
        public static bool GetAssembly(this FileInfo dllFile, out Assembly ass, out string errorMessage)
        {
            try
            {
                byte[] fileData = System.IO.File.ReadAllBytes(dllFile.FullName);
                ass = Assembly.Load(fileData);
                errorMessage = null;
                return true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                ass = null;
                return false;
            }
        }

        /// <summary>
        /// Matches by exact interface FullName, e.g. "System.IDisposable"; for a generic interface
        /// FullName includes the type arguments.
        /// </summary>
        public static List<Type> TypesWithInterface(this Assembly assembly, string interfaceName)
        {
            try
            {
                return assembly.GetTypes().Where(t => t.HasInterface(interfaceName)).ToList();
            }
            catch (ReflectionTypeLoadException typeEx)
            {
                // Only ReflectionTypeLoadException is handled: each loader exception is printed
                // and an empty list is returned. Any other exception propagates.
                foreach (var loadTypeException in typeEx.LoaderExceptions)
                    Console.WriteLine("ERROR LOADING ASSEMBLY assembly=" + assembly.ToName() +
                                      ", loadTypeException=, ex=" + loadTypeException.ToString());

                return new List<Type>();
            }
        }

        /// <summary>
        /// Same as the string overload, with the interface compared through HasInterface by full
        /// name.
        /// </summary>
        public static List<Type> TypesWithInterface(this Assembly assembly, Type iface)
        {
            try
            {
                return assembly.GetTypes().Where(t => t.HasInterface(iface)).ToList();
            }
            catch (ReflectionTypeLoadException typeEx)
            {
                foreach (var loadTypeException in typeEx.LoaderExceptions)
                    Console.WriteLine("ERROR LOADING ASSEMBLY assembly=" + assembly.ToName() +
                                      ", loadTypeException=, ex=" + loadTypeException.ToString());

                return new List<Type>();
            }
        }


        public static bool HasInterface(this Type type, string interfaceName)
        {
            return type.GetInterfaces().Any(intface => intface.FullName == interfaceName);
        }

        /// <summary>
        /// Compares by FullName rather than by Type identity, so an interface of the same name from
        /// another loaded copy of an assembly also matches.
        /// </summary>
        public static bool HasInterface(this Type type, Type interfaceType)
        {
            return type.GetInterfaces().Any(intface => intface.FullName == interfaceType.FullName);
        }

        /// <summary>
        /// Returns types whose full name contains nameContains and that implement the interface
        /// named exactly interfaceName. Load failures are handled as in the other overloads.
        /// </summary>
        public static IEnumerable<Type> TypesWithInterface(this Assembly assembly, string nameContains,
            string interfaceName)
        {
            var matchingTypes = new List<Type>();

            try
            {
                var types = assembly.GetTypes().Where(t => t.FullName.Contains(nameContains) &&
                                                           t.GetInterfaces()
                                                               .Any(i => i.FullName == interfaceName));

                foreach (var type in types)
                    if (type.FullName.Exists(nameContains))
                        foreach (var @interface in type.GetInterfaces())
                            if (@interface.FullName == interfaceName)
                                matchingTypes.Add(type);
            }
            catch (ReflectionTypeLoadException typeEx)
            {
                foreach (var loadTypeException in typeEx.LoaderExceptions)
                    Console.WriteLine("ERROR LOADING ASSEMBLY assembly=" + assembly.ToName() +
                                      ", loadTypeException=, ex=" + loadTypeException.ToString());

                return new List<Type>();
            }

            return matchingTypes;
        }

        /// <summary>
        /// Cache of PublicProperties results keyed by type; each inner map uses lowercased property
        /// names as keys.
        /// </summary>
        public static ConcurrentDictionary<Type, ConcurrentDictionary<string, PropertyInfo>> TypePublicProperties { get; } =
            new ConcurrentDictionary<Type, ConcurrentDictionary<string, PropertyInfo>>();

        /// <summary>
        /// Keys are lowercase invariant names, so lookups ignore case. When two properties share a
        /// name apart from case, or one hides another, TryAdd keeps the first one returned.
        /// </summary>
        public static ConcurrentDictionary<string, PropertyInfo> PublicProperties(this Type type)
        {
            // hit the cache
            ConcurrentDictionary<string, PropertyInfo> properties;
            if (TypePublicProperties.TryGetValue(type, out properties))
                return properties;

            properties = new ConcurrentDictionary<string, PropertyInfo>();

            // Type.GetProperties on an interface does not return properties declared on its parent
            // interfaces, so PropertiesFromInterface collects them.
            if (type.IsInterface)
            {
                foreach (var propInterface in PropertiesFromInterface(type))
                {
                    properties.TryAdd(propInterface.Name.ToLowerInvariant(), propInterface);
                }

                return properties;
            }

            foreach (var p in type.GetProperties(
                BindingFlags.Instance
                | BindingFlags.Public
                | BindingFlags.FlattenHierarchy))
            {
                properties.TryAdd(p.Name.ToLowerInvariant(), p);
            }

            // TryAdd lets a concurrent caller's map win; this caller's own map is still returned
            // with the same content.
            TypePublicProperties.TryAdd(type, properties);

            return properties;
        }

        /// <summary>
        /// True for e.g. DayOfWeek? but false for DayOfWeek itself, which IsStringable covers
        /// through IsEnum.
        /// </summary>
        public static bool IsNullableEnum(this Type t)
        {
            Type u = Nullable.GetUnderlyingType(t);
            return u != null && u.IsEnum;
        }

        /// <summary>
        /// Cache for StringablePublicProperties; entries are added only while
        /// StringablePublicPropertiesLocker is held.
        /// </summary>
        private static ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>> TypePublicPropertiesStringable { get; } =
            new ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>>();

        /// <summary>
        /// Stringable properties used for property setting only
        /// </summary>
        public static Dictionary<string, PropertyInfo> StringablePublicProperties(this Type type)
        {
            // hit the cache
            Dictionary<string, PropertyInfo> properties;
            // Lock-free fast path; the lock below and the second lookup keep each type's map built
            // once.
            if (TypePublicPropertiesStringable.TryGetValue(type, out properties))
                return properties;

            lock (StringablePublicPropertiesLocker)
            {
                if (TypePublicPropertiesStringable.TryGetValue(type, out properties))
                    return properties;

                properties = new Dictionary<string, PropertyInfo>();


                // Keeps properties not marked NotExportable whose type passes IsStringable; keys
                // stay lowercased as PublicProperties produced them.
                foreach (var pair in type.PublicProperties().Where(pair =>
                    !pair.Value.IsDefined(typeof(NotExportableAttribute)) && IsStringable(pair.Value.PropertyType)))
                {
                    properties[pair.Key] = pair.Value;
                }

                TypePublicPropertiesStringable.TryAdd(type, properties);
                // The same Dictionary instance is returned to every later caller for this type, so
                // callers must not modify it.
                return properties;
            }
        }

        /// <summary>
        /// Collects an interface's own properties, then recurses into each parent. GetInterfaces on
        /// an interface already lists all its ancestors, so a property can appear more than once;
        /// PublicProperties' TryAdd keeps the first.
        /// </summary>
        public static List<PropertyInfo> PropertiesFromInterface(this Type intface)
        {
            var result = new List<PropertyInfo>();

            foreach (var p in intface.GetProperties(
                BindingFlags.Instance
                | BindingFlags.Public
                | BindingFlags.FlattenHierarchy))
            {
                result.Add(p);
            }

            foreach (var parentInterface in intface.GetInterfaces())
            {
                result.AddRange(PropertiesFromInterface(parentInterface));
            }

            return result;
        }


        /// <summary>
        /// Collects public const fields whose type is exactly T, keyed by field name; static
        /// readonly fields are excluded. For example, const int Max = 5 gives {"Max": 5} for
        /// GetConstants&lt;int&gt;.
        /// </summary>
        public static Dictionary<string,T> GetConstants<T>(this Type type)
        {
            var constants = type.GetFields(
                    BindingFlags.Static |
                    BindingFlags.Public |
                    BindingFlags.FlattenHierarchy)
                .Where(fi => fi.IsLiteral && !fi.IsInitOnly && fi.FieldType == typeof(T));

            var constantDictionary = new Dictionary<string, T>();
            foreach (var fi in constants)
            {
                constantDictionary.Add(fi.Name,(T)fi.GetRawConstantValue());
            }
            return constantDictionary;
        }
        /// <summary>
        /// Returns default(T) when no const field with that exact name and type exists; the name
        /// match is case-sensitive.
        /// </summary>
        public static T GetConstant<T>(this Type type, string field)
        {
            return type.GetFields(
                    BindingFlags.Static |
                    BindingFlags.Public |
                    BindingFlags.FlattenHierarchy)
                    .Where(fi => fi.IsLiteral && !fi.IsInitOnly && fi.Name==field && fi.FieldType == typeof(T))
                    .Select(fi => (T)fi.GetRawConstantValue())
                    .FirstOrDefault();
        }

        /// <summary>
        /// Exact-type list used by IsStringable; a type matches only as itself, so e.g. float or
        /// short is not stringable unless it passes another test.
        /// </summary>
        private static Type[] StringableTypes = new[]
        {
            typeof(string), typeof(int), typeof(int?), typeof(double), typeof(double?), typeof(DateTime),
            typeof(DateTime?), typeof(long), typeof(long?), typeof (decimal), typeof (decimal?), typeof(bool), typeof(bool?),
            typeof(TimeSpan), typeof(TimeSpan?), typeof (DateTimeOffset), typeof (DateTimeOffset?)
        };

        /// <summary>
        /// Looked up once, for IsStringable.
        /// </summary>
        private static readonly Type StringableInterface = typeof(iStringable);

        /// <summary>
        /// Examples: string and int? match the list, any enum or nullable enum passes, and a type
        /// implementing iStringable passes; object does not.
        /// </summary>
        public static bool IsStringable(this Type type)
        {
            return StringableTypes.Contains(type)
                   || type.HasInterface(StringableInterface)
                   || type.IsEnum
                   || type.IsNullableEnum();
        }

        /// <summary>
        ///     doesn't change anything; exists so that helper functions that dont know whats being passed can
        ///     call ToDictionary and have it work whither they're passing a dictionary or a type, and ideally
        ///     allow a method to standardize on a returned type
        /// </summary>
        public static Dictionary<string, string> ToDictionary(this Dictionary<string, string> item)
        {
            return item;
        }

        /// <summary>
        /// Uses the static type T, not item's runtime type, so a derived object passed as its base
        /// type yields only the base's properties. Keys are the properties' declared names in their
        /// original case.
        /// </summary>
        public static Dictionary<string, string> ToDictionary<T>(this T item)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (PropertyInfo p in typeof(T).StringablePublicProperties()
                .Values)
            {
                // Each value is read through the compiled expression built by GetValueGetter.
                dict.Add(p.Name, GetValueGetter<T>(p)(item));
            }

            return dict;
        }

        /// <summary>
        /// Builds i =&gt; Convert.ToString((object)i.Property), with the parameter typed as the
        /// property's declaring type; the object conversion boxes value types.
        /// </summary>
        private static Func<T, string> GetValueGetter<T>(PropertyInfo propertyInfo)
        {
            ParameterExpression instance =
                Expression.Parameter(propertyInfo.DeclaringType, "i");
            // Convert.ToString gives the text of any value, and "" for null.
            return (Func<T, string>)Expression.Lambda(
                Expression.Call(typeof(Convert).GetMethod(nameof(Convert.ToString), new[] { typeof(object) }),
                    Expression.Convert(Expression.Property(instance, propertyInfo), typeof(object))),
                instance).Compile();
        }

        /// <summary>
        /// Reads the linker timestamp from the PE header of the assembly's file on disk and
        /// converts it to local time. An assembly with an empty Location gets a fixed fallback.
        /// </summary>
        public static DateTime BuildDate(this Assembly assembly)
        {
            var filePath = assembly.Location;

            if (filePath.IsEmpty())
                return new DateTime(2000, 1, 1);

            // Offset 60 holds the position of the PE signature; the COFF timestamp lies 8 bytes
            // past it, after the 4-byte signature, the 2-byte machine field and the 2-byte section
            // count.
            const int cPeHeaderOffset = 60;
            const int cLinkerTimestampOffset = 8;
            // Only the first 2048 bytes are read, and the header lookup below depends on them.
            var b = new byte[2048];
            Stream s = null;

            try
            {
                s = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                s.Read(b, 0, 2048);
            }
            finally
            {
                s?.Close();
            }

            // For example, if the Int32 at offset 60 is 128, the timestamp is the Int32 at offset
            // 136, counted in seconds from the Unix epoch.
            int i = BitConverter.ToInt32(b, cPeHeaderOffset);
            int dt = BitConverter.ToInt32(b, i + cLinkerTimestampOffset);

            var utc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            var local = TimeZoneInfo.ConvertTimeFromUtc(utc.AddSeconds(dt), TimeZoneInfo.Local);

            // A timestamp whose year is not past the cutoff year is treated as unusable, and the
            // file's last write time is used instead.
            if (local.Year > 2000)
                return local;

            var aFile = new FileInfo(filePath);
            if (aFile.Exists)
                return aFile.LastWriteTime;

            return new DateTime(2000, 1, 1);
        }

        /// <summary>
        /// Formats each token byte as two lowercase hex digits, e.g. bytes 0x0A and 0xFF give
        /// "0aff".
        /// </summary>
        public static string GetPublicKeyToken(this Assembly ass)
        {
            var data = ass.GetName().GetPublicKeyToken();
            var sBuilder = new StringBuilder();
            for (int i = 0; i < data.GetLength(0); i++)
            {
                sBuilder.Append($"{data[i]:x2}");
            }

            return sBuilder.ToString();
        }

        /// <summary>
        /// Guards the building of TypePublicPropertiesStringable entries.
        /// </summary>
        private static readonly object StringablePublicPropertiesLocker = new object();

        /// <summary>
        /// Reuses one TypePopulator&lt;T&gt; per type full name from Populators, creating it on
        /// first use. The cast back works because the entry for that name is created as
        /// TypePopulator&lt;T&gt;.
        /// </summary>
        public static void Populate<T>(this T item, Dictionary<string, string> data)
            where T : class
        {
            TypePopulator populator;
            if (Populators.TryGetValue(typeof(T).FullName, out populator))
            {
                ((TypePopulator<T>)populator).Populate(item, data);
                return;
            }

            // new up a strongly typed (non-base) type to avoid cast exceptions
            var pop = new TypePopulator<T>();
            // If another thread added an entry first, TryAdd fails and this instance is still used
            // for this call.
            Populators.TryAdd(typeof(T).FullName, pop);
            pop.Populate(item, data);
            return;
        }

        private static ConcurrentDictionary<string, TypePopulator> Populators { get; } =
            new ConcurrentDictionary<string, TypePopulator>();

        /// <summary>
        /// Keeps concrete, non-interface types assignable to T, including T itself when T is
        /// concrete.
        /// </summary>
        public static Type[] TypesFor<T>(this IEnumerable<Type> types)
        {
            return types.Where(t => !t.IsAbstract && !t.IsInterface && typeof(T).IsAssignableFrom(t)).ToArray();
        }

        public static Type[] TypesFor<T>()
        {
            return Assemblies.GetAllTypes().TypesFor<T>();
        }


        /// <summary>
        /// Same filter as TypesFor&lt;T&gt;, but with the base type given at runtime, over every
        /// type in the loaded assemblies.
        /// </summary>
        public static Type[] Types(this Type type)
        {
            return Assemblies.GetAllTypes().Where(t => !t.IsAbstract &&
                                                       !t.IsInterface &&
                                                       type.IsAssignableFrom(t)).ToArray();
        }

        public static string ToLabel(this Type type)
        {
            return type.ToLabel(true);
        }


        /// <summary>
        /// LabelAttribute text takes precedence over ToLabelFromTitleCase of the type name. "
        /// (default)" is appended only when identifyDefault is set and the type carries
        /// DefaultAttribute, e.g. [Label("Email")] plus [Default] gives "Email (default)".
        /// </summary>
        public static string ToLabel(this Type type, bool identifyDefault)
        {
            string @default = string.Empty;
            if (identifyDefault && type.IsDefined(typeof(DefaultAttribute)))
                @default = " (default)";

            if (type.IsDefined(typeof(LabelAttribute), false))
                return type.GetCustomAttribute<LabelAttribute>().Label + @default;

            return type.Name.ToLabelFromTitleCase() + @default;
        }


        /// <summary>
        /// Uses the static type T, as ToDictionary does.
        /// </summary>
        public static MethodInfo[] StringableStaticMethods<T>(this T item)
        {
            return StringableStaticMethods(typeof(T));
        }


        /// <summary>
        /// Finds extension methods with exactly one parameter of the given type and whose return type
        /// is stringable. A "static class" is recognised as a class deriving directly from object
        /// with no public constructors.
        /// </summary>
        public static MethodInfo[] StringableStaticMethods(this Type type)
        {
            // Scans every type in all loaded assemblies on each call.
            var methods = new List<MethodInfo>();
            foreach (Type t in Assemblies.GetAllTypes())
            {
                if (!t.IsClass || t.IsGenericTypeDefinition ||
                    t.BaseType != typeof(object) || t.GetConstructors().Length > 0)
                    continue;

                var staticMethods = t.GetMethods(
                        BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.ReturnType.IsStringable());

                foreach (MethodInfo m in staticMethods)
                {
                    var parms = m.GetParameters();
                    // The parameter type is compared by full name, so it must be exactly type; a
                    // method taking a base type or an interface of type is not returned.
                    if (parms.Length == 1 && m.HasAttribute(typeof(ExtensionAttribute)) &&
                        parms[0].ParameterType.FullName == type.FullName)
                        methods.Add(m);
                }
            }

            return methods.ToArray();
        }

        /// <summary>
        /// Matches by attribute full name and ignores inherited attributes.
        /// </summary>
        private static bool HasAttribute(this MethodInfo method, Type type)
        {
            return method.GetCustomAttributes(false).Any(i => i.GetType().FullName == type.FullName);
        }
    }

    /// <summary>
    /// Property attribute carrying a prefix; Prefix is empty when none is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class MergePropertiesAttribute : Attribute
    {
        public string Prefix { get; }

        public MergePropertiesAttribute()
        {
            Prefix = string.Empty;
        }

        public MergePropertiesAttribute(string prefix)
        {
            Prefix = prefix;
        }
    }

    /// <summary>
    /// Marks a class so ToLabel appends " (default)"; subclasses do not inherit the mark.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class DefaultAttribute : Attribute
    {
    }

    /// <summary>
    /// Supplies the text that ToLabel returns in place of the converted type name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class LabelAttribute : Attribute
    {
        public LabelAttribute(string label)
        {
            this.Label = label;
        }

        public string Label { get; }
    }


    /// <summary>
    /// Internal attribute that records author and date strings; IsTested returns false in every
    /// case.
    /// </summary>
    class RequiresTestAttribute : Attribute
    {
        public string Date;
        public string Author;
        public RequiresTestAttribute(string author, string date)
        {
            Author = author;
            Date = date;
        }

        public bool IsTested()
        {
            return false;
        }
    }
}
