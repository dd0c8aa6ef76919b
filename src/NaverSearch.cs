/*
 * Scrapes Naver search pages and calls Naver endpoints to collect, per keyword, related searches,
 * autocomplete suggestions, ad-tool keyword volumes and shopping result rows, all returned as
 * ChildData lists. Every method fetches with WebController.GET using a fresh CookieContainer, then
 * parses the response with HtmlAgilityPack or Newtonsoft JSON. Each method has a mobile or desktop
 * switch that chooses the URL and, where needed, the parsing path. Errors are written to debug
 * output and never thrown, so callers get whatever was collected, and the ad and shopping methods
 * fall back to a row of "X" placeholders.
 */
using HtmlAgilityPack;
using KeywordAnalysisManager.Helper;
using KeywordAnalysisManager.Model;
using KeywordAnalysisManager.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace KeywordAnalysisManager
{
    /// <summary>
    /// Static helpers only; the methods share no state, so each can be called on its own in any
    /// order.
    /// </summary>
    class NaverSearch
    {
        /// <summary>
        /// Returns related-search rows for every keyword in Keywords, tagging each row with Depth,
        /// and pauses Delay seconds after each keyword whose related block was parsed.
        /// </summary>
        public static List<ChildData> Search_Relation(List<ChildData> Keywords, int Depth, bool IsUsing_Mobile, int Delay)
        {
            List<ChildData> relationKeywords = new List<ChildData>();
            try
            {
                // One cookie container is shared by all keyword requests in this call, so cookies
                // set by one search page are sent with the next.
                CookieContainer cookieContainer = new CookieContainer();
                string searchUrl = string.Empty;
                string xPath = string.Empty;

                foreach (ChildData keyword in Keywords)
                {
                    try
                    {
                        if (IsUsing_Mobile)
                        {
                            searchUrl = "https://m.search.naver.com/search.naver?query=" + HttpUtility.UrlEncode(keyword.Data);
                            xPath = "//div[@class='keyword _rk_hcheck']";
                        }
                        else
                        {
                            searchUrl = "https://search.naver.com/search.naver?query=" + HttpUtility.UrlEncode(keyword.Data);
                            xPath = "//ul[contains(@class,'lst_related_srch')]";
                        }

                        string htmlData = WebController.GET(searchUrl, cookieContainer, Encoding.UTF8, string.Empty);
                        HtmlDocument htmlDocument = new HtmlDocument();
                        htmlDocument.LoadHtml(htmlData);

                        // A page without the related block moves straight to the next keyword and
                        // also skips the delay below.
                        if (htmlDocument.DocumentNode.SelectSingleNode(xPath) == null) continue;

                        // The same document is reloaded with just the block's inner HTML, so the
                        // "//a" query below finds only links inside the related block and not the
                        // whole page.
                        htmlDocument.LoadHtml(htmlDocument.DocumentNode.SelectSingleNode(xPath).InnerHtml);
                        foreach (HtmlNode item in htmlDocument.DocumentNode.SelectNodes("//a"))
                        {
                            try
                            {
                                string relationKeyword = string.Empty;

                                // Links whose HTML holds a span take the text found before the
                                // first closing span tag and then the third piece split on ">";
                                // plain links use their trimmed text.
                                if (item.InnerHtml.Contains("</span>"))
                                    relationKeyword = item.InnerHtml.strSplit("</span>")[0].strSplit(">")[2].Trim();
                                else
                                    relationKeyword = item.InnerText.Trim();

                                // The type label is the depth number plus a fixed suffix, for
                                // example Depth 2 gives "2차연관".
                                relationKeywords.Add(new ChildData()
                                {
                                    Type = Depth + "차연관",
                                    Data = relationKeyword,
                                });
                            }
                            catch (ThreadAbortException) { break; }
                            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
                        }

                        // Delay is in seconds, so Delay 3 sleeps 3000 ms before the next keyword.
                        Thread.Sleep(Delay * 1000);
                    }
                    catch (ThreadAbortException) { break; }
                    catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }

            return relationKeywords;
        }

        /// <summary>
        /// Returns Naver autocomplete suggestions for one keyword, each tagged with a fixed
        /// autocomplete label; any failure returns the suggestions gathered so far, which may be
        /// none.
        /// </summary>
        public static List<ChildData> Search_Autocomplete(string Keyword, bool IsUsing_Mobile)
        {
            List<ChildData> result = new List<ChildData>();

            try
            {
                CookieContainer cookieContainer = new CookieContainer();
                string searchUrl = string.Empty;
                if (IsUsing_Mobile)
                    searchUrl = "https://mac.search.naver.com/mobile/ac?_callback=_jsonp_0&q=" + HttpUtility.UrlEncode(Keyword) + "&con=0&q_enc=UTF-8&st=1&frm=mobile_nv&r_format=json&r_enc=UTF-8&r_unicode=0&t_koreng=1";
                else
                    searchUrl = "https://ac.search.naver.com/nx/ac?q=" + HttpUtility.UrlEncode(Keyword) + "&q_enc=UTF-8&st=100&frm=nx&r_format=json&r_enc=UTF-8&r_unicode=0&t_koreng=1";

                string response = WebController.GET(searchUrl, cookieContainer, Encoding.UTF8, string.Empty);
                // The mobile endpoint wraps its JSON in a JSONP callback, for example
                // _jsonp_0({"items":[...]}) becomes {"items":[...]} after the prefix is removed
                // and everything from the last ")" is cut.
                if (response.Contains("_jsonp_0("))
                {
                    response = response.Replace("_jsonp_0(", string.Empty);
                    response = response.Substring(0, response.LastIndexOf(')')).Trim();
                }

                JObject json = JObject.Parse(response);
                // Only the first group under "items" is read, and each entry's first element is
                // taken as the suggestion text.
                foreach (JToken item in json["items"][0] as JArray)
                {
                    result.Add(new ChildData()
                    {
                        Type = "자동완성",
                        Data = item[0].ToString().Trim(),
                    });
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }

            return result;
        }

        /// <summary>
        /// Queries the search ad keyword tool for one keyword and returns one row per related
        /// keyword with its monthly search counts, or a single "X" placeholder row when nothing was
        /// read.
        /// </summary>
        public static List<ChildData> Search_AdReport(string Keyword, string apiKey, string secretKey, string customerId, bool IsMobileViewer = false)
        {
            List<ChildData> result = new List<ChildData>();

            try
            {
                // Loops only to retry rate limiting; every other outcome ends in a break or an
                // exception.
                while (true)
                {
                    SearchAdApi sa = new SearchAdApi(apiKey, secretKey, customerId);

                    // Spaces are removed before encoding, so "red shoes" is sent as "redshoes".
                    string strjson = sa.GetData("GET", "/keywordstool?hintKeywords=" + HttpUtility.UrlEncode(Keyword.Replace(" ", "")) + "&includeHintKeywords=1&showDetail=1", "");
                    var obj = JObject.Parse(strjson);

                    if (obj["code"] != null)
                    {
                        // Error code 429 waits 3 seconds and repeats the request with no retry
                        // limit; any other error code stops with an empty result.
                        if (obj["code"].ToString().Equals("429"))
                            Thread.Sleep(3000);
                        else
                            break;
                    }
                    else
                    {
                        if (obj["keywordList"] != null)
                        {
                            foreach (var item in obj["keywordList"] as JArray)
                            {
                                // Mobile-viewer rows hold only the mobile count in Data; other
                                // rows hold the PC count in Data and the mobile count in Data2.
                                // Angle brackets are stripped from counts, so "< 10" becomes "10".
                                if (IsMobileViewer)
                                {
                                    result.Add(new ChildData()
                                    {
                                        Type = item["relKeyword"].ToString(),
                                        Data = item["monthlyMobileQcCnt"].ToString().Replace("<", string.Empty).Replace(">", string.Empty).Trim(),
                                    });
                                }
                                else
                                {
                                    result.Add(new ChildData()
                                    {
                                        Type = item["relKeyword"].ToString(),
                                        Data = item["monthlyPcQcCnt"].ToString().Replace("<", string.Empty).Replace(">", string.Empty).Trim(),
                                        Data2 = item["monthlyMobileQcCnt"].ToString().Replace("<", string.Empty).Replace(">", string.Empty).Trim(),
                                    });
                                }
                            }
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
            finally
            {
                // Runs after success, error or abort, so the caller always receives at least one
                // row; the mobile-viewer placeholder fills only Data, the other fills Data through
                // Data3.
                if (IsMobileViewer && result.Count < 1)
                {
                    result.Add(new ChildData()
                    {
                        Type = Keyword,
                        Data = "X",
                    });
                }
                else if (result.Count < 1)
                {
                    result.Add(new ChildData()
                    {
                        Type = Keyword,
                        Data = "X",
                        Data2 = "X",
                        Data3 = "X",
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Returns shopping result rows for one keyword with product title in Data, category path
        /// in Data2 and "O" or "X" ad flag in Data3.
        /// </summary>
        public static List<ChildData> Search_Shopping(string Keyword, bool IsUsing_Mobile)
        {
            List<ChildData> shoppingLists = new List<ChildData>();

            // The list is always empty here, so a placeholder row is always added first and is
            // what gets returned on any early exit before results replace it.
            if (shoppingLists.Count < 1)
            {
                shoppingLists.Add(new ChildData()
                {
                    Type = Keyword,
                    Data = "X",
                    Data2 = "X",
                    Data3 = "X",
                });
            }

            try
            {
                CookieContainer cookieContainer = new CookieContainer();
                string searchUrl = string.Empty;
                if (IsUsing_Mobile)
                    searchUrl = "https://msearch.shopping.naver.com/search/all?query=" + HttpUtility.UrlEncode(Keyword);
                else
                    searchUrl = "https://search.shopping.naver.com/search/all?query=" + HttpUtility.UrlEncode(Keyword);

                string htmlData = string.Empty;
                while (true)
                {
                    HtmlDocument htmlDocument = new HtmlDocument();
                    htmlData = WebController.GET(searchUrl, cookieContainer, Encoding.UTF8, string.Empty);
                    htmlDocument.LoadHtml(htmlData);
                    // When the page shows the fixed "try again later" error text, the method waits
                    // 20 seconds and fetches again, repeating until the message is gone; an abort
                    // during the wait returns the placeholder.
                    if (htmlDocument.DocumentNode.SelectSingleNode("//div[contains(@class,'style_content_error')]") != null && htmlDocument.DocumentNode.SelectSingleNode("//div[contains(@class,'style_content_error')]").InnerText.Contains("잠시 후 다시 이용해주세요."))
                    {
                        int second = 20;
                        // Post-decrement makes the loop body run exactly 20 times, one second
                        // each.
                        while (second-- > 0)
                        {
                            try { Thread.Sleep(1000); }
                            catch (ThreadAbortException) { return shoppingLists; }
                        }
                    }
                    else break;
                }

                if (IsUsing_Mobile)
                {
                    HtmlDocument htmlDocument = new HtmlDocument();
                    htmlDocument.LoadHtml(htmlData);
                    if (htmlDocument.DocumentNode.SelectSingleNode("//script[@id='__NEXT_DATA__']") == null) { return shoppingLists; }

                    // The __NEXT_DATA__ script body is loaded as a document only to read its raw
                    // text, which is then parsed as JSON.
                    htmlDocument.LoadHtml(htmlDocument.DocumentNode.SelectSingleNode("//script[@id='__NEXT_DATA__']").InnerHtml);

                    JObject json = JObject.Parse(htmlDocument.Text);
                    if (json["props"] == null) { return shoppingLists; }
                    if (json["props"]["pageProps"] == null) { return shoppingLists; }
                    if (json["props"]["pageProps"]["initialState"] == null) { return shoppingLists; }

                    string initialState = json["props"]["pageProps"]["initialState"].ToString();
                    // One leading and one trailing double quote are removed if present, so that
                    // initialState can be parsed as a JSON object.
                    if (initialState.IndexOf('"') == 0) initialState = initialState.Substring(1);
                    if (initialState.LastIndexOf('"') == initialState.Length - 1) initialState = initialState.Substring(0, initialState.Length - 1);

                    json = JObject.Parse(initialState);

                    // The placeholder is cleared only when the list has entries; an empty list
                    // leaves the placeholder as the result.
                    if ((json["compositeProducts"]["list"] as JArray).Count > 0)
                    {
                        shoppingLists.Clear();
                    }
                    foreach (var item in json["compositeProducts"]["list"] as JArray)
                    {
                        // Entries without an item id are skipped.
                        if (item["item"]["id"] == null) continue;

                        string productTitle = item["item"]["productTitle"].ToString();

                        string category = string.Empty;

                        string category1 = string.Empty;
                        string category2 = string.Empty;
                        string category3 = string.Empty;
                        string category4 = string.Empty;

                        // Each present level gets a trailing ">", spaces are removed and a final
                        // ">" is dropped, for example "Women Fashion" and "Shoes" give
                        // "WomenFashion>Shoes".
                        if (item["item"]["category1Name"] != null) category1 = item["item"]["category1Name"].ToString() + ">";
                        if (item["item"]["category2Name"] != null) category2 = item["item"]["category2Name"].ToString() + ">";
                        if (item["item"]["category3Name"] != null) category3 = item["item"]["category3Name"].ToString() + ">";
                        if (item["item"]["category4Name"] != null) category4 = item["item"]["category4Name"].ToString();

                        category = category1 + category2 + category3 + category4;
                        category = category.Replace(" ", string.Empty);

                        if (category.Length > 0 && category.LastIndexOf('>') == category.Length - 1)
                        {
                            category = category.Substring(0, category.LastIndexOf('>')).Trim();
                        }

                        // Having an adId field marks the product as an ad.
                        string ad = "X";
                        if (item["item"]["adId"] != null)
                            ad = "O";

                        shoppingLists.Add(new ChildData()
                        {
                            Type = Keyword,
                            Data = productTitle,
                            Data2 = category,
                            Data3 = ad,
                        });
                    }

                    // Reached empty only when the list had entries but every one lacked an id,
                    // which restores the placeholder.
                    if (shoppingLists.Count < 1)
                    {
                        shoppingLists.Add(new ChildData()
                        {
                            Type = Keyword,
                            Data = "X",
                            Data2 = "X",
                            Data3 = "X",
                        });
                    }
                }
                else
                {
                    HtmlDocument htmlDocument = new HtmlDocument();
                    htmlDocument.LoadHtml(htmlData);

                    // Without product items the placeholder row is returned.
                    if (htmlDocument.DocumentNode.SelectSingleNode("//li[contains(@class,'basicList_item')]") == null) { return shoppingLists; }
                    if (htmlDocument.DocumentNode.SelectNodes("//li[contains(@class,'basicList_item')]").Count < 1) { return shoppingLists; }

                    shoppingLists.Clear();
                    foreach (HtmlNode htmlProductInfo in htmlDocument.DocumentNode.SelectNodes("//li[contains(@class,'basicList_item')]"))
                    {
                        // Each product's HTML gets its own document so that the "//" queries below
                        // match only inside that product.
                        HtmlDocument htmlProduct = new HtmlDocument();
                        htmlProduct.LoadHtml(htmlProductInfo.InnerHtml);

                        string productTitle = HttpUtility.HtmlDecode(htmlProduct.DocumentNode.SelectSingleNode("//div[contains(@class,'basicList_title')]").InnerText).Trim();

                        HtmlDocument htmlCategory = new HtmlDocument();
                        htmlCategory.LoadHtml(htmlProduct.DocumentNode.SelectSingleNode("//div[contains(@class,'basicList_depth')]").InnerHtml);

                        string category = string.Empty;
                        // Anchor and span texts inside the category block are joined with ">"
                        // between them and not after the last, for example three nodes A, B, C
                        // give "A>B>C".
                        for (int i = 0; i < htmlCategory.DocumentNode.SelectNodes("//a | .//span").Count; i++)
                        {
                            if (i == htmlCategory.DocumentNode.SelectNodes("//a | .//span").Count - 1)
                                category += HttpUtility.HtmlDecode(htmlCategory.DocumentNode.SelectNodes("//a | .//span")[i].InnerText);
                            else
                                category += HttpUtility.HtmlDecode(htmlCategory.DocumentNode.SelectNodes("//a | .//span")[i].InnerText) + ">";
                        }

                        string ad = "X";
                        // The presence of the ad button marks the product as an ad.
                        if (htmlProduct.DocumentNode.SelectSingleNode("//button[contains(@class,'ad_ad_stk')]") != null)
                            ad = "O";

                        shoppingLists.Add(new ChildData()
                        {
                            Type = Keyword,
                            Data = productTitle,
                            Data2 = category,
                            Data3 = ad,
                        });
                    }
                }
            }
            catch (ThreadAbortException) { return shoppingLists; }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }

            return shoppingLists;
        }
    }
}
