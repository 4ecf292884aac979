// Stands in for the UnityHTTP library's HTTP.Response (the library is not here): the answer to a Request.
using System.Text;

namespace HTTP
{
    public class Response
    {
        public int status;

        public byte[] bytes;

        public string Text
        {
            get
            {
                return bytes == null ? null : Encoding.UTF8.GetString(bytes);
            }
        }
    }
}
