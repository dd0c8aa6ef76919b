/*
 * Wraps the client's calls to one remote service. Each static method builds a form dictionary
 * whose dbControl entry names the server operation, posts it through WebController to a URL built
 * from ConnectMethod, ServiceHost and a path, and parses the JSON reply with Newtonsoft. Results
 * come back as return values (bool, string, JObject, or a RepData whose Data holds the payload) or
 * as writes into shared static state on Module_Main, such as MyInfo, endDateTime, IsPay, pay_key
 * and product_Price, plus this class's UpdatePath and PayCode. LoginCHK must run first, because
 * PayCheck, ExpireCheck and the purchase, payment and slot lists read Module_Main.MyInfo.memCode.
 * Most methods catch their own exceptions and turn them into false, null or a RepData message.
 */
using HtmlAgilityPack;
using KeywordAnalysisManager.Model;
using KeywordAnalysisManager.WindowView;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;

namespace KeywordAnalysisManager.Helper
{
    /// <summary>
    /// Holds only static members, and callers use it without an instance; the empty constructor
    /// keeps no state.
    /// </summary>
    public class APIHelper
    {
        /// <summary>
        /// Scheme prefix shared by every URL this class builds. Changing it changes all endpoints
        /// at once.
        /// </summary>
        public static readonly string ConnectMethod = "https://";
        public static readonly string ServiceHost = "service.example";
        /// <summary>
        /// Path of the general control endpoint. Nearly every operation goes there and is told
        /// apart only by its dbControl value.
        /// </summary>
        public static readonly string ControlPath = "/lib/control.siso/";
        public static readonly string ConfirmPath = "/lib/db.confirm.siso";
        /// <summary>
        /// Product identifier. Requests send it as CLASS, and CheckUpdate also sends it as _PCODE.
        /// GetSettingInfo matches it against each entry's s_class.
        /// </summary>
        public static readonly string className = "keywordanalysis";
        /// <summary>
        /// Written by CheckUpdate from the server's updateFile field. It stays empty until a check
        /// gets a parsable reply.
        /// </summary>
        public static string UpdatePath = "";
        /// <summary>
        /// Written by PayCheck when the server answers MONTHUSEPAY; nothing else in this class sets
        /// it.
        /// </summary>
        public static string PayCode = "";

        public APIHelper()
        {
        }

        /// <summary>
        /// The three getters concatenate the same constants the methods below inline, so the
        /// scheme, host and path must stay consistent in both places.
        /// </summary>
        public static string GetServiceHost()
        {
            return $"{ConnectMethod}{ServiceHost}";
        }

        public static string GetControlPath()
        {
            return $"{ConnectMethod}{ServiceHost}{ControlPath}";
        }

        public static string GetConfirmPath()
        {
            return $"{ConnectMethod}{ServiceHost}{ConfirmPath}";
        }

        /// <summary>
        /// Returns true only when the server's ver_lite equals Ver with every "Ver." removed, so
        /// "Ver.1.2" is compared as "1.2". As a side effect it stores the server's update file
        /// path.
        /// </summary>
        public static bool CheckUpdate(string Ver)
        {
            var param = new Dictionary<string, string>();
            param.Add("dbControl", "getStartNewCheck");
            param.Add("_PCODE", className);
            param.Add("siteUrl", ServiceHost);
            param.Add("CONNECTCODE", "PC");
            param.Add("CLASS", className);

            // The request is made before the try block, so an exception from WebController.POST
            // reaches the caller instead of becoming false.
            string ret = WebController.POST(param, $"{ConnectMethod}{ServiceHost}{ControlPath}");
            try
            {
                if (string.IsNullOrEmpty(ret) == false)
                {
                    JObject JOBJ_RET = JObject.Parse(ret);
                    // A reply missing ver_lite or updateFile throws on ToString and lands in the
                    // catch, so the result is false and UpdatePath keeps its old value.
                    string ver = JOBJ_RET["ver_lite"].ToString();
                    UpdatePath = JOBJ_RET["updateFile"].ToString();

                    // A plain string comparison, not an ordering: a newer local build also returns
                    // false.
                    if (ver == Ver.Replace("Ver.", string.Empty)) return true;
                    else return false;
                }
            }
            catch
            {
                return false;
            }

            // Reached only when the reply is null or empty.
            return false;
        }

        /// <summary>
        /// Polls the payment status every 30 minutes and never returns on its own, so it blocks the
        /// calling thread and has to run on a thread of its own. The try wraps the whole loop, so
        /// the first exception of any kind ends the polling for good. That includes a null MyInfo
        /// before login, an unparsable reply, or a missing result field.
        /// </summary>
        public static void PayCheck()
        {
            try
            {
                while (true)
                {
                    var uri = $"{ConnectMethod}{ServiceHost}{ControlPath}";
                    var param = new Dictionary<string, string>()
                    {
                        ["dbControl"] = "memberPayCk",
                        ["_APP_MEM_IDX"] = Module_Main.MyInfo.memCode,
                        ["CLASS"] = className,
                        ["CONNECTCODE"] = "PC",
                        ["siteUrl"] = ServiceHost,
                        ["m_lite_is"] = "Y"
                    };

                    string ret = WebController.POST(param, uri);
                    JObject JOBJ_RET = JObject.Parse(ret);

                    // The cast to string yields null when result is absent, and Equals on it
                    // throws, which ends the loop.
                    if (((string)JOBJ_RET["result"]).Equals("Y"))
                    {

                    }
                    else if (((string)JOBJ_RET["result"]).Equals("MONTHUSEPAY"))
                    {
                        PayCode = (string)JOBJ_RET["PAYCODE"];
                    }
                    else if (((string)JOBJ_RET["result"]).Equals("PAY") && Module_Main.endDateTime.ToString() != "0000-00-00 00:00:00")
                    {
                        Module_Main.IsPay = true;
                    }

                    // 1,800,000 ms equals 30 minutes between checks.
                    Thread.Sleep(1800000);
                }
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the parsed reply for getTerm as-is, or null when the body is empty, the parse
        /// fails, or the thread is aborted. The caller reads whatever fields it needs from the
        /// JObject.
        /// </summary>
        public static JObject GETTerm()
        {
            RepData retData = new RepData() { Data = false };
            try
            {
                var param = new Dictionary<string, string>() {
                    {"dbControl", "getTerm"},
                    {"CLASS", className },
                };

                string ret = WebController.POST(param, $"{ConnectMethod}{ServiceHost}{ControlPath}");
                if (string.IsNullOrEmpty(ret))
                {
                    retData.IsExcept = true;
                    return null;
                }

                JObject JOBJ_RET = JObject.Parse(ret);
                return JOBJ_RET;
            }
            catch (ThreadAbortException)
            {
                retData.Abort = true;
                return null;
            }
            catch (Exception)
            {
                retData.IsExcept = true;
                return null;
            }
        }

        /// <summary>
        /// Logs in and decides the paid state from the reply. For "Y" it sets IsFirst,
        /// startDateTime, endDateTime and IsPay, then calls GetPayInfo("Month") to load pay_key and
        /// the prices, and returns true. "MACPAY" returns false after offering payment. Any other
        /// result shows the server's message and returns false.
        /// </summary>
        public static bool UserLogin(string UserID, string UserPW)
        {
            RepData retData = new RepData() { Data = false };
            try
            {
                // Credentials are URL-encoded before they are handed to WebController. The
                // hardware number ties the login to this machine.
                var param = new Dictionary<string, string>() {
                    {"m_id", HttpUtility.UrlEncode(UserID)},
                    {"m_pass", HttpUtility.UrlEncode(UserPW) },
                    {"dbControl", "setMemberPCUserLoginCk2" },
                    {"HARDWARE_NO", Module_Main.hdd() },
                    {"m_lite_is", "N" },
                    {"CONNECTCODE", "PC" },
                    {"CLASS", className },
                };

                string ret = WebController.POST(param, $"{ConnectMethod}{ServiceHost}{ControlPath}");
                if (string.IsNullOrEmpty(ret))
                {
                    retData.IsExcept = true;
                    return false;
                }
                JObject JOBJ_RET = JObject.Parse(ret);


                if (JOBJ_RET["result"].ToString().Equals("Y"))
                {
                    // When start_datetime is missing from the reply, neither branch runs: the
                    // shared dates and flags keep their earlier values, and the method still
                    // returns true.
                    if (JOBJ_RET["start_datetime"] != null)
                    {
                        // A blank value or the all-zero datetime counts as "never started", which
                        // sends control to the IsFirst branch.
                        if (!string.IsNullOrEmpty(JOBJ_RET["start_datetime"].ToString().Trim()) && JOBJ_RET["start_datetime"].ToString() != "0000-00-00 00:00:00")
                        {
                            Module_Main.IsFirst = false;

                            Module_Main.startDateTime = JOBJ_RET["start_datetime"].ToString().Trim();
                            Module_Main.endDateTime = JOBJ_RET["expire_datetime"].ToString().Trim();

                            // Compares the current time with the parsed expiry. If now is later,
                            // the licence is treated as expired; the same instant or earlier keeps
                            // IsPay true. An expiry that DateTime.Parse cannot read throws and
                            // falls into the general catch, which returns false.
                            if (DateTime.Compare(DateTime.Now, DateTime.Parse(Module_Main.endDateTime)) > 0) //만료됨
                            {
                                Module_Main.IsPay = false;
                            }
                            else
                            {
                                Module_Main.IsPay = true;
                            }

                            GetPayInfo("Month", UserID, UserPW);
                        }
                        else
                        {
                            // First-time users get empty dates, and IsPay is left untouched here.
                            Module_Main.IsFirst = true;
                            Module_Main.startDateTime = "";
                            Module_Main.endDateTime =  "";

                            GetPayInfo("Month", UserID, UserPW);
                        }
                    }

                    retData.Data = true;
                    return true;
                }
                else if (JOBJ_RET["result"].ToString().Equals("MACPAY"))
                {
                    // The whole MACPAY flow runs inside Dispatcher.Invoke. LoginCHK, GetPayInfo
                    // and the modal dialog therefore run on the UI thread while this thread waits,
                    // and the method returns false only after the dialog closes.
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", "1PC = 1라이센스 입니다.라이센스결제를 진행하여 주세요.무통장입금을 원하실경우 [취소]버튼을 누른후 우측상단[상담하기]를 이용해주세요.\n카드결제를 원하실 경우 [확인]버튼을 눌러주세요.");

                        // Module_Main.messagebox is read right after ShowMessageBox returns, and
                        // the payment steps run only when it is true.
                        if (Module_Main.messagebox)
                        {
                            // Order matters: LoginCHK fills MyInfo and endDateTime, then
                            // GetPayInfo("MacPay") sets product_Price, which the dialog below
                            // needs.
                            LoginCHK(UserID, UserPW);
                            GetPayInfo("MacPay", UserID, UserPW);

                            // Commas are removed before int.Parse, so "1,200" becomes 1200. An
                            // empty or non-numeric price throws out of the dispatcher call, and
                            // the outer catch returns false.
                            Win_ZeroPayView dlg = new Win_ZeroPayView(int.Parse(Module_Main.product_Price.Replace(",", "")));
                            dlg.Owner = Module_Main._MainWindow;
                            dlg.ShowDialog();
                        }
                    });
                    return false;
                }
                else
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", JOBJ_RET["message"].ToString());
                    });
                    retData.IsExcept = true;
                    return false;
                }
            }
            catch (ThreadAbortException)
            {
                retData.Abort = true;
                return false;
            }
            catch (Exception)
            {
                retData.IsExcept = true;
                return false;
            }
        }

        /// <summary>
        /// Performs the second login variant and builds a MyInfo from the reply. It stores that in
        /// Module_Main.MyInfo, the object every memCode-based call reads, and returns it as
        /// RepData.Data. Every failure returns null rather than a flagged RepData, so callers must
        /// check for null.
        /// </summary>
        public static RepData LoginCHK(string userId, string userPwd)
        {
            RepData retData = new RepData() { Data = new MyInfo() };
            try
            {
                var param = new Dictionary<string, string>() {
                    {"m_id", HttpUtility.UrlEncode(userId)},
                    {"m_pass", HttpUtility.UrlEncode(userPwd) },
                    {"dbControl", "setMemberUserLoginCk2" },
                    {"HARDWARE_NO", Module_Main.hdd() },
                    {"m_lite_is", "N" },
                    {"CLASS", className },
                    {"CONNECTCODE", "PC" },
                };

                string ret = WebController.POST(param, $"{ConnectMethod}{ServiceHost}{ControlPath}");
                if (string.IsNullOrEmpty(ret))
                {
                    retData.IsExcept = true;
                    return null;
                }
                JObject JOBJ_RET = JObject.Parse(ret);


                if (JOBJ_RET["result"].ToString().Equals("Y"))
                {
                    // Every listed field must be present in the reply. A missing one throws on
                    // ToString, and the catch returns null without assigning MyInfo.
                    MyInfo newDetail = new MyInfo()
                    {
                        userId = userId,
                        userPwd = userPwd,
                        user_Name = JOBJ_RET["m_name"].ToString(),
                        start_datetime = JOBJ_RET["start_datetime"].ToString(),
                        expire_datetime = JOBJ_RET["expire_datetime"].ToString(),
                        memCode = JOBJ_RET["MEMCODE"].ToString(),
                        uniqCode = JOBJ_RET["UNIQCODE"].ToString(),
                        period = JOBJ_RET["period"].ToString()
                    };
                    Module_Main.MyInfo = newDetail;

                    // endDateTime is replaced here as well, which overrides any value UserLogin
                    // set.
                    Module_Main.endDateTime = Module_Main.MyInfo.expire_datetime;
                    if (Module_Main.endDateTime == null)
                    {
                        Module_Main._MainWindow.Dispatcher.Invoke(() =>
                        {
                            Module_Main.IsPay = false;
                        });
                    }
                    // Any expiry other than the all-zero string sets IsPay true on the UI thread.
                    // This includes past dates, since no time comparison is made here.
                    if (Module_Main.endDateTime.ToString() != "0000-00-00 00:00:00")
                    {
                        Module_Main._MainWindow.Dispatcher.Invoke(() =>
                        {
                            Module_Main.IsPay = true;
                        });
                    }
                    retData.Data = newDetail;
                    return retData;
                }
                else
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", JOBJ_RET["message"].ToString());
                    });
                    retData.IsExcept = true;
                    return null;
                }
            }
            catch (ThreadAbortException)
            {
                retData.Abort = true;
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                retData.IsExcept = true;
                return null;
            }
        }

        /// <summary>
        /// Fetches expire_datetime_month for the logged-in member and returns it as text. It
        /// returns null on any failure, including a call made before login, when MyInfo is null.
        /// </summary>
        public static string ExpireCheck()
        {
            try
            {
                var uri = $"{ConnectMethod}{ServiceHost}{ControlPath}";
                var param = new Dictionary<string, string>()
                {
                    ["dbControl"] = "getExpireDatetimeMonth",
                    ["_APP_MEM_IDX"] = Module_Main.MyInfo.memCode,
                    ["CLASS"] = className,
                    ["CONNECTCODE"] = "PC",
                    ["siteUrl"] = ServiceHost,
                    ["m_lite_is"] = "Y"
                };

                string ret = WebController.POST(param, uri);
                JObject JOBJ_RET = JObject.Parse(ret);

                return JOBJ_RET["expire_datetime_month"].ToString();
                
            }
            catch (ThreadAbortException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Loads the board list for BCODE 2 into an ObservableCollection of BoardItemData. A result
        /// other than "Y" returns the empty collection with no error flag set.
        /// </summary>
        public static RepData GetBoardItemDataList()
        {
            RepData retData = new RepData() { Data = new ObservableCollection<BoardItemData>() };
            try
            {
                var param = new Dictionary<string, string>()
                {
                    {"dbControl", "getBoardList" },
                    {"BCODE", "2" }
                };

                string ret = WebController.POST(param, $"{ConnectMethod}{ServiceHost}{ControlPath}");

                JObject JOBJ_RET = JObject.Parse(ret);
                if (JOBJ_RET["result"].ToString().Equals("Y"))
                {
                    // The first item that fails to convert stops the loop. The returned collection
                    // then holds only the items before it, with Msg and IsExcept set.
                    foreach (JToken item in JOBJ_RET["data"])
                    {
                        try
                        {
                            // Newlines in the title become spaces so it fits on one line. The
                            // contents go through ContentToHtml, and the registration date is
                            // re-rendered as yyyy-MM-dd; an unparsable date counts as a failed
                            // item.
                            BoardItemData newItem = new BoardItemData()
                            {
                                b_idx = item["b_idx"].ToString(),
                                b_title = item["b_title"].ToString().Replace("\n", " "),
                                b_contents = Module_Main.ContentToHtml(item["b_contents"].ToString()),
                                b_regdate = DateTime.Parse(item["b_regdate"].ToString()).ToString("yyyy-MM-dd"),
                                b_hits = item["b_hits"].ToString()
                            };

                            (retData.Data as ObservableCollection<BoardItemData>).Add(newItem);
                        }
                        catch (ThreadAbortException)
                        {
                            retData.Abort = true;
                            return retData;
                        }
                        catch (Exception ex)
                        {
                            retData.Msg = ex.ToString();
                            retData.IsExcept = true;
                            return retData;
                        }
                    }
                }

                return retData;
            }
            catch (ThreadAbortException)
            {
                retData.Abort = true;
                return retData;
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
                retData.IsExcept = true;
                return retData;
            }
        }

        /// <summary>
        /// Loads payment settings into Module_Main and returns whether that worked. Type chooses
        /// the operation: First, Month and MacPay use three settings operations on the control
        /// path, and Bank uses a key operation on a different path. Any other Type sends an empty
        /// dbControl.
        /// </summary>
        public static bool GetPayInfo(string Type, string Id, string PW)
        {
            try
            {
                string Settingparam = string.Empty;
                string uri = string.Empty;

                string ret;
                uri = $"{ConnectMethod}{ServiceHost}{ControlPath}";

                if (Type == "First")
                    Settingparam = "getSettingInfo";
                if (Type == "Month")
                    Settingparam = "getSettingInfo2";
                if (Type == "MacPay")
                    Settingparam = "getSettingInfo3";
                // Bank is the only type that also switches the URL.
                if(Type == "Bank")
                {
                    Settingparam = "getPaymentKeytMonth";
                    uri = $"{ConnectMethod}{ServiceHost}/lib/get.data.siso";
                }
                var param = new Dictionary<string, string>()
                {
                    { "dbControl", Settingparam },
                    { "m_lite_is","N" },
                    { "CLASS", className },
                    { "CONNECTCODE", "PC" },
                    { "siteUrl",ServiceHost },
                    { "HARDWARE_NO", Module_Main.hdd() },
                    { "m_id", HttpUtility.UrlEncode(Id) },
                    { "m_pass", HttpUtility.UrlEncode(PW) }
                };

                ret = WebController.POST(param, uri);

                // For Bank the trimmed raw body is the key, with no JSON parsing. An empty Bank
                // reply falls through to JObject.Parse, which fails and shows the error message.
                if (string.IsNullOrEmpty(ret) == false && Type == "Bank")
                {
                    Module_Main.pay_key = ret.Trim();
                    return true;
                }

                JObject JOBJ_RET = JObject.Parse(ret);
                // Success fills pay_key and product_Price. displayProductPrice changes only when
                // p_month_price is present, so otherwise it keeps its previous value.
                if (((string)JOBJ_RET["result"]).Equals("Y"))
                {
                    Module_Main.pay_key = JOBJ_RET["data"]["key"].ToString();
                    Module_Main.product_Price = JOBJ_RET["data"]["s_price"].ToString();

                    if(JOBJ_RET["data"]["p_month_price"] != null)
                    {
                        Module_Main.displayProductPrice = JOBJ_RET["data"]["p_month_price"].ToString();
                    }
                    return true;
                }
                return false;
            }
            catch
            {
                Module_Main.ShowMessageBox("", "정보 불러오기에 실패하였습니다. 프로그램 종료 후 재실행부탁드립니다.");
                return false;
            }


        }

        /// <summary>
        /// Asks the server for the account ID matching a name and email. On "Y" it shows the ID in
        /// a message and returns true; otherwise it shows the server's message and returns false.
        /// </summary>
        public static bool FindID(string userName, string userEmail)
        {
            RepData retData = new RepData() { Data = false };
            try
            {
                var param = new Dictionary<string, string>() {
                    {"dbControl", "getMemberIDFind"},
                    {"userhp1", HttpUtility.UrlEncode(userEmail)},
                    {"username", HttpUtility.UrlEncode(userName) },
                    {"CLASS", className }
                };

                string ret = WebController.POST(param, $"{ConnectMethod}{ServiceHost}{ControlPath}");
                if (string.IsNullOrEmpty(ret))
                {
                    retData.IsExcept = true;
                    return false;
                }
                JObject JOBJ_RET = JObject.Parse(ret);


                if (JOBJ_RET["result"].ToString().Equals("Y"))
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", "고객님의 아이디는  " + JOBJ_RET["userid"].ToString() + " 입니다.");
                    });
                    retData.Data = true;

                    return true;
                }
                else
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", JOBJ_RET["message"].ToString());
                    });
                    retData.IsExcept = true;
                    return false;
                }
            }
            catch (ThreadAbortException)
            {
                retData.Abort = true;
                return false;
            }
            catch (Exception)
            {
                retData.IsExcept = true;
                return false;
            }
        }

        /// <summary>
        /// Requests a password reset with name, ID and phone number. The server's message is shown
        /// whether it succeeds or fails; only the return value tells them apart.
        /// </summary>
        public static bool FindPW(string userName, string userId, string userHP)
        {
            RepData retData = new RepData() { Data = false };
            try
            {
                var param = new Dictionary<string, string>() {
                    {"dbControl", "getFindMemberPW"},
                    {"userhp1", HttpUtility.UrlEncode(userHP)},
                    {"username", HttpUtility.UrlEncode(userName) },
                    {"userid", HttpUtility.UrlEncode(userId) },
                    {"CLASS", className }
                };

                string ret = WebController.POST(param, $"{ConnectMethod}{ServiceHost}{ControlPath}");
                if (string.IsNullOrEmpty(ret))
                {
                    retData.IsExcept = true;
                    return false;
                }
                JObject JOBJ_RET = JObject.Parse(ret);


                if (JOBJ_RET["result"].ToString().Equals("Y"))
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", JOBJ_RET["message"].ToString());
                    });
                    retData.Data = true;
                    return true;
                }
                else
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", JOBJ_RET["message"].ToString());
                    });
                    retData.IsExcept = true;
                    return false;
                }
            }
            catch (ThreadAbortException)
            {
                retData.Abort = true;
                return false;
            }
            catch (Exception)
            {
                retData.IsExcept = true;
                return false;
            }
        }

        /// <summary>
        /// Checks whether an ID is taken, using the confirm endpoint with a trailing slash instead
        /// of the ControlPath. Data is true only when the result is "Y". IsExcept is set for every
        /// other outcome, so callers read both fields.
        /// </summary>
        public static RepData CheckedID(string userId)
        {
            RepData retData = new RepData() { Data = false };
            try
            {
                var param = new Dictionary<string, string>() {
                    {"dbControl", "userIDConfirm"},
                    {"USERID", HttpUtility.UrlEncode(userId)},
                    {"CLASS", className }
                };

                string ret = WebController.POST(param, $"{ConnectMethod}{ServiceHost}/lib/db.confirm.siso/");
                if (string.IsNullOrEmpty(ret))
                {
                    retData.IsExcept = true;
                    return retData;
                }
                JObject JOBJ_RET = JObject.Parse(ret);


                if (JOBJ_RET["result"].ToString().Equals("Y"))
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", JOBJ_RET["message"].ToString());
                    });
                    retData.Data = true;
                    return retData;
                }
                else
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", JOBJ_RET["message"].ToString());
                    });
                    retData.IsExcept = true;
                    return retData;
                }
            }
            catch (ThreadAbortException)
            {
                retData.Abort = true;
                return retData;
            }
            catch (Exception)
            {
                retData.IsExcept = true;
                return retData;
            }
        }

        /// <summary>
        /// Sends a phone verification request. On "Y" it returns the NUM value from the reply; in
        /// every other case it returns null.
        /// </summary>
        public static string CertPhone(string Num)
        {
            RepData retData = new RepData() { Data = false };
            try
            {
                var param = new Dictionary<string, string>() {
                    {"dbControl", "setCustomerMemberOTPPC"},
                    {"FROMTEL", HttpUtility.UrlEncode(Num)},
                    {"CLASS", className }
                };

                string ret = WebController.POST(param, $"{ConnectMethod}{ServiceHost}{ControlPath}");
                if (string.IsNullOrEmpty(ret))
                {
                    retData.IsExcept = true;
                    return null;
                }
                JObject JOBJ_RET = JObject.Parse(ret);


                if (JOBJ_RET["result"].ToString().Equals("Y"))
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", JOBJ_RET["message"].ToString());
                    });
                    retData.Data = true;
                    // A reply with result "Y" but no NUM field throws here, and the catch returns
                    // null even though the message was already shown.
                    return JOBJ_RET["NUM"].ToString();
                }
                else
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", JOBJ_RET["message"].ToString());
                    });
                    retData.IsExcept = true;
                    return null;
                }
            }
            catch (ThreadAbortException)
            {
                retData.Abort = true;
                return null;
            }
            catch (Exception)
            {
                retData.IsExcept = true;
                return null;
            }
        }

        /// <summary>
        /// Registers a new member. The password and its confirmation are both sent, so the server
        /// does the matching. The partner fields are fixed values, and the machine's hardware
        /// number is sent as m_hardware_no.
        /// </summary>
        public static bool ConfirmJoin(string ID, string PW, string CHKPWD, string Name, string PhoneNum)
        {
            RepData retData = new RepData() { Data = false };
            try
            {
                var param = new Dictionary<string, string>() {
                    {"dbControl", "setMemberUserRegi"},
                    {"m_id", HttpUtility.UrlEncode(ID)},
                    {"m_pass", HttpUtility.UrlEncode(PW) },
                    {"m_pass_confirm", HttpUtility.UrlEncode(CHKPWD) },
                    {"m_name", HttpUtility.UrlEncode(Name)},
                    {"m_hp", HttpUtility.UrlEncode(PhoneNum) },
                    {"partnerIDX", "2" },
                    {"partnerID", "samplepartner" },
                    {"m_lite_is", "Y" },
                    {"m_hardware_no", Module_Main.hdd() },
                    {"CONNECTCODE", "PC" },
                    {"CLASS", className }
                };

                string ret = WebController.POST(param, $"{ConnectMethod}{ServiceHost}{ControlPath}");
                if (string.IsNullOrEmpty(ret))
                {
                    retData.IsExcept = true;
                    return false;
                }
                JObject JOBJ_RET = JObject.Parse(ret);


                if (JOBJ_RET["result"].ToString().Equals("Y"))
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", JOBJ_RET["message"].ToString());
                    });
                    retData.Data = true;
                    return true;
                }
                else
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        Module_Main.ShowMessageBox("", JOBJ_RET["message"].ToString());
                    });
                    retData.IsExcept = true;
                    return false;
                }
            }
            catch (ThreadAbortException)
            {
                retData.Abort = true;
                return false;
            }
            catch (Exception)
            {
                retData.IsExcept = true;
                return false;
            }
        }

        /// <summary>
        /// Reads the product settings list. Data is set only when some entry's s_class equals
        /// className, and then only the first such entry's index, price and monthly price are
        /// copied. Otherwise Data stays null, and Msg carries either the server message or a
        /// generic contact-the-admin text after an exception.
        /// </summary>
        public static RepData GetSettingInfo()
        {
            RepData data = new RepData();

            try
            {
                var ret =
                    WebController.POST(
                        new Dictionary<string, string>()
                        {
                            { "dbControl", "getSettingInfo" },
                            { "CONNECTCODE", "PC" },
                            { "_LITEIS", "Y" },
                            { "siteUrl", ServiceHost },
                            { "CLASS", className },
                        },
                        GetControlPath());

                JObject parser = JObject.Parse(ret);

                // Every entry must have s_class: a missing one throws inside Any, and the catch
                // handles it.
                if (parser["data"] != null &&
                    parser["data"].Count() > 0 &&
                    ((parser["data"] as JArray).Any(x => x["s_class"].ToString() == className)))
                {
                    var itemDetail = ((parser["data"] as JArray).Where(x => x["s_class"].ToString() == className)).First();

                    data.Data = new Dictionary<string, string>() {
                        {  "s_idx" , itemDetail[ "s_idx" ].ToString() },
                        {  "s_price" , itemDetail[ "s_price" ].ToString() },
                        {  "s_price_month" , itemDetail[ "s_price_month" ].ToString() }
                    };
                }
                if (parser["message"] != null)
                {
                    data.Msg = parser["message"].ToString();
                }
            }
            catch (Exception ex)
            {
                data.Msg = "관리자에게 문의해주세요.";
                Module_Main.SaveExceptionMessage(ex.ToString());
            }

            return data;
        }

        /// <summary>
        /// Returns the server message in Msg and data.idx as a string in Data. It needs MyInfo set
        /// by a prior login, since a null MyInfo throws while the request is built.
        /// </summary>
        public static RepData GetCprequstmemberInfo()
        {
            RepData data = new RepData();

            try
            {
                var ret =
                    WebController.POST(
                        new Dictionary<string, string>()
                        {
                            { "dbControl", "cprequstmemberInfo" },
                            { "CONNECTCODE", "PC" },
                            { "_LITEIS", "Y" },
                            { "siteUrl", ServiceHost },
                            { "_APP_MEM_IDX", Module_Main.MyInfo.memCode },
                            { "CLASS", className },
                        },
                        GetControlPath());

                JObject parser = JObject.Parse(ret);

                data.Msg = parser["message"].ToString();
                data.Data = parser["data"]["idx"].ToString();
            }
            catch (Exception ex)
            {
                data.Msg = "관리자에게 문의해주세요.";
                Module_Main.SaveExceptionMessage(ex.ToString());
            }
            
            return data;
        }

        /// <summary>
        /// Builds the purchase history as a list of PurchageData. It returns the empty list with a
        /// generic message when no hardware number is available or on any error. Rows converted
        /// before the error stay in the list.
        /// </summary>
        public static RepData GetPurchageList()
        {
            RepData data = new RepData() { Data = new List<PurchageData>() };

            try
            {
                string HardwareNO = Module_Main.GetHdd();
                if (string.IsNullOrEmpty(HardwareNO) == true)
                {
                    data.Msg = "관리자에게 문의해주세요.";
                    return data;
                }

                var ret =
                    WebController.POST(
                        new Dictionary<string, string>()
                        {
                            { "dbControl", "getPurchageList" },
                            { "CONNECTCODE", "PC" },
                            { "_LITEIS", "Y" },
                            { "HARDWARE_NO", HardwareNO },
                            { "MEMCODE", Module_Main.MyInfo.memCode },
                            { "siteUrl", ServiceHost },
                            { "CLASS", className },
                        },
                        GetControlPath());

                JObject parser = JObject.Parse(ret);
                if (parser["message"] != null)
                {
                    data.Msg = parser["message"].ToString();
                }
                // When data is present but not an array, the as-cast gives null and foreach
                // throws, which lands in the catch.
                if (parser["data"] != null && parser["data"].ToString() != "")
                {
                    var dataList = parser["data"] as JArray;
                    foreach (var item in dataList)
                    {
                        (data.Data as List<PurchageData>).Add(new PurchageData()
                        {
                            Method = item["pay_payment_class"] != null ? item["pay_payment_class"].ToString().Equals("BANK") ? "무통장입금" : "카드결제" : "",
                            Price = item["total_price"] != null ? item["total_price"].ToString() + "원" : "",
                            ProductName = item["s_name"] != null ? item["s_name"].ToString() : "",
                            RegDate = item["reg_date"] != null ? item["reg_date"].ToString() : "",
                            StartRegDate = item["start_datetime"] != null ? item["start_datetime"].ToString() : "",
                            ExpireRegDate = item["expire_datetime"] != null ? item["expire_datetime"].ToString() : "",
                            Option = "프로그램구매",
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                data.Msg = "관리자에게 문의해주세요.";
                Module_Main.SaveExceptionMessage(ex.ToString());
            }

            return data;
        }

        /// <summary>
        /// Same shape as GetPurchageList, but it reads the p_-prefixed fields of the payment-type
        /// list. The Option text is derived from p_payment_class.
        /// </summary>
        public static RepData GetPaymentTypeList()
        {
            RepData data = new RepData() { Data = new List<PurchageData>() };

            try
            {
                string HardwareNO = Module_Main.GetHdd();
                if (string.IsNullOrEmpty(HardwareNO) == true)
                {
                    data.Msg = "관리자에게 문의해주세요.";
                    return data;
                }

                var ret =
                    WebController.POST(
                        new Dictionary<string, string>()
                        {
                            { "dbControl", "getPaymentTypeList" },
                            { "CONNECTCODE", "PC" },
                            { "_LITEIS", "Y" },
                            { "HARDWARE_NO", HardwareNO },
                            { "MEMCODE", Module_Main.MyInfo.memCode },
                            { "siteUrl", ServiceHost },
                            { "CLASS", className },
                        },
                        GetControlPath());

                JObject parser = JObject.Parse(ret);
                if (parser["message"] != null)
                {
                    data.Msg = parser["message"].ToString();
                }
                if (parser["data"] != null && parser["data"].ToString() != "")
                {
                    var dataList = parser["data"] as JArray;
                    foreach (var item in dataList)
                    {
                        (data.Data as List<PurchageData>).Add(new PurchageData()
                        {
                            Method = item["p_method"] != null ? item["p_method"].ToString().Equals("BANK") ? "무통장입금" : "카드결제" : "",
                            Price = item["p_price"] != null ? item["p_price"].ToString() + "원" : "",
                            ProductName = item["s_name"] != null ? item["s_name"].ToString() : "",
                            RegDate = item["p_regdate"] != null ? item["p_regdate"].ToString() : "",
                            StartRegDate = item["p_sdate"] != null ? item["p_sdate"].ToString() : "",
                            ExpireRegDate = item["p_edate"] != null ? item["p_edate"].ToString() : "",
                            Option = item["p_payment_class"] != null ? item["p_payment_class"].ToString().Equals("EXTEND") ? item["p_product"].ToString() + " 연장" : "하드웨어결제" : ""
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                data.Msg = "관리자에게 문의해주세요.";
                Module_Main.SaveExceptionMessage(ex.ToString());
            }

            return data;
        }

        /// <summary>
        /// Lists slot purchases. The product name is fixed, and each row's Option describes its
        /// slot counts.
        /// </summary>
        public static RepData GetSlotList()
        {
            RepData data = new RepData() { Data = new List<PurchageData>() };

            try
            {
                string HardwareNO = Module_Main.GetHdd();
                if (string.IsNullOrEmpty(HardwareNO) == true)
                {
                    data.Msg = "관리자에게 문의해주세요.";
                    return data;
                }

                var ret =
                    WebController.POST(
                        new Dictionary<string, string>()
                        {
                            { "dbControl", "getSlotList" },
                            { "CONNECTCODE", "PC" },
                            { "_LITEIS", "Y" },
                            { "HARDWARE_NO", HardwareNO },
                            { "MEMCODE", Module_Main.MyInfo.memCode },
                            { "siteUrl", ServiceHost },
                            { "CLASS", className },
                        },
                        GetControlPath());

                JObject parser = JObject.Parse(ret);
                if (parser["message"] != null)
                {
                    data.Msg = parser["message"].ToString();
                }
                if (parser["data"] != null && parser["data"].ToString() != "")
                {
                    var dataList = parser["data"] as JArray;
                    foreach (var item in dataList)
                    {
                        // The row is added first and held in _item so Option can be filled
                        // afterwards. If spl_slot or spl_real_slot is missing, the exception ends
                        // the whole loop, and rows already added are kept.
                        PurchageData _item = null;
                        (data.Data as List<PurchageData>).Add(_item = new PurchageData()
                        {
                            Method = item["spl_method"] != null ? item["spl_method"].ToString().Equals("BANK") ? "무통장입금" : "카드결제" : "",
                            Price = item["spl_price"] != null ? item["spl_price"].ToString() + "원" : "",
                            ProductName = "네이버_키워드&쇼핑_실시간_자동입찰",
                            StartRegDate = item["spl_sdate"] != null ? item["spl_sdate"].ToString() : "",
                            ExpireRegDate = item["spl_edate"] != null ? item["spl_edate"].ToString() : "",
                            RegDate = item["spl_regdate"] != null ? item["spl_regdate"].ToString() : ""
                        });
                        // With pc_name "A", spl_slot 3 and spl_real_slot 2, this gives "A ( 3슬롯 *
                        // 2개 )".
                        _item.Option = (item["pc_name"] != null ? item["pc_name"].ToString() : "")
                                    + " ( "
                                    + item["spl_slot"].ToString() + "슬롯 * " + item["spl_real_slot"].ToString() + "개 )";
                        // Rows without a registration date are removed again, so only rows with
                        // spl_regdate remain in the result.
                        if (string.IsNullOrEmpty(_item.RegDate) == true)
                            (data.Data as List<PurchageData>).Remove(_item);
                    }
                }
            }
            catch (Exception ex)
            {
                data.Msg = "관리자에게 문의해주세요.";
                Module_Main.SaveExceptionMessage(ex.ToString());
            }

            return data;
        }

        /// <summary>
        /// Like GetSlotList, but the product name comes from spl_class through slotType, and Option
        /// is built from spl_cnt.
        /// </summary>
        public static RepData GetSlot2List()
        {
            RepData data = new RepData() { Data = new List<PurchageData>() };
            // Maps the server's spl_class codes to display names. A code not listed here gives an
            // empty product name rather than an error.
            var slotType = new Dictionary<string, string>() {
                { "control", "키워드＆쇼핑 입찰가조율+쇼핑 제외키워드설정" },
                { "onoff", "키워드&쇼핑 효율분석 및 ON&OFF설정" },
                { "nautobidderaddon01", "고효율 키워드_확장 추출" },
            };

            try
            {
                string HardwareNO = Module_Main.GetHdd();
                if (string.IsNullOrEmpty(HardwareNO) == true)
                {
                    data.Msg = "관리자에게 문의해주세요.";
                    return data;
                }

                var ret =
                    WebController.POST(
                        new Dictionary<string, string>()
                        {
                            { "dbControl", "getSlot2List" },
                            { "CONNECTCODE", "PC" },
                            { "_LITEIS", "Y" },
                            { "HARDWARE_NO", HardwareNO },
                            { "MEMCODE", Module_Main.MyInfo.memCode },
                            { "siteUrl", ServiceHost },
                            { "CLASS", className },
                        },
                        GetControlPath());

                JObject parser = JObject.Parse(ret);
                if (parser["message"] != null)
                {
                    data.Msg = parser["message"].ToString();
                }
                if (parser["data"] != null && parser["data"].ToString() != "")
                {
                    var dataList = parser["data"] as JArray;
                    foreach (var item in dataList)
                    {
                        PurchageData _item = null;
                        (data.Data as List<PurchageData>).Add(_item = new PurchageData()
                        {
                            Method = item["spl_method"] != null ? item["spl_method"].ToString().Equals("BANK") ? "무통장입금" : "카드결제" : "",
                            Price = item["spl_price"] != null ? item["spl_price"].ToString() + "원" : "",
                            ProductName = item["spl_class"] != null ? (slotType.ContainsKey(item["spl_class"].ToString()) ? slotType[item["spl_class"].ToString()] : "") : "",
                            StartRegDate = item["spl_sdate"] != null ? item["spl_sdate"].ToString() : "",
                            ExpireRegDate = item["spl_edate"] != null ? item["spl_edate"].ToString() : "",
                            RegDate = item["spl_regdate"] != null ? item["spl_regdate"].ToString() : ""
                        });
                        _item.Option = "계정추가 " + item["spl_cnt"].ToString() + "개";
                        // As in GetSlotList, rows without a registration date are dropped after
                        // being added.
                        if (string.IsNullOrEmpty(_item.RegDate) == true)
                            (data.Data as List<PurchageData>).Remove(_item);
                    }
                }
            }
            catch (Exception ex)
            {
                data.Msg = "관리자에게 문의해주세요.";
                Module_Main.SaveExceptionMessage(ex.ToString());
            }

            return data;
        }

        /// <summary>
        /// Sends the setPurchageFreeRequest operation with browser-like headers through POST2 and
        /// UTF-8. The outcome is reported only by message boxes: "Y" shows the sent message, any
        /// other result shows the already-sent message, and an exception shows the failure message.
        /// </summary>
        public static void GetBank()
        {
            try
            {
                var uri = $"{ConnectMethod}{ServiceHost}{ControlPath}";

                var header = new Dictionary<string, string>();
                header.Add("User-Agent", "Mozilla/5.0 (Windows NT 10.0; WOW64; rv:53.0) Gecko/20100101 Firefox/53.0");
                header.Add("Accept", "text/html, application/xhtml+xml, image/jxr, */*");
                header.Add("Content-Type", "application/x-www-form-urlencoded");
                header.Add("Accept-Language", "ko-KR");
                header.Add("Accept-Encoding", "gzip, deflate");

                var param = new Dictionary<string, string>()
                {
                    {"dbControl", "setPurchageFreeRequest" },
                    {"CLASS", className },
                    {"MEMCODE",  Module_Main.MyInfo.memCode },
                    {"HARDWARE_NO",  Module_Main.hdd() },
                    {"CONNECTCODE",  "PC" },
                    {"siteUrl",  ServiceHost },
                };

                string ret = WebController.POST2(param, uri, null, null, Encoding.UTF8, header);
                JObject JOBJ_RET = JObject.Parse(ret);

                // A missing result field throws on Equals and is reported as a failed send, not as
                // a repeat request.
                if (((string)JOBJ_RET["result"]).Equals("Y"))
                {
                    Module_Main.ShowMessageBox("알림", "인증요청을 성공적으로 보냈습니다.\r\n'상담하기'를 눌러 인증요청 문의주시기 바랍니다.");
                }
                else
                {
                    Module_Main.ShowMessageBox("알림", "이미 인증요청을 보냈습니다.\r\n'상담하기'를 눌러 인증요청 문의주시기 바랍니다.");
                }
            }
            catch(Exception)
            {
                Module_Main.ShowMessageBox("알림", "메세지 전송에 실패하였습니다.\r\n프로그램 종료 후 다시 시도해주세요.");
            }
        }
    }
}
