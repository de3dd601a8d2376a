using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Selmelio.Core
{
    /// <summary>
    /// Helper class for networking functions shared across all Selmelio APIs
    /// </summary>
    public static class Networking
    {
        /// <summary>
        /// The list is built once, when the type is first used. An exception during the host lookup
        /// surfaces as a TypeInitializationException on that first call.
        /// </summary>
        private static List<string> PrivateIPAddressPrefixes { get; } = PrivateIPAddressPrefixesGetter();

        private static List<string> PrivateIPAddressPrefixesGetter()
        {
            var prefixes = new List<string>()
            {
                "10.",
                "192.168.",
                "127.0.0.1"
            };

            // Range of private 172.X.X.X IPs is 172.16.0.0/12
            for (var i = 16; i < 32; i++)
            {
                // This adds 172.16. through 172.31. The trailing dot stops values like 172.160
                // from matching.
                prefixes.Add($"172.{i}.");
            }

            // 'Dns.GetHostByName' obsolete since .NET 4.0
            // https://github.com/dotnet/runtime/issues/3363
            foreach (IPAddress addr in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                // This machine's own addresses also count as private, and they are matched as
                // prefixes as well.
                prefixes.Add(addr.ToString());
            }

            return prefixes;
        }

        /// <summary>
        ///  Check if an IP string represents a private (internal) or external IP address
        /// </summary>
        /// <param name="ip"> This must be a string so that the function can handle potentially invalid IP addresses </param>
        /// <returns></returns>
        public static bool IsPrivateIpAddress(this string ip)
        {
            if (ip.IsEmpty())
            {
                return false;
            }

            // We want to return true if the ip starts with any of our private ip prefixes
            return PrivateIPAddressPrefixes.Any(r => ip.StartsWith(r));
        }
    }
}
