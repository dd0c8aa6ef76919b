/*
 * Thin HttpWebRequest wrapper. GET and POST2 build a request through CreateRequest, POST2 also
 * writes a form body, and both read the reply through ReadResponse, which returns the body of HTTP
 * error replies too. SearchAdApi reuses CreateRequest and ReadResponse.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace KeywordAnalysisManager.Helper
{
    public class WebController
    {
        /// <summary>
        /// GET 요청 후 응답 본문을 encoding 으로 읽어 반환합니다.
        /// </summary>
        public static string GET(string url, CookieContainer cookieContainer, Encoding encoding, string referer)
        {
            HttpWebRequest request = CreateRequest(url, "GET", cookieContainer, referer);
            return ReadResponse(request, encoding);
        }

        /// <summary>
        /// param 을 UTF-8 폼(application/x-www-form-urlencoded)으로 보냅니다. 값은 주어진 그대로 붙입니다.
        /// </summary>
        public static string POST(Dictionary<string, string> param, string url)
        {
            // No cookies, referer or extra headers; the reply is read as UTF-8.
            return POST2(param, url, null, null, Encoding.UTF8, null);
        }

        public static string POST2(Dictionary<string, string> param, string url, CookieContainer cookieContainer, string referer, Encoding encoding, Dictionary<string, string> headers)
        {
            HttpWebRequest request = CreateRequest(url, "POST", cookieContainer, referer);
            request.ContentType = "application/x-www-form-urlencoded";
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    // User-Agent, Accept and Content-Type are restricted headers that must go
                    // through their properties, since setting them on Headers throws; a
                    // Content-Type entry overrides the form type set above.
                    if (header.Key == "User-Agent") request.UserAgent = header.Value;
                    else if (header.Key == "Accept") request.Accept = header.Value;
                    else if (header.Key == "Content-Type") request.ContentType = header.Value;
                    else request.Headers[header.Key] = header.Value;
                }
            }

            // Pairs are joined without escaping, so {a:1, b:x&y} gives a=1&b=x&y; the body is
            // always UTF-8, and the encoding argument only decodes the reply.
            byte[] body = Encoding.UTF8.GetBytes(string.Join("&", param.Select(x => x.Key + "=" + x.Value)));
            // ContentLength counts bytes, not characters: a two-character Korean value adds 6.
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);

            return ReadResponse(request, encoding);
        }

        internal static HttpWebRequest CreateRequest(string url, string method, CookieContainer cookieContainer, string referer)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // Gzip or deflate replies are unpacked before ReadResponse reads them.
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            if (cookieContainer != null) request.CookieContainer = cookieContainer;
            if (!string.IsNullOrEmpty(referer)) request.Referer = referer;
            return request;
        }

        /// <summary>
        /// 응답 본문을 읽습니다. 오류 응답(4xx, 5xx)도 본문을 반환합니다.
        /// </summary>
        internal static string ReadResponse(HttpWebRequest request, Encoding encoding)
        {
            HttpWebResponse response;
            try
            {
                // Only a WebException carrying a response, such as a 404 or 500 reply, becomes a
                // readable reply; timeouts and connection failures have none and propagate.
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                response = (HttpWebResponse)ex.Response;
            }

            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding))
                return reader.ReadToEnd();
        }
    }
}
