// Stand-in for the HTTP request package: only the members this game's scripts call. Not the real package.
// The game only constructs a request; nothing is sent.
namespace HTTP
{
    public class Request
    {
        public string method;
        public string uri;

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = uri;
        }
    }
}
