/*
 * Tests the HTTP post client against a stub account server on a free loopback port. They check
 * that a successful reply is read, that the server's 401 shows up in the error text, that a port
 * with no listener gives a failure message, and that reply text which is not JSON is refused.
 */
using System.Net;
using System.Net.Sockets;
using Selmelio.Curl;
using Selmelio.Stubs;
using Xunit;

namespace Selmelio.Core.Tests
{
    public class CurlTests
    {
        /// <summary>
        /// Binding port 0 lets the operating system pick a free port. Stopping the listener
        /// releases it so the stub server can bind it next.
        /// </summary>
        private static string FreeLoopbackUrl()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        [Fact]
        public void SendPostReadsTheServersReply()
        {
            var url = FreeLoopbackUrl();
            // The finally block stops the server even when an assertion throws, so later tests can
            // use the port.
            var server = AccountServer.Start(url);
            try
            {
                // Passing errorMessage as the assertion message shows why a post failed.
                Assert.True(new Class1().SendPost(url, out Response response, out string errorMessage), errorMessage);
                Assert.Equal("ok", response.status);
                Assert.Equal("YOUR_ACCOUNT_ID", response.someData);

                // A body with this account id is refused, and the status code appears in the error
                // text.
                Assert.False(new Core.Curl(url).AddJsonPost(new SomeObject {accountId = "a"})
                    .Execute(out CurlResponse _, out errorMessage));
                Assert.Contains("401", errorMessage);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void SendPostReportsAServerThatDoesNotAnswer()
        {
            // Nothing listens on the port, so the call fails with a null response and a "curl
            // failed because" message.
            Assert.False(new Class1().SendPost(FreeLoopbackUrl(), out Response response, out string errorMessage));
            Assert.Null(response);
            Assert.StartsWith("curl failed because", errorMessage);
        }

        [Fact]
        public void DeserializeReportsTextThatIsNotJson()
        {
            Assert.False(Response.Deserialize("not json", out Response response, out string errorMessage));
            Assert.Null(response);
            Assert.False(string.IsNullOrEmpty(errorMessage));
        }
    }
}
