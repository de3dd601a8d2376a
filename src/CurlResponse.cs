namespace Selmelio.Core
{
    public class CurlResponse
    {
        /// <summary>
        /// The body of the reply.
        /// </summary>
        public string Text { get; set; }
    }
}
