/*
 * Covers small extension helpers: get, set and remove on a concurrent dictionary and copying it
 * out, private IPv4 range checks, bool-to-number text, and an email domain check that ignores
 * case.
 */
using System.Collections.Concurrent;
using System.Linq;
using Selmelio.Core;
using Selmelio.Core.BrisaTo;
using Xunit;

namespace Selmelio.Core.Tests
{
    public class HelperTests
    {
        [Fact]
        public void ConcurrentDictionaryHelpers()
        {
            var dict = new ConcurrentDictionary<string, int>();
            // A missing key gives the value type's default, 0.
            Assert.Equal(0, dict.Get("a"));
            dict.Set("a", 1);
            dict.Set("a", 2);
            Assert.Equal(2, dict.Get("a"));
            // Removing a missing key is a no-op and does not throw.
            dict.Remove("missing");
            Assert.Equal(2, ConcurrentDictionaryExtensions.ToDictionary(dict)["a"]);
            dict.Remove("a");
            Assert.Empty(dict);
            // A bag has no order, so the items are sorted before comparing.
            Assert.Equal(new[] {1, 2, 3}, new[] {1, 2, 3}.ToBag().OrderBy(i => i));
        }

        [Fact]
        public void IsPrivateIpAddress()
        {
            // Covers 10/8, 192.168/16, both ends of 172.16 to 172.31, and loopback.
            foreach (var ip in new[] {"10.1.2.3", "192.168.0.1", "172.16.0.1", "172.31.255.1", "127.0.0.1"})
                Assert.True(ip.IsPrivateIpAddress(), ip);
            foreach (var ip in new[] {"172.160.0.1", "8.8.8.8", "", null})
                Assert.False(ip.IsPrivateIpAddress(), ip);
        }

        [Fact]
        public void BooleanHelpers()
        {
            Assert.Equal(1, true.ToInteger());
            Assert.Equal(0, false.ToInteger());
            // A null bool? counts as false, giving 0 and "0".
            Assert.Equal(0, ((bool?) null).ToInteger());
            Assert.Equal(1, ((bool?) true).ToInteger());
            Assert.Equal("1", ((bool?) true).ToIntegerString());
            Assert.Equal("0", ((bool?) null).ToIntegerString());
            // Quote gives the bare digit with no quote marks around it.
            Assert.Equal("1", true.Quote());
            Assert.Equal("0", false.Quote());
        }

        [Fact]
        public void IsBrisaToEmail()
        {
            // The domain check ignores case.
            Assert.True("Ann@BrisaTo.com".IsBrisaToEmail());
            Assert.False("ann@example.com".IsBrisaToEmail());
        }
    }
}
