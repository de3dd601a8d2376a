/*
 * Posts a JSON object with basic authorization to a URL through the core Curl builder, then parses
 * the reply text into a Response. Each stage reports failure by returning false and prefixing the
 * error message with the stage that failed. On success the error message is null.
 */
using Selmelio.Core;
using Newtonsoft.Json;

namespace Selmelio.Curl
{
    public class Class1
    {
        public bool SendPost(string url, out Response response, out string errorMessage)
        {
            var username = "someusername";
            var password = "somepass";
            
            // Authorization and body are attached to the builder before Execute runs the request,
            // and curlResponse is read only when Execute returns true.
            if (!new Core.Curl(url)
                .AddBasicAuthorization(username, password)
                .AddJsonPost<SomeObject>(new SomeObject {accountId = "YOUR_ACCOUNT_ID"})
                .Execute(out CurlResponse curlResponse, out errorMessage))
            {
                errorMessage = "curl failed because " + errorMessage;
                response = null;
                return false;
            }
            else if (!Response.Deserialize(curlResponse.Text, out response, out errorMessage))
            {
                errorMessage = "deserialization failed because " + errorMessage;
                return false;
            }
            else
            {
                errorMessage = null;
                return true;
            }
        }
    }

    public class SomeObject
    {
        public string accountId { get; set; }
    }

    public class Response
    {
        /// <summary>
        /// Any exception from parsing becomes a false return carrying its message rather than
        /// propagating to the caller.
        /// </summary>
        public static bool Deserialize(string json, out Response response, out string errorMessage)
        {
            try
            {
                response = JsonConvert.DeserializeObject<Response>(json);
                errorMessage = null;
                return true;
            }
            catch (System.Exception exception)
            {
                response = null;
                errorMessage = exception.Message;
                return false;
            }
        }

        public string status { get; set; }
        public string someData { get; set; }
    }
}
