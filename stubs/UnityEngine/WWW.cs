// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm: real HTTP over HttpClient (GET, and POST
// of a form as application/x-www-form-urlencoded), finishing in the background while frames run.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        private readonly Task _request;
        private byte[] _bytes;
        private string _error;

        public WWW(string url)
        {
            _request = Send(new HttpRequestMessage(HttpMethod.Get, url));
        }

        public WWW(string url, WWWForm form)
        {
            var message = new HttpRequestMessage(HttpMethod.Post, url);
            message.Content = new ByteArrayContent(form.data);
            message.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
            _request = Send(message);
        }

        public bool isDone
        {
            get { return _request.IsCompleted; }
        }

        /// <summary>
        /// Null on success; the status line for a non-2xx answer, the failure's message when the
        /// exchange itself failed.
        /// </summary>
        public string error
        {
            get { return isDone ? _error : null; }
        }

        public string text
        {
            get { return isDone && _bytes != null ? Encoding.UTF8.GetString(_bytes) : string.Empty; }
        }

        /// <summary>
        /// The downloaded image (PNG, JPEG or GIF), or null when the body is not one.
        /// </summary>
        public Texture2D texture
        {
            // Unity gives a small question-mark texture when the data is not a valid image. Here
            // the result is whatever Texture2D.FromImage returns, and it is called again on each
            // read.
            get { return isDone && _bytes != null ? Texture2D.FromImage(_bytes) : null; }
        }

        private async Task Send(HttpRequestMessage message)
        {
            try
            {
                using (var response = await _client.SendAsync(message).ConfigureAwait(false))
                {
                    _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception exception)
            {
                _error = exception.InnerException != null ? exception.InnerException.Message : exception.Message;
            }
        }
    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        /// <summary>
        /// The url-encoded body.
        /// </summary>
        public byte[] data
        {
            get
            {
                var body = new StringBuilder();
                foreach (var pair in _fields)
                {
                    if (body.Length > 0)
                    {
                        body.Append('&');
                    }
                    body.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
                }
                return Encoding.UTF8.GetBytes(body.ToString());
            }
        }
    }
}
