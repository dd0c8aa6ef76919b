/*
 * Sends signed calls to the search-ad API at BaseUrl. GetData builds the request with
 * WebController.CreateRequest, adds timestamp, key, customer and signature headers, writes an
 * optional JSON body, and reads the reply with WebController.ReadResponse. The three credentials
 * are fixed per instance.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace KeywordAnalysisManager.Helper
{
    /// <summary>
    /// 검색광고 API (https://api.naver.com) 호출. 요청마다 X-Timestamp, X-API-KEY, X-Customer, X-Signature 헤더로 서명합니다.
    /// </summary>
    public class SearchAdApi
    {
        private const string BaseUrl = "https://api.naver.com";

        private readonly string apiKey;
        private readonly string secretKey;
        private readonly string customerId;

        public SearchAdApi(string apiKey, string secretKey, string customerId)
        {
            this.apiKey = apiKey;
            this.secretKey = secretKey;
            this.customerId = customerId;
        }

        /// <summary>
        /// 응답 본문을 반환합니다. 오류 응답도 본문({"code": ...})을 그대로 반환합니다.
        /// </summary>
        public string GetData(string method, string uri, string body)
        {
            // Unix time in milliseconds; the same string goes into X-Timestamp and into the signed
            // message, so both must come from this one value.
            string timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();

            HttpWebRequest request = WebController.CreateRequest(BaseUrl + uri, method, null, null);
            request.Headers.Add("X-Timestamp", timestamp);
            request.Headers.Add("X-API-KEY", apiKey);
            request.Headers.Add("X-Customer", customerId);
            // Only the path, cut at the first '?', is signed: GET to /path?x=1 signs
            // timestamp.GET./path.
            request.Headers.Add("X-Signature", Sign(timestamp + "." + method + "." + uri.Split('?')[0]));

            // Headers are set before GetRequestStream because HttpWebRequest rejects header
            // changes once the body stream is open; a null or empty body sends none.
            if (!string.IsNullOrEmpty(body))
            {
                byte[] data = Encoding.UTF8.GetBytes(body);
                request.ContentType = "application/json; charset=UTF-8";
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(data, 0, data.Length);
            }

            return WebController.ReadResponse(request, Encoding.UTF8);
        }

        /// <summary>
        /// HMAC-SHA256 keyed with the UTF-8 bytes of secretKey, returned as Base64.
        /// </summary>
        private string Sign(string message)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secretKey)))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(message)));
        }
    }
}
