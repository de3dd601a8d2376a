/*
 * Tests export helpers. MergeProperties flattens a child object's JSON-marked values under a
 * prefix, and ToDictionary turns an object's properties into text or returns a dictionary it is
 * given. It also checks the Int16 converter's float branch.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Selmelio.Core;
using Xunit;
using C = Selmelio.Core.TypeConverters;

namespace Selmelio.Core.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Only JsonProperty members are merged: Lat under its given name "lat", City under its own
        /// name, and Note not at all.
        /// </summary>
        public class Geo
        {
            [JsonProperty("lat")]
            public double Lat { get; set; }
            [JsonProperty]
            public string City { get; set; }
            public string Note { get; set; }
        }

        public class Event
        {
            [MergeProperties("geo_")]
            public Geo Geo { get; set; }
        }

        public class Plain
        {
            public string Name { get; set; }
            public int Count { get; set; }
            public bool Flag { get; set; }
        }

        [Fact]
        public void GetMergedPropertiesPrefixesTheMarkedValues()
        {
            var merged = new Event {Geo = new Geo {Lat = 1.5, City = "Oslo", Note = "n"}}.GetMergedProperties();

            // Two entries, each keyed by the prefix plus the JSON name, with 1.5 written as "1.5".
            Assert.Equal(2, merged.Count);
            Assert.Equal("1.5", merged["geo_lat"]);
            Assert.Equal("Oslo", merged["geo_City"]);
            // A null Geo contributes no entries.
            Assert.Empty(new Event().GetMergedProperties());
        }

        [Fact]
        public void ToDictionaryGivesTheTextOfEachProperty()
        {
            // Keys keep the declared property case.
            var dictionary = new Plain {Name = "Ann", Count = 41, Flag = true}.ToDictionary();

            Assert.Equal("Ann", dictionary["Name"]);
            Assert.Equal("41", dictionary["Count"]);
            // Booleans are written as true.ToString(), unlike the "1" TypePopulator writes.
            Assert.Equal(true.ToString(), dictionary["Flag"]);

            var record = new Dictionary<string, string> {{"name", "Ann"}};
            // A string dictionary is returned as the same instance, not copied.
            Assert.Same(record, record.ToDictionary());
        }

        [Fact]
        public void Int16ConvertsToFloat()
        {
            Assert.True(new C.Int16().To((short) 5, out float value));
            Assert.Equal(5f, value);
        }
    }
}
