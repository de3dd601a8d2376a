/*
 * Runs each concrete converter through its generic To method to pin down its conversion rules. It
 * also covers the text reader's fallbacks for unparsable input, the base class's refusals and
 * pass-through, and the Converters entry point that picks a converter by runtime type. Most tests
 * use the Convert helper, which fails at once if To returns false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selmelio.Core;
using Xunit;
using C = Selmelio.Core.TypeConverters;

namespace Selmelio.Core.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// Asserts success, so a test using this helper can only check the converted value.
        /// </summary>
        private static TOut Convert<TOut>(C.iTypeConverter converter, object value)
        {
            Assert.True(converter.To(value, out TOut output));
            return output;
        }

        [Fact]
        public void EachConverterConvertsItsOwnTypeThroughTo()
        {
            var date = new DateTime(2000, 1, 2, 3, 4, 5);
            Assert.Equal("5", Convert<string>(new C.Integer(), 5));
            Assert.Equal("1", Convert<string>(new C.Boolean(), true));
            Assert.Equal(1, Convert<int>(new C.BooleanNullable(), (bool?) true));
            // A byte array read as an int gives 0, whatever its contents.
            Assert.Equal(0, Convert<int>(new C.Byte(), new byte[] {1}));
            Assert.Equal(new DateTimeOffset(date), Convert<DateTimeOffset>(new C.DateTime_(), date));
            // The offset is dropped and the clock time kept: 03:04:05 at +2h reads back as
            // 03:04:05, not as a shifted hour.
            Assert.Equal(date, Convert<DateTime>(new C.DateTimeOffset_(), new DateTimeOffset(date, TimeSpan.FromHours(2))));
            Assert.True(Convert<bool>(new C.Decimal(), 1.00m));
            Assert.Equal("", Convert<string>(new C.DictionaryStringString(), new Dictionary<string, string>()));
            // Truncates, so 2.9 gives 2.
            Assert.Equal(2, Convert<int>(new C.Double(), 2.9));
            Assert.Equal(3L, Convert<long>(new C.DoubleNullable(), (double?) 3.0));
            Assert.Equal(1.5, Convert<double>(new C.Float(), 1.5f));
            Assert.Equal(5L, Convert<long>(new C.Int16(), (short) 5));
            Assert.Equal(4m, Convert<decimal>(new C.IntegerNullable(), (int?) 4));
            Assert.Equal(7, Convert<int>(new C.Long(), 7L));
            // DBNull is read as the DateTime that IsNever accepts.
            Assert.True(Convert<DateTime>(new C.Null(), DBNull.Value).IsNever());
            // A TimeSpan read as a long gives ticks, and one second is 10,000,000 ticks.
            Assert.Equal(10000000L, Convert<long>(new C.TimeSpan_(), TimeSpan.FromSeconds(1)));
        }

        [Fact]
        public void StringBuilderReadsTextAndFallsBackToEmptyValues()
        {
            var converter = new C.StringBuilder_();
            // "TRUE" matches regardless of case, but "yes" reads as false rather than failing.
            Assert.True(Convert<bool>(converter, new StringBuilder("TRUE")));
            Assert.False(Convert<bool>(converter, new StringBuilder("yes")));
            Assert.Equal(new DateTime(2000, 1, 2, 3, 4, 0), Convert<DateTime>(converter, new StringBuilder("2000-01-02T03:04")));
            // Unparsable text still succeeds: 0 for a number and the never date for a DateTime.
            Assert.Equal(0, Convert<int>(converter, new StringBuilder("abc")));
            Assert.True(Convert<DateTime>(converter, new StringBuilder("abc")).IsNever());
            Assert.Equal(TimeSpan.FromSeconds(90), Convert<TimeSpan>(converter, new StringBuilder("90")));
        }

        [Fact]
        public void ToRefusesWrongTypesAndHandsOnValuesOfTheTargetType()
        {
            // The Integer converter refuses the string "5" because the input must be an int.
            Assert.False(new C.Integer().To("5", out string _));
            Assert.False(new C.Integer().To(5, out Guid _));
            var span = TimeSpan.FromTicks(3);
            // The pass-through branch keeps 3 ticks exactly instead of rounding through seconds.
            Assert.Equal(span, Convert<TimeSpan>(new C.TimeSpan_(), span));
        }

        [Fact]
        public void ConvertersChoosesByRuntimeType()
        {
            // Text goes to the string converter; null or a type with no converter gives
            // default(TOut) instead of an error.
            Assert.Equal(12, C.Converters.To<int>("12"));
            Assert.Equal(0, C.Converters.To<int>(null));
            Assert.Equal(0, C.Converters.To<int>(Guid.NewGuid()));
            Assert.True(C.Converters.ToBool(1));
        }
    }
}
