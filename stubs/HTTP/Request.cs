// Stand-in for UnityHTTP's HTTP.Request: a real request through System.Net.Http, yieldable from a coroutine (the engine stand-in polls isDone).
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace HTTP
{
    public class Request
    {
        /// <summary>
        /// The backend setting: the scheme and host of every URL the code names are replaced by
        /// this base. Unset, a request fails at once, as with no network.
        /// </summary>
        public const string BackendSetting = "GAME_BACKEND_URL";

        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public string method;
        public string uri;
        public Headers headers = new Headers();
        public Response response;
        public Exception exception;

        volatile bool done;
        public bool isDone => done;

        public byte[] bytes;
        public string Text
        {
            get => bytes == null ? null : Encoding.UTF8.GetString(bytes);
            set => bytes = value == null ? null : Encoding.UTF8.GetBytes(value);
        }

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = uri;
        }

        /// <summary>
        /// Starts the request and returns this request, to be yielded until isDone.
        /// </summary>
        public Request Send()
        {
            done = false;
            response = null;
            exception = null;
            string target = RewriteUrl(uri);
            if (target == null)
            {
                exception = new HttpRequestException("no backend: " + BackendSetting + " is not set");
                done = true;
                return this;
            }
            Task.Run(async () =>
            {
                try
                {
                    var message = new HttpRequestMessage(new HttpMethod(method), target);
                    if (bytes != null)
                    {
                        message.Content = new ByteArrayContent(bytes);
                    }
                    foreach (var header in headers.All)
                    {
                        if (header.Value == null) continue;
                        if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                        {
                            message.Content.Headers.Remove(header.Key);
                            message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    using (var reply = await client.SendAsync(message).ConfigureAwait(false))
                    {
                        byte[] body = await reply.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        response = new Response((int)reply.StatusCode, body);
                    }
                }
                catch (Exception e)
                {
                    exception = e;
                }
                finally
                {
                    done = true;
                }
            });
            return this;
        }

        /// <summary>
        /// The URL with its scheme and host replaced by the backend setting, or null when the
        /// setting is unset.
        /// </summary>
        public static string RewriteUrl(string url)
        {
            string backend = Environment.GetEnvironmentVariable(BackendSetting);
            if (string.IsNullOrEmpty(backend))
            {
                return null;
            }
            var source = new Uri(url);
            return backend.TrimEnd('/') + source.PathAndQuery;
        }
    }
}
