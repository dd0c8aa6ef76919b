using HtmlAgilityPack;
using KeywordAnalysisManager.Model;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Concurrent;
using KeywordAnalysisManager.ViewModel;

namespace KeywordAnalysisManager.ViewModel
{
    public partial class OnlineKeywordSuffleViewModel : ObservableObject, IPageViewModel
    {
        #region 키워드 추가
        public void AddKeyword(ObservableCollection<KeywordData> keywordDatas, string Keyword)
        {
            try
            {
                if (Module_Main.IsPay == false)
                {
                    Module_Main.ShowMessageBox("", "승인 후 사용 가능합니다.");
                    return;
                }
                if (string.IsNullOrEmpty(Keyword.Trim()))
                {
                    Module_Main.ShowMessageBox(null, "키워드를 입력해주세요.");
                    return;
                }
                DispatcherService.Invoke((System.Action)(() =>
                {
                    keywordDatas.Add(new KeywordData()
                    {
                        Index = keywordDatas.Count + 1,
                        keyword = Keyword.Trim()
                    });
                }));
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
                Module_Main.ShowMessageBox(null, "잠시 후 다시 시도해주세요.");
            }
        }
        #endregion

        #region 대상 키워드 선택삭제
        /// <summary>
        /// 데이터 A에서 선택한 키워드를 삭제합니다.
        /// </summary>
        public void TargetKeywordSelDelA()
        {
            TargetKeywordSelDel(TargetKeywordsA);
            Module_Main.SaveKeywordData(TargetKeywordsA.ToList(), _FileNameA);
        }

        /// <summary>
        /// 데이터 B에서 선택한 키워드를 삭제합니다.
        /// </summary>
        public void TargetKeywordSelDelB()
        {
            TargetKeywordSelDel(TargetKeywordsB);
            Module_Main.SaveKeywordData(TargetKeywordsB.ToList(), _FileNameB);
        }

        /// <summary>
        /// 데이터 C에서 선택한 키워드를 삭제합니다.
        /// </summary>
        public void TargetKeywordSelDelC()
        {
            TargetKeywordSelDel(TargetKeywordsC);
            Module_Main.SaveKeywordData(TargetKeywordsC.ToList(), _FileNameC);
        }

        /// <summary>
        /// 데이터 D에서 선택한 키워드를 삭제합니다.
        /// </summary>
        public void TargetKeywordSelDelD()
        {
            TargetKeywordSelDel(TargetKeywordsD);
            Module_Main.SaveKeywordData(TargetKeywordsD.ToList(), _FileNameD);
        }

        /// <summary>
        /// 데이터 E에서 선택한 키워드를 삭제합니다.
        /// </summary>
        public void TargetKeywordSelDelE()
        {
            TargetKeywordSelDel(TargetKeywordsE);
        }

        public void TargetKeywordSelDel(ObservableCollection<KeywordData> keywordDatas)
        {
            try
            {
                if (Module_Main.IsPay == false)
                {
                    Module_Main.ShowMessageBox("", "승인 후 사용 가능합니다.");
                    return;
                }
                if (keywordDatas.Count(x => x.Checked == true) < 1)
                {
                    Module_Main.ShowMessageBox(null, "삭제 할 항목을 체크 해주세요.");
                    return;
                }
                Module_Main.ShowMessageBoxYesNo("", "선택한 키워드 항목을 삭제하시겠습니까?");
                if (Module_Main.messagebox == false)
                    return;
                DispatcherService.Invoke((System.Action)(() =>
                {
                    for (int i = keywordDatas.Count - 1; i > -1; i--)
                        if (keywordDatas[i].Checked == true)
                            keywordDatas.RemoveAt(i);
                    for (int i = 0; i < keywordDatas.Count; i++)
                        keywordDatas[i].Index = i + 1;
                }));
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
                Module_Main.ShowMessageBox(null, "잠시 후 다시 시도해주세요.");
            }
        }
        #endregion

        #region 대상 키워드 전체삭제
        /// <summary>
        /// 데이터 A의 키워드를 전체 삭제합니다.
        /// </summary>
        public void TargetKeywordAllDelA()
        {
            TargetKeywordAllDel(TargetKeywordsA);
            Module_Main.SaveKeywordData(TargetKeywordsA.ToList(), _FileNameA);
        }

        /// <summary>
        /// 데이터 B의 키워드를 전체 삭제합니다.
        /// </summary>
        public void TargetKeywordAllDelB()
        {
            TargetKeywordAllDel(TargetKeywordsB);
            Module_Main.SaveKeywordData(TargetKeywordsB.ToList(), _FileNameB);
        }

        /// <summary>
        /// 데이터 C의 키워드를 전체 삭제합니다.
        /// </summary>
        public void TargetKeywordAllDelC()
        {
            TargetKeywordAllDel(TargetKeywordsC);
            Module_Main.SaveKeywordData(TargetKeywordsC.ToList(), _FileNameC);
        }

        /// <summary>
        /// 데이터 D의 키워드를 전체 삭제합니다.
        /// </summary>
        public void TargetKeywordAllDelD()
        {
            TargetKeywordAllDel(TargetKeywordsD);
            Module_Main.SaveKeywordData(TargetKeywordsD.ToList(), _FileNameD);
        }

        /// <summary>
        /// 데이터 E의 키워드를 전체 삭제합니다.
        /// </summary>
        public void TargetKeywordAllDelE()
        {
            TargetKeywordAllDel(TargetKeywordsE);
        }

        public void TargetKeywordAllDel(ObservableCollection<KeywordData> keywordDatas)
        {
            try
            {
                if (Module_Main.IsPay == false)
                {
                    Module_Main.ShowMessageBox("", "승인 후 사용 가능합니다.");
                    return;
                }
                if (keywordDatas.Count < 1)
                {
                    Module_Main.ShowMessageBox(null, "삭제 할 항목이 없습니다.");
                    return;
                }
                Module_Main.ShowMessageBoxYesNo("", "키워드 항목을 전체 삭제하시겠습니까?");
                if (Module_Main.messagebox == false)
                    return;
                DispatcherService.Invoke((System.Action)(() =>
                {
                    keywordDatas.Clear();
                }));
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
                Module_Main.ShowMessageBox(null, "잠시 후 다시 시도해주세요.");
            }
        }
        #endregion

        #region 저장
        /// <summary>
        /// 바탕화면에 CSV 파일로 저장합니다.
        /// </summary>
        public void SaveExcel()
        {
            try
            {
                if (Module_Main.IsPay == false)
                {
                    Module_Main.ShowMessageBox("", "승인 후 사용 가능합니다.");
                    return;
                }
                if (CurrentWorker != null && CurrentWorker.IsAlive == true)
                {
                    Module_Main.ShowMessageBox("", "작업 중 입니다.");
                    return;
                }
                if (Module_Main.saveThread != null && Module_Main.saveThread.IsAlive == true)
                {
                    Module_Main.UsingDispatcherMsgBox("작업 데이터를 저장 중입니다. 잠시 후 시도해주세요.");
                    return;
                }
                if (ResultDatas.Count < 1)
                {
                    Module_Main.ShowMessageBox("", "저장 할 항목이 없습니다.");
                    return;
                }
                Module_Main.saveThread = new Thread(() =>
                {
                    try
                    {
                        var sfd = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + $"\\키워드조합기_{DateTime.Now.ToString("yyyy년MM월dd일HH시mm분ss초")}.csv";
                        foreach (var i in ResultDatas)
                        {
                            var value = string.Empty;
                            string[] saveItems = new string[] {
                                    i.Index.ToString(),
                                    i.RelationKeyword
                                };
                            foreach (var saveItem in saveItems)
                                if (!string.IsNullOrEmpty(saveItem.Trim()))
                                    value += saveItem.Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace(",", ".") + ",";

                            value += "\n";
                            if (!string.IsNullOrEmpty(value.Trim()))
                                File.AppendAllText(sfd, value, Encoding.Default);
                        }
                        Module_Main.ShowMessageBox("", "바탕화면 저장완료");
                    }
                    catch
                    {
                        Module_Main.ShowMessageBox("", "바탕화면 저장 실패하였습니다.");
                    }
                });
                Module_Main.saveThread.SetApartmentState(ApartmentState.STA);
                Module_Main.saveThread.IsBackground = true;
                Module_Main.saveThread.Start();
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
                Module_Main.ShowMessageBox(null, "잠시 후 다시 시도해주세요.");
            }
        }
        #endregion
    }
}
