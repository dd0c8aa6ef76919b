/*
 * Gathers autocomplete suggestions for one keyword from three Korean open-market endpoints, G마켓,
 * Auction and 11st, and returns them together in that order. Each source sits in its own try
 * block, so a failed request or parse only loses that source's entries, and errors go to debug
 * output. Every row's Type names the source and Data holds the suggestion.
 */
using HtmlAgilityPack;
using KeywordAnalysisManager.Helper;
using KeywordAnalysisManager.Model;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace KeywordAnalysisManager
{
    public class OpenMarketSearch
    {
        /// <summary>
        /// The mobile flag has no effect here, as both branches of each source build the same URL.
        /// </summary>
        public static List<ChildData> Search_Autocomplete(string Keyword, bool IsUsing_Mobile)
        {
            List<ChildData> result = new List<ChildData>();

            try
            {
                CookieContainer cookieContainer = new CookieContainer();
                string searchUrl = string.Empty;
                if (IsUsing_Mobile)
                    searchUrl = "https://frontapi.gmarket.co.kr/autocompleteV2/kr/json/" + HttpUtility.UrlEncode(Keyword);
                else
                    searchUrl = "https://frontapi.gmarket.co.kr/autocompleteV2/kr/json/" + HttpUtility.UrlEncode(Keyword);

                string response = WebController.GET(searchUrl, cookieContainer, Encoding.UTF8, string.Empty);
                JObject json = JObject.Parse(response);
                if (json["Data"] != null)
                {
                    // Each element of the "Data" array gives one suggestion from its "Keyword"
                    // field.
                    foreach (var item in json["Data"])
                    {
                        result.Add(new ChildData()
                        {
                            Type = "지마켓 자동완성",
                            Data = item["Keyword"].ToString().Trim(),
                        });
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }

            try
            {
                CookieContainer cookieContainer = new CookieContainer();
                string searchUrl = string.Empty;
                if (IsUsing_Mobile)
                    searchUrl = "https://m.auction.co.kr/Header/Ajax/RecommendKeyword?callback=jQuery&keyword=" + HttpUtility.UrlEncode(Keyword);
                else
                    searchUrl = "https://m.auction.co.kr/Header/Ajax/RecommendKeyword?callback=jQuery&keyword=" + HttpUtility.UrlEncode(Keyword);

                string response = WebController.GET(searchUrl, cookieContainer, Encoding.UTF8, string.Empty);
                // The response is a JSONP call to "jQuery", and removing the "jQuery(" prefix and
                // the ");" ending leaves the bare JSON object.
                response = response.Replace("jQuery(", "");
                response = response.Replace(");", "");
                JObject json = JObject.Parse(response);
                if (json["RecommendKeyword"] != null)
                {
                    foreach (var item in json["RecommendKeyword"])
                    {
                        result.Add(new ChildData()
                        {
                            Type = "옥션 자동완성",
                            Data = item["Keyword"].ToString().Trim(),
                        });
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }

            try
            {
                CookieContainer cookieContainer = new CookieContainer();
                string searchUrl = string.Empty;
                if (IsUsing_Mobile)
                    searchUrl = "https://m.11st.co.kr/MW/Common/getSearchAutoCompleteAjax.tmall?getAutoCompleteKey=" + HttpUtility.UrlEncode(HttpUtility.UrlEncode(Keyword));
                else
                    searchUrl = "https://m.11st.co.kr/MW/Common/getSearchAutoCompleteAjax.tmall?getAutoCompleteKey=" + HttpUtility.UrlEncode(HttpUtility.UrlEncode(Keyword));

                string response = WebController.GET(searchUrl, cookieContainer, Encoding.UTF8, string.Empty);
                JObject json = JObject.Parse(response);

                if (json["AKCResult"] != null)
                {
                    System.Diagnostics.Debug.WriteLine("no null :: " + (json["AKCResult"] as JArray).Count);
                    foreach (var item in json["AKCResult"] as JArray)
                    {
                        string data = string.Empty;

                        // "outKwd" is preferred, "outKwd1" is used only when it is blank, and
                        // entries where both are blank are skipped.
                        if (item["outKwd"].ToString().Trim() != "") data = item["outKwd"].ToString().Trim();
                        else if (item["outKwd1"].ToString().Trim() != "") data = item["outKwd1"].ToString().Trim();

                        if (data.Equals(string.Empty)) continue;

                        System.Diagnostics.Debug.WriteLine("no null :: " + data);

                        result.Add(new ChildData()
                        {
                            Type = "11번가 자동완성",
                            Data = data,
                        });
                    }
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine("null");
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }

            // Holds the entries of whichever sources succeeded, possibly none.
            return result;
        }
    }
}
