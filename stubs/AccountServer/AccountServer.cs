// Stand-in for the account server that Selmelio.Curl.Class1.SendPost posts to, which is not to be
// had here. It listens on the address given as its first argument (default http://127.0.0.1:5080/).
// A POST with basic authorization someusername/somepass and a JSON body {"accountId": ...} gets
// 200 and {"status":"ok","someData":<that accountId>}; without that authorization it gets 401,
// and a request whose body it cannot read gets 400.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Selmelio.Stubs
{
    public static class AccountServer
    {
        private static readonly string ExpectedAuthorization =
            "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("someusername:somepass"));

        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            Start(prefix);
            Console.WriteLine("listening on " + prefix + "; press Ctrl+C to stop");
            Task.Delay(-1).Wait();
        }

        /// <summary>
        /// Starts listening on prefix and answers each request in the background until the
        /// listener is stopped.
        /// </summary>
        public static HttpListener Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        Answer(listener.GetContext());
                    }
                    catch (HttpListenerException)
                    {
                        // The listener was stopped.
                    }
                }
            });
            return listener;
        }

        private static void Answer(HttpListenerContext context)
        {
            using (var reply = context.Response)
            {
                if (context.Request.Headers["Authorization"] != ExpectedAuthorization)
                {
                    reply.StatusCode = 401;
                    return;
                }

                string accountId;
                try
                {
                    using (var reader = new StreamReader(context.Request.InputStream))
                    using (var body = JsonDocument.Parse(reader.ReadToEnd()))
                        accountId = body.RootElement.GetProperty("accountId").GetString();
                }
                catch (Exception)
                {
                    reply.StatusCode = 400;
                    return;
                }

                var text = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new {status = "ok", someData = accountId}));
                reply.ContentType = "application/json";
                reply.OutputStream.Write(text, 0, text.Length);
            }
        }
    }
}
