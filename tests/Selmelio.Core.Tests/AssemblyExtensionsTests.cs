/*
 * xUnit tests for the reflection helpers that find types, interfaces, properties, constants,
 * labels, embedded resources and assembly files. The small fixture types at the top are shaped to
 * trigger each rule: a nested class, an enum, an interface hierarchy, an abstract base, an
 * iStringable, a NotExportable property and label attributes. Several assertions expect exact
 * sequences, so adding a new implementer of these interfaces to the test assembly changes the
 * results.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Selmelio.Core;
using Selmelio.Core.TypeConverters;
using Xunit;

namespace Selmelio.Core.Tests
{
    /// <summary>
    /// Gives the nested-type searches a class declared inside another class.
    /// </summary>
    public class Outer
    {
        public class Inner
        {
        }
    }

    public enum Color { Red }

    public interface iShape
    {
        string Name { get; }
    }

    public interface iSolid : iShape
    {
        double Volume { get; }
    }

    /// <summary>
    /// Abstract, so the concrete-type searches leave it out, while the interface search by assembly
    /// still returns it.
    /// </summary>
    public abstract class ShapeBase : iShape
    {
        public string Name => "shape";
    }

    public class Cube : ShapeBase, iSolid
    {
        public double Volume => 1;
    }

    /// <summary>
    /// Implementing iStringable makes a property of this type count as stringable.
    /// </summary>
    public class Code : iStringable
    {
        public override string ToString() => "c";
    }

    /// <summary>
    /// Feeds the stringable-property rules. Secret is dropped by its attribute and Blob because
    /// object is not stringable, while the enum, the nullable enum and the iStringable are kept.
    /// </summary>
    public class Exported
    {
        public string Text { get; set; }
        [NotExportable]
        public string Secret { get; set; }
        public object Blob { get; set; }
        public Color Color { get; set; }
        public Color? MaybeColor { get; set; }
        public Code Code { get; set; }
    }

    /// <summary>
    /// Both attributes together yield the label "Big Box (default)".
    /// </summary>
    [Label("Big Box"), Default]
    public class Box
    {
    }

    /// <summary>
    /// Has no Label, so its label comes from splitting its TitleCase name.
    /// </summary>
    public class ActionType
    {
    }

    public class AssemblyExtensionsTests
    {
        /// <summary>
        /// Library is the assembly that holds Converters; Tests is this test assembly, which holds
        /// the fixtures and Resource.txt.
        /// </summary>
        private static readonly Assembly Library = typeof(Converters).Assembly;
        private static readonly Assembly Tests = typeof(AssemblyExtensionsTests).Assembly;

        [Fact]
        public void FindsTypesInTheLoadedAssemblies()
        {
            // Looks up the assembly while ignoring case, and ToName gives the lowercased name.
            Assert.Equal("selmelio.core", AssemblyExtensions.Get("SELMELIO.Core").ToName());
            Assert.Contains(typeof(Cube), AssemblyExtensions.FindTypes(t => t == typeof(Cube)));
            // Abstract types are not returned even when the predicate matches them.
            Assert.Empty(AssemblyExtensions.FindTypes(t => t == typeof(ShapeBase)));
            Assert.Contains(typeof(Outer.Inner), AssemblyExtensions.FindTypes(t => t == typeof(Outer.Inner)));
            // Walking nested types must not yield Inner a second time.
            Assert.Single(new[] {Tests}.GetAllTypes(), t => t == typeof(Outer.Inner));
            Assert.Contains(typeof(Outer.Inner), typeof(Outer).GetNestedTypesRecursively());
            Assert.Contains(typeof(Color), AssemblyExtensions.Assemblies.GetEnums());
            // Only concrete implementers across the loaded assemblies are returned, so the
            // abstract ShapeBase is missing.
            Assert.Equal(new[] {typeof(Cube)}, AssemblyExtensions.TypesFor<iShape>());
            Assert.Equal(new[] {typeof(Cube)}, typeof(iShape).Types());
            Assert.True(typeof(Cube).IsInheritedFrom(typeof(ShapeBase)));
            Assert.False(typeof(ShapeBase).IsInheritedFrom(typeof(Cube)));
            // Nested types are named with dots, unlike Type.FullName, which writes "Outer+Inner".
            Assert.Equal("Selmelio.Core.Tests.Outer.Inner", typeof(Outer.Inner).NormalizedName());
        }

        [Fact]
        public void FindsTypesByInterface()
        {
            Assert.Contains(typeof(Cube), Tests.TypesWithInterface(typeof(iSolid).FullName));
            Assert.Contains(typeof(ShapeBase), Tests.TypesWithInterface(typeof(iShape)));
            // Both the name filter and the interface must match, and only Cube passes both.
            Assert.Equal(new[] {typeof(Cube)}, Tests.TypesWithInterface("Cu", typeof(iShape).FullName));
            // ShapeBase has the name but does not implement iSolid, so nothing is returned.
            Assert.Empty(Tests.TypesWithInterface("Shape", typeof(iSolid).FullName));
            Assert.True(typeof(Cube).HasInterface(typeof(iShape)));
            Assert.False(typeof(Box).HasInterface(typeof(iShape).FullName));
        }

        [Fact]
        public void ListsPublicAndStringableProperties()
        {
            // Keys are lowercased property names, and Name is inherited from ShapeBase.
            Assert.Equal(new[] {"name", "volume"}, typeof(Cube).PublicProperties().Keys.OrderBy(k => k));
            // For an interface, properties of the interfaces it extends are included too.
            Assert.Equal(new[] {"name", "volume"}, typeof(iSolid).PublicProperties().Keys.OrderBy(k => k));
            Assert.Equal(new[] {"code", "color", "maybecolor", "text"},
                typeof(Exported).StringablePublicProperties().Keys.OrderBy(k => k));
            // Nullable wrappers of stringable types count as stringable; object does not.
            Assert.True(typeof(TimeSpan?).IsStringable());
            Assert.False(typeof(object).IsStringable());
        }

        [Fact]
        public void ReadsConstants()
        {
            // Keys has 12 string constants. Lookup is by field name and returns the constant's
            // value, or null when the name is missing.
            Assert.Equal(12, typeof(Strings.Keys).GetConstants<string>().Count);
            Assert.Equal("parentid", typeof(Strings.Keys).GetConstant<string>("ParentId"));
            Assert.Null(typeof(Strings.Keys).GetConstant<string>("Missing"));
        }

        [Fact]
        public void LabelsTypes()
        {
            Assert.Equal("Big Box (default)", typeof(Box).ToLabel());
            Assert.Equal("Big Box", typeof(Box).ToLabel(false));
            Assert.Equal("Action Type", typeof(ActionType).ToLabel());
        }

        [Fact]
        public void FindsStringableStaticMethods()
        {
            // Finds the public static methods whose first parameter is bool. The parameter list
            // picks the bool overload of ToInteger over the bool? one.
            var methods = typeof(bool).StringableStaticMethods();
            Assert.Contains(typeof(BooleanExtensions).GetMethod("ToInteger", new[] {typeof(bool)}), methods);
            Assert.Contains(typeof(BooleanExtensions).GetMethod("Quote"), methods);
        }

        [Fact]
        public void ReadsEmbeddedResources()
        {
            // The resource holds 14 characters plus a newline, so the text and the 15 bytes agree.
            Assert.Equal("hello resource\n", Tests.TextResource("Resource.txt"));
            Assert.Equal("hello resource\n", Tests.StringResource("Resource.txt").ToString());
            Assert.Equal(15, Tests.BinaryResource("Resource.txt").Length);
            // The caller owns the returned stream and must dispose it.
            Assert.True(Tests.StreamResource("Resource.txt", out Stream stream, out _));
            stream.Dispose();

            // Every reader reports a missing resource by null or false; only StreamResource gives
            // a message.
            Assert.Null(Tests.TextResource("Missing.txt"));
            Assert.Null(Tests.StringResource("Missing.txt"));
            Assert.Null(Tests.BinaryResource("Missing.txt"));
            Assert.False(Tests.StreamResource("Missing.txt", out _, out string errorMessage));
            Assert.NotNull(errorMessage);
        }

        [Fact]
        public void ReadsAssemblyFiles()
        {
            var file = new FileInfo(Library.Location);
            Assert.True(file.GetAssembly(out Assembly loaded, out _));
            Assert.Equal(Library.FullName, loaded.FullName);
            // The .deps.json file beside the test assembly exists but is not an assembly, so
            // loading fails with a message.
            Assert.False(new FileInfo(Path.ChangeExtension(Tests.Location, ".deps.json")).GetAssembly(out _, out string errorMessage));
            Assert.NotNull(errorMessage);

            Assert.True(AssemblyExtensions.Contains(file));
            Assert.False(AssemblyExtensions.Assemblies.Contains(new FileInfo("Nothing.dll")));

            // The build date must lie after a fixed lower bound and not in the future.
            var built = Library.BuildDate();
            Assert.True(built > new DateTime(2000, 1, 1) && built <= DateTime.Now);
            // The library is unsigned and gives an empty token, while the core runtime assembly is
            // signed and gives 16 lowercase hex digits.
            Assert.Equal("", Library.GetPublicKeyToken());
            Assert.Matches(new Regex("^[0-9a-f]{16}$"), typeof(object).Assembly.GetPublicKeyToken());
        }
    }
}
