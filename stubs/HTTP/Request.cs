// Stands in for the UnityHTTP library's HTTP.Request (the library is not here): a real HTTP request over HttpClient.
// Send starts it in the background and gives back an enumerator that a coroutine can yield: it yields once a frame
// until the request is done, so the frame loop never blocks. Then either exception is set (the request could not be
// made) or response holds the status and body, whatever the status.
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace HTTP
{
    public class Request
    {
        private static readonly HttpClient _client = new HttpClient();

        public string method;
        public Uri uri;
        public byte[] bytes;

        public Exception exception;
        public Response response;

        private volatile bool _isDone;

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = new Uri(uri);
        }

        /// <summary>
        /// The request body as UTF-8 text.
        /// </summary>
        public string Text
        {
            get
            {
                return bytes == null ? null : Encoding.UTF8.GetString(bytes);
            }
            set
            {
                bytes = value == null ? null : Encoding.UTF8.GetBytes(value);
            }
        }

        public IEnumerator Send()
        {
            Task.Run(Run);
            return WaitUntilDone();
        }

        private async Task Run()
        {
            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    if (bytes != null)
                    {
                        message.Content = new ByteArrayContent(bytes);
                    }
                    using (HttpResponseMessage answer = await _client.SendAsync(message))
                    {
                        response = new Response
                        {
                            status = (int)answer.StatusCode,
                            bytes = await answer.Content.ReadAsByteArrayAsync()
                        };
                    }
                }
            }
            catch (Exception e)
            {
                exception = e;
            }
            _isDone = true;
        }

        private IEnumerator WaitUntilDone()
        {
            while (!_isDone)
            {
                yield return null;
            }
        }
    }
}
