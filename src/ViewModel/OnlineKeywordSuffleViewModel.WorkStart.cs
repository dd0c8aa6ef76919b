/*
 * Starts, resumes or refuses a keyword-combination job over four keyword groups, A to D, which the
 * Rule digits 1 to 4 select in the calls below. WorkStart does its checks on the calling thread:
 * the IsPay flag, the state of the existing CurrentWorker, ApplySearchOption, at least one checked
 * keyword, and a yes/no confirmation read back from Module_Main.messagebox. It then gathers each
 * group's checked keywords into local lists. Next it starts a background thread that calls the
 * WorkRule method of every enabled Rule flag in a fixed order, all feeding one shared
 * CompleteKeywords list while its size stays under a cap. The collected items are de-duplicated,
 * sorted by RelationKeyword and posted one by one into ResultDatas on the UI dispatcher, while
 * ProgressBarValue and StatusText report progress and WorkStop is called on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using KeywordAnalysisManager.Model;

namespace KeywordAnalysisManager.ViewModel
{
    public partial class OnlineKeywordSuffleViewModel : ObservableObject, IPageViewModel
    {
        #region 작업기능

        /// <summary>
        /// 작업시작
        /// </summary>
        public void WorkStart()
        {
            // Only the code up to CurrentWorker.Start is guarded by this try; exceptions thrown
            // later inside the worker lambda run on the new thread and are handled by the handlers
            // inside the lambda, never by the catches at the end of this method.
            try
            {
                // When IsPay is false the method shows a notice and returns before touching any
                // state, so no thread is created and ResultDatas, progress and status keep their
                // current values.
                if (!Module_Main.IsPay)
                {
                    Module_Main.ShowMessageBox("", "승인 후 사용 가능합니다.");
                    return;
                }
                // A live worker blocks a normal start. A worker that has finished (IsAlive false)
                // or was never created lets the method go on, and CurrentWorker is then replaced
                // by a new thread further down.
                if (CurrentWorker != null &&
                    CurrentWorker.IsAlive)
                {
                    // ThreadState is a flags enum, so ToString can give several names joined by
                    // commas, for example "Background, Suspended" for this background worker;
                    // Contains matches the wanted flag whatever others are set. SuspendRequested
                    // covers a thread that was asked to suspend but has not yet reached the
                    // suspended state.
                    if (CurrentWorker.ThreadState.ToString().Contains("Suspended") || CurrentWorker.ThreadState.ToString().Contains("SuspendRequested"))
                    {
                        // A suspended thread that also has AbortRequested is not resumed. No
                        // branch returns in that case, so execution falls through to the checks
                        // below and a fresh worker is built in place of the old one.
                        if (!CurrentWorker.ThreadState.ToString().Contains("AbortRequested"))
                        {
                            // Resuming continues the existing job with the keyword lists, counters
                            // and limit it captured when it started; none of the options,
                            // selections or confirmations below are read again on this path.
                            CurrentWorker.Resume();
                            Module_Main.ShowMessageBox(null, "작업을 재개하였습니다.");
                            return;
                        }
                    }
                    else
                    {
                        // Reached when the worker is alive and neither suspended nor asked to
                        // suspend, that is, still running; a second job is never started alongside
                        // it.
                        Module_Main.ShowMessageBox(null, "작업중입니다 정지를 눌러주세요.");
                        return;
                    }
                }

                // A false result from ApplySearchOption("Check") cancels the start silently here;
                // any message explaining the refusal would have to come from that method.
                if (!ApplySearchOption("Check"))
                {
                    return;
                }

                // At least one checked keyword in any of the four groups is enough to pass. For
                // example a single checked keyword in C alone passes even if the enabled rules
                // need other groups, and those rules then receive empty lists.
                if (TargetKeywordsA.Count(x => x.Checked) < 1 &&
                    TargetKeywordsB.Count(x => x.Checked) < 1 &&
                    TargetKeywordsC.Count(x => x.Checked) < 1 &&
                    TargetKeywordsD.Count(x => x.Checked) < 1)
                {
                    Module_Main.ShowMessageBox(null, "작업을 진행할 키워드를 추가 및 선택해주세요.");
                    return;
                }

                // Each group starts as an empty list rather than null, so every WorkRule call
                // receives a list object even for a group with nothing checked.
                List<KeywordData> TempTargetKeywordsA = new List<KeywordData>();
                List<KeywordData> TempTargetKeywordsB = new List<KeywordData>();
                List<KeywordData> TempTargetKeywordsC = new List<KeywordData>();
                List<KeywordData> TempTargetKeywordsD = new List<KeywordData>();

                // Only checked keywords go on to the worker. The worker reads these local lists
                // instead of the TargetKeywords collections, so it never iterates the collections
                // the user edits. The Any test only skips building a list when nothing is checked,
                // keeping the empty list from above.
                if (TargetKeywordsA.Any(x => x.Checked)) TempTargetKeywordsA = TargetKeywordsA.Where(x => x.Checked).ToList().Clone();
                if (TargetKeywordsB.Any(x => x.Checked)) TempTargetKeywordsB = TargetKeywordsB.Where(x => x.Checked).ToList().Clone();
                if (TargetKeywordsC.Any(x => x.Checked)) TempTargetKeywordsC = TargetKeywordsC.Where(x => x.Checked).ToList().Clone();
                if (TargetKeywordsD.Any(x => x.Checked)) TempTargetKeywordsD = TargetKeywordsD.Where(x => x.Checked).ToList().Clone();

                // Sum of checked keywords across all groups, used only in the confirmation text;
                // for example 3 checked in A and 2 in D gives 5.
                var TotalCount = TempTargetKeywordsA.Count + TempTargetKeywordsB.Count + TempTargetKeywordsC.Count + TempTargetKeywordsD.Count;

                // Snapshot of 64 rule flags: 4 single-group rules, 12 ordered pairs, 24 ordered
                // triples and 24 orderings of all four groups. It is read only to count enabled
                // rules for the prompt and ProgressBarMaxValue, so a rule block added to the
                // worker needs a matching entry here for the maximum to equal the number of
                // progress steps.
                var ApplyChecks = new bool[]
                {
                     Rule1, Rule2, Rule3, Rule4, 
                     Rule12, Rule13, Rule14, 
                     Rule21, Rule23, Rule24, 
                     Rule31, Rule32, Rule34, 
                     Rule41, Rule42,  Rule43, 
                     Rule123, Rule124, Rule132, Rule134, Rule142, Rule143,
                     Rule213, Rule214, Rule231, Rule234, Rule241, Rule243,
                     Rule312, Rule314, Rule321, Rule324, Rule341,Rule342,
                     Rule412, Rule413, Rule421, Rule423, Rule431, Rule432,
                     Rule1234, Rule1243, Rule1324, Rule1342, Rule1423, Rule1432,
                     Rule2134, Rule2143, Rule2314, Rule2341, Rule2413, Rule2431,
                     Rule3124, Rule3142, Rule3214, Rule3241,  Rule3412, Rule3421,
                     Rule4123, Rule4132, Rule4213, Rule4231, Rule4312, Rule4321,
                };

                // Earlier results lead to a different prompt. Yes clears ResultDatas before the
                // job starts, no returns and keeps the old results. Both branches read the answer
                // from Module_Main.messagebox right after ShowMessageBoxYesNo.
                if (ResultDatas.Count > 0)
                {
                    Module_Main.ShowMessageBoxYesNo("", "이전 데이터가 있습니다. 작업 진행시 이전데이터는 삭제됩니다. 작업을 진행하시겠습니까?");
                    // On no, the return leaves CurrentWorker, the progress values and StatusText
                    // untouched.
                    if (!Module_Main.messagebox) return;
                    else ResultDatas.Clear();
                }
                else
                {
                    // With no earlier results the prompt states both totals; 5 checked keywords
                    // and 3 enabled rules give "총 5개 키워드의 3개의 작업방식을 진행하겠습니까?".
                    Module_Main.ShowMessageBoxYesNo("", "총 " + TotalCount + "개 키워드의 " + ApplyChecks.Count(x => x) + "개의 작업방식을 진행하겠습니까?");
                    if (!Module_Main.messagebox) return;
                }
                // One progress step per enabled rule; with Rule1, Rule12 and Rule123 on, the
                // maximum is 3, and the worker adds 1 three times.
                ProgressBarMaxValue = ApplyChecks.Count(x => x);
                // Reset on every run so a new job never continues the bar from a previous,
                // finished job.
                ProgressBarValue = 0;
                // Set before the thread exists; the worker replaces it with its own start text as
                // soon as it begins running.
                StatusText = "작업중";

                // The lambda captures the four Temp lists. Each Rule flag, though, is read again
                // by its own if on this thread when that block is reached, not taken from
                // ApplyChecks.
                CurrentWorker = new Thread(() =>
                {
                    // StatusText is assigned directly from the worker thread here and in the
                    // finally block, while ProgressBarValue and ResultDatas changes are posted
                    // through the dispatcher.
                    StatusText = "[ 키워드조합 ] 작업시작";
                    // Shared accumulator whose contents become the results. Every WorkRule call
                    // receives this same list together with LimitCount, and the cap test before
                    // each rule reads its size, so later rules see whatever earlier rules left in
                    // it.
                    List<ResultData> CompleteKeywords = new List<ResultData>();
                    // Cap on CompleteKeywords.Count tested before each rule and also passed into
                    // every WorkRule call.
                    var LimitCount = 920779;
                    // Once set, IsLimit stays true and every later enabled rule is skipped,
                    // although each still posts its progress step.
                    var IsLimit = false;
                    // Only the general Exception handler sets this; the finally block uses it to
                    // choose between the stopped and completed status texts.
                    var IsError = false;

                    // The rule blocks run strictly in the order written, the same order as
                    // ApplyChecks: singles, then pairs, triples and four-group orderings, each
                    // sorted by leading digit.
                    try
                    {
                        // Every block follows one pattern: queue a +1 to ProgressBarValue, then
                        // run the rule unless the cap was already hit. Because BeginInvoke only
                        // queues the update, the bar moves roughly when a rule begins, not when it
                        // ends.
                        if (Rule1)
                        {
                            // BeginInvoke queues the increment on the application's UI dispatcher
                            // and returns at once, so the worker never waits for the UI before
                            // running the rule.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // Incremented for each enabled rule, also when that rule is
                                // skipped for the cap, so the bar still reaches
                                // ProgressBarMaxValue.
                                ProgressBarValue += 1;
                            }));
                            // The else belongs to the inner if, so IsLimit is set only when the
                            // count test fails. Worked case: with LimitCount 920779 and 920779
                            // items already collected, the rule is skipped and IsLimit becomes
                            // true; with 920778 items the rule still runs.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule1(TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule2)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            // Single-group rules take one group each: Rule1 uses A, Rule2 B, Rule3
                            // C and Rule4 D.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule2(TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule3)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule3(TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule4)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule4(TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule12)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            // Two-group rules pass groups in the order of their digits, with 1 for
                            // A, 2 for B, 3 for C and 4 for D; Rule12 passes A then B.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule12(TempTargetKeywordsA, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule13)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule13(TempTargetKeywordsA, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule14)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule14(TempTargetKeywordsA, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule21)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            // Rule21 reverses Rule12 and passes B before A; the two orders of the
                            // same groups are separate rules with their own flag and progress
                            // step.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule21(TempTargetKeywordsB, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule23)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule23(TempTargetKeywordsB, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule24)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule24(TempTargetKeywordsB, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule31)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule31(TempTargetKeywordsC, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule32)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule32(TempTargetKeywordsC, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule34)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule34(TempTargetKeywordsC, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule41)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule41(TempTargetKeywordsD, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule42)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule42(TempTargetKeywordsD, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule43)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            // Last pair rule. The three-group rules that follow test the same
                            // shared count, so a cap reached during the pair rules skips all of
                            // them.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule43(TempTargetKeywordsD, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule123)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            // Three-group rules use the same digit mapping; Rule123 passes A, B,
                            // C.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule123(TempTargetKeywordsA, TempTargetKeywordsB, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule124)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule124(TempTargetKeywordsA, TempTargetKeywordsB, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule132)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            // Rule132 passes A, C, B: arguments follow the digit order, not
                            // alphabetical group order.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule132(TempTargetKeywordsA, TempTargetKeywordsC, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule134)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule134(TempTargetKeywordsA, TempTargetKeywordsC, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule142)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule142(TempTargetKeywordsA, TempTargetKeywordsD, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule143)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule143(TempTargetKeywordsA, TempTargetKeywordsD, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule213)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule213(TempTargetKeywordsB, TempTargetKeywordsA, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule214)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule214(TempTargetKeywordsB, TempTargetKeywordsA, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule231)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule231(TempTargetKeywordsB, TempTargetKeywordsC, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule234)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule234(TempTargetKeywordsB, TempTargetKeywordsC, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule241)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule241(TempTargetKeywordsB, TempTargetKeywordsD, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule243)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule243(TempTargetKeywordsB, TempTargetKeywordsD, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule312)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            // Rule312 leads with group C, followed by A and then B.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule312(TempTargetKeywordsC, TempTargetKeywordsA, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule314)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule314(TempTargetKeywordsC, TempTargetKeywordsA, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule321)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule321(TempTargetKeywordsC, TempTargetKeywordsB, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule324)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule324(TempTargetKeywordsC, TempTargetKeywordsB, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule341)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule341(TempTargetKeywordsC, TempTargetKeywordsD, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule342)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule342(TempTargetKeywordsC, TempTargetKeywordsD, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule412)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule412(TempTargetKeywordsD, TempTargetKeywordsA, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule413)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule413(TempTargetKeywordsD, TempTargetKeywordsA, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule421)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule421(TempTargetKeywordsD, TempTargetKeywordsB, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule423)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule423(TempTargetKeywordsD, TempTargetKeywordsB, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule431)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule431(TempTargetKeywordsD, TempTargetKeywordsC, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule432)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            // Last three-group rule; the test before each of the 24 four-group
                            // rules below uses the total gathered by all earlier rules.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule432(TempTargetKeywordsD, TempTargetKeywordsC, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule1234)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            // Four-group rules pass every group once; Rule1234 passes A, B, C, D,
                            // and the other 23 differ only in argument order.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule1234(TempTargetKeywordsA, TempTargetKeywordsB, TempTargetKeywordsC, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule1243)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule1243(TempTargetKeywordsA, TempTargetKeywordsB, TempTargetKeywordsD, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule1324)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule1324(TempTargetKeywordsA, TempTargetKeywordsC, TempTargetKeywordsB, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule1342)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule1342(TempTargetKeywordsA, TempTargetKeywordsC, TempTargetKeywordsD, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule1423)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule1423(TempTargetKeywordsA, TempTargetKeywordsD, TempTargetKeywordsB, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule1432)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule1432(TempTargetKeywordsA, TempTargetKeywordsD, TempTargetKeywordsC, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule2134)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule2134(TempTargetKeywordsB, TempTargetKeywordsA, TempTargetKeywordsC, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule2143)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule2143(TempTargetKeywordsB, TempTargetKeywordsA, TempTargetKeywordsD, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule2314)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule2314(TempTargetKeywordsB, TempTargetKeywordsC, TempTargetKeywordsA, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule2341)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule2341(TempTargetKeywordsB, TempTargetKeywordsC, TempTargetKeywordsD, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule2413)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule2413(TempTargetKeywordsB, TempTargetKeywordsD, TempTargetKeywordsA, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule2431)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule2431(TempTargetKeywordsB, TempTargetKeywordsD, TempTargetKeywordsC, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule3124)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule3124(TempTargetKeywordsC, TempTargetKeywordsA, TempTargetKeywordsB, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule3142)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule3142(TempTargetKeywordsC, TempTargetKeywordsA, TempTargetKeywordsD, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule3214)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule3214(TempTargetKeywordsC, TempTargetKeywordsB, TempTargetKeywordsA, TempTargetKeywordsD, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule3241)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule3241(TempTargetKeywordsC, TempTargetKeywordsB, TempTargetKeywordsD, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule3412)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule3412(TempTargetKeywordsC, TempTargetKeywordsD, TempTargetKeywordsA, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule3421)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule3421(TempTargetKeywordsC, TempTargetKeywordsD, TempTargetKeywordsB, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule4123)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            // Rule4123 starts with D, then A, B, C.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule4123(TempTargetKeywordsD, TempTargetKeywordsA, TempTargetKeywordsB, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule4132)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule4132(TempTargetKeywordsD, TempTargetKeywordsA, TempTargetKeywordsC, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule4213)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule4213(TempTargetKeywordsD, TempTargetKeywordsB, TempTargetKeywordsA, TempTargetKeywordsC, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule4231)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule4231(TempTargetKeywordsD, TempTargetKeywordsB, TempTargetKeywordsC, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule4312)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule4312(TempTargetKeywordsD, TempTargetKeywordsC, TempTargetKeywordsA, TempTargetKeywordsB, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        if (Rule4321)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressBarValue += 1;
                            }));
                            // Last rule in the sequence; after it the cap is no longer tested and
                            // the gathered list goes on to de-duplication.
                            if (!IsLimit) if (CompleteKeywords.Count < LimitCount) WorkRule4321(TempTargetKeywordsD, TempTargetKeywordsC, TempTargetKeywordsB, TempTargetKeywordsA, LimitCount, CompleteKeywords); else IsLimit = true;
                        }

                        // Distinct uses ResultData's own equality, so a combination produced by
                        // two rules collapses to one entry only if that type compares by value.
                        CompleteKeywords = CompleteKeywords.Distinct().ToList();
                        // Sorting here makes the Index values assigned below follow
                        // RelationKeyword order; OrderBy is stable, so equal keywords keep their
                        // order from after Distinct.
                        CompleteKeywords = CompleteKeywords.OrderBy(x => x.RelationKeyword).ToList();
                        // Each item is posted to the dispatcher separately. The foreach variable
                        // is fresh on every iteration, so each queued action adds its own
                        // CompleteKeyword rather than the last one.
                        foreach (var CompleteKeyword in CompleteKeywords)
                        {
                            try
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // Index is computed when the action runs on the UI thread, so
                                    // queued adds number in sequence; starting from an empty
                                    // ResultDatas the first gets 1, the second 2, and so on.
                                    ResultData result = new ResultData
                                    {
                                        Index = ResultDatas.Count + 1,
                                        RelationKeyword = CompleteKeyword.RelationKeyword,
                                    };
                                    // Only Index and RelationKeyword are set on the new ResultData
                                    // added to the collection.
                                    ResultDatas.Add(result);
                                    // Raised after every single add, only when a handler is
                                    // subscribed.
                                    ScrollToBottomRequested?.Invoke();
                                }));
                            }
                            catch (ThreadAbortException)
                            {
                                // An abort while posting ends the loop; items already queued with
                                // BeginInvoke are still added by the UI thread. The runtime
                                // re-raises ThreadAbortException after this handler, so the outer
                                // abort handler and the finally block still run.
                                return;
                            }
                            catch (Exception ex)
                            {
                                // Other errors while queuing an item are written to debug output
                                // only; the user sees no message and IsError stays false.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                                CompleteKeywords.Clear();
                            }
                        }
                        // Queued actions each hold their own item, so clearing the list does not
                        // change the results still waiting on the dispatcher.
                        CompleteKeywords.Clear();
                    }
                    catch (OutOfMemoryException)
                    {
                        // The collected list is released before the message and WorkStop. IsError
                        // is not set here, so the finally block writes the completed status text.
                        CompleteKeywords.Clear();
                        Module_Main.ShowMessageBox("", "메모리 용량이 부족하여 작업을 중지합니다.");
                        WorkStop();
                    }
                    catch (ThreadAbortException)
                    {
                        // An abort only clears the collected list and shows no message; the
                        // finally block still sets the status as the exception keeps propagating.
                        CompleteKeywords.Clear();
                    }
                    catch (Exception ex)
                    {
                        // Setting IsError makes the finally block show the stopped status; the
                        // user also sees the exception text before WorkStop runs.
                        IsError = true;
                        CompleteKeywords.Clear();
                        Module_Main.ShowMessageBox("", "작업중 문제가 발생하여 작업을 중지합니다.", ex.ToString());
                        WorkStop();
                    }
                    finally
                    {
                        // Runs for every outcome, including aborts, so the status line always ends
                        // as either stopped or completed, chosen only by IsError.
                        StatusText = IsError ? "[ 키워드조합 ] 작업정지" : "[ 키워드조합 ] 작업완료";
                        // Runs after any Clear above, so it reports what is left in the list at
                        // that point, not how many results were produced.
                        Console.WriteLine(CompleteKeywords.Count.ToString());
                    }
                })
                {
                    // A background thread does not keep the process alive, so closing the
                    // application ends a running job; it also adds Background to ThreadState,
                    // which the Contains checks above allow for.
                    IsBackground = true
                };
                // Start returns at once and WorkStart finishes while the rules run; CurrentWorker
                // keeps this thread so a later call can detect, resume or refuse it.
                CurrentWorker.Start();
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception ex)
            {
                // Errors during the checks, prompts or thread setup are logged through
                // SaveExceptionMessage, and the user sees only a generic retry message.
                Module_Main.SaveExceptionMessage(ex.ToString());
                Module_Main.ShowMessageBox(null, "잠시 후 다시 시도해주세요.");
            }
        }
        #endregion
    }
}
