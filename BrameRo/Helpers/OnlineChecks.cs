/*
 * Lets a caller read an HTTP error status instead of catching an exception. A WebException that
 * carries a response yields that response, while one without a response, such as a connection
 * failure, is rethrown.
 */
using System.Net;

namespace BrameRo.Helpers
{

    public static class OnlineChecks
    {
        public static HttpWebResponse GetResponseNoException(this HttpWebRequest req)
        {
            try
            {
                return (HttpWebResponse)req.GetResponse();
            }
            catch (WebException e)
            {
                var httpResponse = e.Response as HttpWebResponse;
                if (httpResponse == null)
                {
                    throw;
                }

                return httpResponse;
            }
        }
    }
}
