/*
 * Tests TypePopulator, which maps lowercased property names, or a DatabaseColumn name, to string
 * record keys. A full record is read into a Row, and Populate is checked to reset any property
 * whose key is missing. The Row is then written back and must read back equal, and an empty Row is
 * written to show which defaults are omitted.
 */
using System;
using System.Collections.Generic;
using Selmelio.Core;
using Xunit;

namespace Selmelio.Core.Tests
{
    public class TypePopulatorTests
    {
        /// <summary>
        /// Each property maps to its lowercased name as the key, except User, which maps to
        /// "userid".
        /// </summary>
        public class Row
        {
            public string Name { get; set; }
            public int Count { get; set; }
            public int? Maybe { get; set; }
            public double Ratio { get; set; }
            public DateTime When { get; set; }
            public bool Flag { get; set; }
            public bool Other { get; set; }
            public long Big { get; set; }
            public decimal Price { get; set; }
            public TimeSpan Span { get; set; }
            [DatabaseColumn("UserID")]
            public int User { get; set; }
        }

        /// <summary>
        /// big is beyond int range, so Big must be parsed as a long, and span is in seconds.
        /// </summary>
        private static Dictionary<string, string> Record() => new Dictionary<string, string>
        {
            {"name", "Ann"}, {"count", "3"}, {"maybe", "4"}, {"ratio", "1.5"}, {"when", "2000-01-02 03:04:05"},
            {"flag", "1"}, {"other", "true"}, {"big", "5000000000"}, {"price", "9.99"}, {"span", "90"}, {"userid", "42"}
        };

        [Fact]
        public void ReadsARecordIntoAnObject()
        {
            var row = new TypePopulator<Row>().CreateInstance(Record());

            Assert.Equal("Ann", row.Name);
            Assert.Equal(3, row.Count);
            Assert.Equal(4, row.Maybe);
            Assert.Equal(1.5, row.Ratio);
            Assert.Equal(new DateTime(2000, 1, 2, 3, 4, 5), row.When);
            // Both "1" and "true" read as true.
            Assert.True(row.Flag);
            Assert.True(row.Other);
            Assert.Equal(5000000000L, row.Big);
            Assert.Equal(9.99m, row.Price);
            Assert.Equal(TimeSpan.FromSeconds(90), row.Span);
            Assert.Equal(42, row.User);
        }

        [Fact]
        public void PopulateSetsTheEmptyValueForAMissingKey()
        {
            var row = new Row {Name = "Ann", Count = 3, When = DateTime.Now, Flag = true, Span = TimeSpan.FromSeconds(1)};
            // Populate resets every property with no key: strings to null, numbers to 0, dates to
            // never, bools to false and spans to zero.
            row.Populate(new Dictionary<string, string> {{"userid", "42"}});

            Assert.Null(row.Name);
            Assert.Equal(0, row.Count);
            Assert.True(row.When.IsNever());
            Assert.False(row.Flag);
            Assert.Equal(TimeSpan.Zero, row.Span);
            Assert.Equal(42, row.User);
        }

        [Fact]
        public void WritesAnObjectAsARecordThatReadsBack()
        {
            var populator = new TypePopulator<Row>();
            var row = populator.CreateInstance(Record());
            var written = populator.ToDataDictionary(row);

            // Bools are written as "1" or "0", dates as year-month-day hour:minute:second, spans
            // as whole seconds, and User under its column name.
            Assert.Equal("1", written["flag"]);
            Assert.Equal("2000-01-02 03:04:05", written["when"]);
            Assert.Equal("90", written["span"]);
            Assert.Equal("42", written["userid"]);
            // Reading the written record must rebuild every property, so writing and reading must
            // use the same formats.
            Assert.Equivalent(row, populator.CreateInstance(written), strict: true);

            // A default Row leaves out the null string, the null int? and the never date, but
            // still writes false as "0".
            var empty = populator.ToDataDictionary(new Row());
            Assert.False(empty.ContainsKey("name"));
            Assert.False(empty.ContainsKey("maybe"));
            Assert.False(empty.ContainsKey("when"));
            Assert.Equal("0", empty["flag"]);
        }
    }
}
