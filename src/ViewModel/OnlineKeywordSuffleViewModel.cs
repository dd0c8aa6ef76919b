/*
 * Manages the keyword lists of an online keyword combiner, and exports its result rows to a CSV
 * file on the desktop. Lists A to D are loaded from files in the constructor and saved again after
 * each add or delete command; list E lives only in memory. Every edit first checks the shared
 * Module_Main.IsPay flag, and deletions ask a yes/no question whose answer is read back from
 * Module_Main.messagebox. Collection changes go through DispatcherService.Invoke, and the export
 * runs on a background thread stored in Module_Main.saveThread, so a second export is refused
 * while one is still running.
 */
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

namespace KeywordAnalysisManager.ViewModel
{
    public partial class OnlineKeywordSuffleViewModel : ObservableObject, IPageViewModel
    {
        #region 속성
        /// <summary>
        /// Names passed to Module_Main.LoadKeywordData and SaveKeywordData; lists A to D each
        /// round-trip through their own name, and list E has none.
        /// </summary>
        private readonly string _FileNameA = "TargetKeywordsA";
        private readonly string _FileNameB = "TargetKeywordsB";
        private readonly string _FileNameC = "TargetKeywordsC";
        private readonly string _FileNameD = "TargetKeywordsD";

        /// <summary>
        /// These collections are replaced only in the constructor; later edits mutate them in
        /// place, so view bindings to them stay valid.
        /// </summary>
        public ObservableCollection<KeywordData> TargetKeywordsA { get; set; }
        public ObservableCollection<KeywordData> TargetKeywordsB { get; set; }
        public ObservableCollection<KeywordData> TargetKeywordsC { get; set; }
        public ObservableCollection<KeywordData> TargetKeywordsD { get; set; }
        public ObservableCollection<KeywordData> TargetKeywordsE { get; set; }

        /// <summary>
        /// Rows exported by SaveExcel; each row contributes its Index and RelationKeyword to one
        /// CSV line.
        /// </summary>
        public ObservableCollection<ResultData> ResultDatas { get; set; }

        /// <summary>
        /// 입력 중인 키워드 (데이터 A ~ E)
        /// </summary>
        public string InputKeywordA { get; set; } = string.Empty;
        /// <summary>
        /// Like InputKeywordA, these are plain auto-properties that raise no PropertyChanged, so
        /// values typed in the view reach them through binding, but values set in code are not
        /// pushed back to the view.
        /// </summary>
        public string InputKeywordB { get; set; } = string.Empty;
        public string InputKeywordC { get; set; } = string.Empty;
        public string InputKeywordD { get; set; } = string.Empty;
        public string InputKeywordE { get; set; } = string.Empty;

        /// <summary>
        /// 조합 방식 (1=A, 2=B, 3=C, 4=D 순서)
        /// </summary>
        public bool Rule1 { get; set; }
        /// <summary>
        /// With Rule1 the flags enumerate every ordered selection of the four lists: 4 single, 12
        /// of two, 24 of three and 24 of four, for 64 flags in all.
        /// </summary>
        public bool Rule2 { get; set; }
        public bool Rule3 { get; set; }
        public bool Rule4 { get; set; }
        public bool Rule12 { get; set; }
        public bool Rule13 { get; set; }
        public bool Rule14 { get; set; }
        public bool Rule21 { get; set; }
        public bool Rule23 { get; set; }
        public bool Rule24 { get; set; }
        public bool Rule31 { get; set; }
        public bool Rule32 { get; set; }
        public bool Rule34 { get; set; }
        public bool Rule41 { get; set; }
        public bool Rule42 { get; set; }
        public bool Rule43 { get; set; }
        public bool Rule123 { get; set; }
        public bool Rule124 { get; set; }
        public bool Rule132 { get; set; }
        public bool Rule134 { get; set; }
        public bool Rule142 { get; set; }
        public bool Rule143 { get; set; }
        public bool Rule213 { get; set; }
        public bool Rule214 { get; set; }
        public bool Rule231 { get; set; }
        public bool Rule234 { get; set; }
        public bool Rule241 { get; set; }
        public bool Rule243 { get; set; }
        public bool Rule312 { get; set; }
        public bool Rule314 { get; set; }
        public bool Rule321 { get; set; }
        public bool Rule324 { get; set; }
        public bool Rule341 { get; set; }
        public bool Rule342 { get; set; }
        public bool Rule412 { get; set; }
        public bool Rule413 { get; set; }
        public bool Rule421 { get; set; }
        public bool Rule423 { get; set; }
        public bool Rule431 { get; set; }
        public bool Rule432 { get; set; }
        public bool Rule1234 { get; set; }
        public bool Rule1243 { get; set; }
        public bool Rule1324 { get; set; }
        public bool Rule1342 { get; set; }
        public bool Rule1423 { get; set; }
        public bool Rule1432 { get; set; }
        public bool Rule2134 { get; set; }
        public bool Rule2143 { get; set; }
        public bool Rule2314 { get; set; }
        public bool Rule2341 { get; set; }
        public bool Rule2413 { get; set; }
        public bool Rule2431 { get; set; }
        public bool Rule3124 { get; set; }
        public bool Rule3142 { get; set; }
        public bool Rule3214 { get; set; }
        public bool Rule3241 { get; set; }
        public bool Rule3412 { get; set; }
        public bool Rule3421 { get; set; }
        public bool Rule4123 { get; set; }
        public bool Rule4132 { get; set; }
        public bool Rule4213 { get; set; }
        public bool Rule4231 { get; set; }
        public bool Rule4312 { get; set; }
        public bool Rule4321 { get; set; }

        /// <summary>
        /// Progress, its maximum and the status text are the only properties here that notify the
        /// view when set.
        /// </summary>
        private int _ProgressBarValue;
        public int ProgressBarValue
        {
            get { return _ProgressBarValue; }
            set { _ProgressBarValue = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Starts at 1, not 0, until a value is assigned.
        /// </summary>
        private int _ProgressBarMaxValue = 1;
        public int ProgressBarMaxValue
        {
            get { return _ProgressBarMaxValue; }
            set { _ProgressBarMaxValue = value; OnPropertyChanged(); }
        }

        private string _StatusText = string.Empty;
        public string StatusText
        {
            get { return _StatusText; }
            set { _StatusText = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 키워드 조합 작업 쓰레드
        /// </summary>
        public Thread CurrentWorker { get; set; }

        /// <summary>
        /// 결과가 추가될 때마다 결과 목록을 맨 아래로 스크롤하도록 뷰에 알립니다.
        /// </summary>
        public event Action ScrollToBottomRequested;
        #endregion

        #region 커맨드
        /// <summary>
        /// Each command ignores its parameter and forwards to one method below; the A to E variants
        /// differ only in which list and file they touch.
        /// </summary>
        public RelayCommand AddKeywordACommand { get; }
        public RelayCommand AddKeywordBCommand { get; }
        public RelayCommand AddKeywordCCommand { get; }
        public RelayCommand AddKeywordDCommand { get; }
        public RelayCommand AddKeywordECommand { get; }
        public RelayCommand TargetKeywordSelDelACommand { get; }
        public RelayCommand TargetKeywordSelDelBCommand { get; }
        public RelayCommand TargetKeywordSelDelCCommand { get; }
        public RelayCommand TargetKeywordSelDelDCommand { get; }
        public RelayCommand TargetKeywordSelDelECommand { get; }
        public RelayCommand TargetKeywordAllDelACommand { get; }
        public RelayCommand TargetKeywordAllDelBCommand { get; }
        public RelayCommand TargetKeywordAllDelCCommand { get; }
        public RelayCommand TargetKeywordAllDelDCommand { get; }
        public RelayCommand TargetKeywordAllDelECommand { get; }
        public RelayCommand WorkStartCommand { get; }
        public RelayCommand WorkPauseCommand { get; }
        public RelayCommand WorkStopCommand { get; }
        public RelayCommand ResultDatasSelDelCommand { get; }
        public RelayCommand SaveExcelCommand { get; }
        #endregion

        #region 생성자
        public OnlineKeywordSuffleViewModel()
        {
            // Lists A to D are restored from their saved files on each construction, while list E
            // always starts empty.
            TargetKeywordsA = new ObservableCollection<KeywordData>(Module_Main.LoadKeywordData(_FileNameA));
            TargetKeywordsB = new ObservableCollection<KeywordData>(Module_Main.LoadKeywordData(_FileNameB));
            TargetKeywordsC = new ObservableCollection<KeywordData>(Module_Main.LoadKeywordData(_FileNameC));
            TargetKeywordsD = new ObservableCollection<KeywordData>(Module_Main.LoadKeywordData(_FileNameD));
            TargetKeywordsE = new ObservableCollection<KeywordData>();
            ResultDatas = new ObservableCollection<ResultData>();

            // The save runs after AddKeyword whether or not a keyword was actually added, for
            // example when the input was blank, so the file is simply rewritten with the unchanged
            // list.
            AddKeywordACommand = new RelayCommand(x => { AddKeyword(TargetKeywordsA, InputKeywordA); Module_Main.SaveKeywordData(TargetKeywordsA.ToList(), _FileNameA); });
            AddKeywordBCommand = new RelayCommand(x => { AddKeyword(TargetKeywordsB, InputKeywordB); Module_Main.SaveKeywordData(TargetKeywordsB.ToList(), _FileNameB); });
            AddKeywordCCommand = new RelayCommand(x => { AddKeyword(TargetKeywordsC, InputKeywordC); Module_Main.SaveKeywordData(TargetKeywordsC.ToList(), _FileNameC); });
            AddKeywordDCommand = new RelayCommand(x => { AddKeyword(TargetKeywordsD, InputKeywordD); Module_Main.SaveKeywordData(TargetKeywordsD.ToList(), _FileNameD); });
            // List E is never saved, so its keywords are lost when the view model is discarded.
            AddKeywordECommand = new RelayCommand(x => AddKeyword(TargetKeywordsE, InputKeywordE));
            TargetKeywordSelDelACommand = new RelayCommand(x => TargetKeywordSelDelA());
            TargetKeywordSelDelBCommand = new RelayCommand(x => TargetKeywordSelDelB());
            TargetKeywordSelDelCCommand = new RelayCommand(x => TargetKeywordSelDelC());
            TargetKeywordSelDelDCommand = new RelayCommand(x => TargetKeywordSelDelD());
            TargetKeywordSelDelECommand = new RelayCommand(x => TargetKeywordSelDelE());
            TargetKeywordAllDelACommand = new RelayCommand(x => TargetKeywordAllDelA());
            TargetKeywordAllDelBCommand = new RelayCommand(x => TargetKeywordAllDelB());
            TargetKeywordAllDelCCommand = new RelayCommand(x => TargetKeywordAllDelC());
            TargetKeywordAllDelDCommand = new RelayCommand(x => TargetKeywordAllDelD());
            TargetKeywordAllDelECommand = new RelayCommand(x => TargetKeywordAllDelE());
            WorkStartCommand = new RelayCommand(x => WorkStart());
            WorkPauseCommand = new RelayCommand(x => WorkPause());
            WorkStopCommand = new RelayCommand(x => WorkStop());
            ResultDatasSelDelCommand = new RelayCommand(x => ResultDatasSelDel());
            SaveExcelCommand = new RelayCommand(x => SaveExcel());
        }
        #endregion

        #region 키워드 추가
        /// <summary>
        /// Appends one trimmed keyword to the given list, numbering it after the current last
        /// entry; duplicate keywords are not checked and are added as separate entries.
        /// </summary>
        public void AddKeyword(ObservableCollection<KeywordData> keywordDatas, string Keyword)
        {
            try
            {
                // Every edit is refused with an "available after approval" message while
                // Module_Main.IsPay is false.
                if (Module_Main.IsPay == false)
                {
                    Module_Main.ShowMessageBox("", "승인 후 사용 가능합니다.");
                    return;
                }
                // Whitespace-only input counts as empty; a null Keyword would throw here and end
                // in the general catch below.
                if (string.IsNullOrEmpty(Keyword.Trim()))
                {
                    Module_Main.ShowMessageBox(null, "키워드를 입력해주세요.");
                    return;
                }
                // The bound ObservableCollection is modified through the dispatcher so that its
                // change notifications are raised on the UI thread.
                DispatcherService.Invoke(() =>
                {
                    // Index is 1-based and taken from the count before adding: a list of 3 items
                    // gives the new entry Index 4, and input " apple " is stored as "apple".
                    keywordDatas.Add(new KeywordData()
                    {
                        Index = keywordDatas.Count + 1,
                        keyword = Keyword.Trim()
                    });
                });
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception ex)
            {
                // Other failures are logged through SaveExceptionMessage and shown as a generic
                // "try again later" message; a ThreadAbortException is swallowed without logging.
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
            // As with adding, the list is saved even when the deletion was refused or cancelled.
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
            // No save follows, because list E has no file.
            TargetKeywordSelDel(TargetKeywordsE);
        }

        /// <summary>
        /// Removes every checked entry after a confirmation, then renumbers the survivors so their
        /// Index values run 1..n again.
        /// </summary>
        public void TargetKeywordSelDel(ObservableCollection<KeywordData> keywordDatas)
        {
            try
            {
                if (Module_Main.IsPay == false)
                {
                    Module_Main.ShowMessageBox("", "승인 후 사용 가능합니다.");
                    return;
                }
                // At least one entry must be checked; otherwise the user is told to check items
                // and nothing changes.
                if (keywordDatas.Count(x => x.Checked == true) < 1)
                {
                    Module_Main.ShowMessageBox(null, "삭제 할 항목을 체크 해주세요.");
                    return;
                }
                // The yes/no dialog leaves its answer in the shared Module_Main.messagebox field,
                // so that field must be read right after the dialog returns; false means the user
                // declined.
                Module_Main.ShowMessageBoxYesNo("", "선택한 키워드 항목을 삭제하시겠습니까?");
                if (Module_Main.messagebox == false)
                    return;
                DispatcherService.Invoke(() =>
                {
                    // Walking backwards keeps RemoveAt from shifting entries that have not been
                    // visited yet, so every checked entry is removed, even when two are adjacent.
                    for (int i = keywordDatas.Count - 1; i > -1; i--)
                        if (keywordDatas[i].Checked == true)
                            keywordDatas.RemoveAt(i);
                    // With entries 1 to 5 and 2 and 4 checked, the survivors 1, 3, 5 are
                    // renumbered to 1, 2, 3.
                    for (int i = 0; i < keywordDatas.Count; i++)
                        keywordDatas[i].Index = i + 1;
                });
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
                // An empty list gets a "nothing to delete" message instead of the confirmation
                // dialog.
                if (keywordDatas.Count < 1)
                {
                    Module_Main.ShowMessageBox(null, "삭제 할 항목이 없습니다.");
                    return;
                }
                Module_Main.ShowMessageBoxYesNo("", "키워드 항목을 전체 삭제하시겠습니까?");
                if (Module_Main.messagebox == false)
                    return;
                DispatcherService.Invoke(() =>
                {
                    // Clearing leaves no entries, so no renumbering is needed here.
                    keywordDatas.Clear();
                });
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
                // Saving is refused while CurrentWorker is alive, so the export never runs at the
                // same time as a running combination thread.
                if (CurrentWorker != null && CurrentWorker.IsAlive == true)
                {
                    Module_Main.ShowMessageBox("", "작업 중 입니다.");
                    return;
                }
                // A still-running earlier export blocks a new one; this works because the thread
                // is stored in the shared Module_Main.saveThread field below.
                if (Module_Main.saveThread != null && Module_Main.saveThread.IsAlive == true)
                {
                    Module_Main.UsingDispatcherMsgBox("작업 데이터를 저장 중입니다. 잠시 후 시도해주세요.");
                    return;
                }
                // With no result rows there is nothing to write, and no file is created.
                if (ResultDatas.Count < 1)
                {
                    Module_Main.ShowMessageBox("", "저장 할 항목이 없습니다.");
                    return;
                }
                // The file is written on a separate thread. Failures inside it are caught by its
                // own catch and shown as a save-failure message; the outer catch only covers
                // creating and starting the thread.
                Module_Main.saveThread = new Thread(() =>
                {
                    try
                    {
                        // The file name carries a timestamp to the second, so each export normally
                        // makes a new desktop file; two exports within the same second would
                        // append to the same file.
                        var filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + $"\\키워드조합기_{DateTime.Now.ToString("yyyy년MM월dd일HH시mm분ss초")}.csv";
                        foreach (var i in ResultDatas)
                        {
                            var value = string.Empty;
                            string[] saveItems = new string[] {
                                    i.Index.ToString(),
                                    i.RelationKeyword
                                };
                            // Each non-blank field is stripped of CR, LF and tab, has commas
                            // turned into periods so it cannot split into extra columns, and is
                            // followed by a comma: Index 3 with "apple, pie" becomes "3,apple.
                            // pie,".
                            foreach (var saveItem in saveItems)
                                if (!string.IsNullOrEmpty(saveItem.Trim()))
                                    value += saveItem.Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace(",", ".") + ",";

                            // Each row ends in a newline after the trailing comma.
                            value += "\n";
                            // A row whose fields were all blank trims to an empty string and is
                            // skipped; each kept row is appended with the system default encoding.
                            if (!string.IsNullOrEmpty(value.Trim()))
                                File.AppendAllText(filePath, value, Encoding.Default);
                        }
                        // This success message is shown after the last row has been appended.
                        Module_Main.ShowMessageBox("", "바탕화면 저장완료");
                    }
                    catch
                    {
                        Module_Main.ShowMessageBox("", "바탕화면 저장 실패하였습니다.");
                    }
                });
                // The thread is a single-threaded-apartment background thread, so it does not keep
                // the process alive if the application exits during an export.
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
