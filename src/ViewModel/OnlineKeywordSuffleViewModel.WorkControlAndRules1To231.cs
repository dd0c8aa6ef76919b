/*
 * Holds the keyword-combination rules of the view model plus the pause, stop and
 * delete-checked-rows commands. Each WorkRule method walks one to three KeywordData lists in
 * nested loops, joins their keyword strings in the order the digits of its name give, and appends
 * a ResultData for each join that CheckEmpty does not reject, stopping once the shared rs list
 * reaches maxcnt. Because every rule appends to rs and tests rs.Count, a caller running several
 * rules on one rs gets at most maxcnt rows in total, filled by the earlier rules first. WorkPause
 * and WorkStop act on CurrentWorker; ResultDatasSelDel edits ResultDatas on the dispatcher thread
 * after a chain of checks.
 */
#region << Using >>

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using KeywordAnalysisManager.Model;

#endregion << Using >>

namespace KeywordAnalysisManager.ViewModel
{
    public partial class OnlineKeywordSuffleViewModel : ObservableObject, IPageViewModel
    {
        #region 작업

        #region
        #region 검색옵션 검증
        /// <summary>
        /// Returns false after showing the approval-required message when Module_Main.IsPay is
        /// false, and true otherwise; no other option is tested here, so true says only that the
        /// approval flag is set.
        /// </summary>
        public bool ApplySearchOption(string Check = "")
        {
            if (!Module_Main.IsPay)
            {
                Module_Main.ShowMessageBox("", "승인 후 사용 가능합니다.");
                return false;
            }

            return true;
        }
        #endregion

        #region 작업 일시중지
        /// <summary>
        /// 작업 일시중지
        /// </summary>
        /// <returns></returns>
        public void WorkPause()
        {
            // Nothing happens, and no message appears, when CurrentWorker is null or has already
            // ended. Suspend freezes the worker wherever it is, so a later WorkStop has to resume
            // it before aborting. Other failures go to Module_Main.SaveExceptionMessage and the
            // user sees a retry message instead.
            try
            {
                if (CurrentWorker != null && CurrentWorker.IsAlive)
                {
                    //쓰레드 일시정지
                    CurrentWorker.Suspend();

                    // Shown only after Suspend succeeds; a failure skips it and shows the retry
                    // message.
                    Module_Main.ShowMessageBox(null, "작업을 일시정지 하였습니다.");
                }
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

        #region 작업 정지
        /// <summary>
        /// 작업 정지
        /// </summary>
        /// <returns></returns>
        public void WorkStop()
        {
            try
            {
                // ThreadState is a flags enum, so ToString can give a combination such as
                // WaitSleepJoin, Suspended, and Contains finds the suspended flag inside it. The
                // thread is resumed first because Thread.Abort throws ThreadStateException on a
                // suspended thread, which would land in the catch below with the worker still
                // frozen.
                if (CurrentWorker != null && CurrentWorker.IsAlive)
                {
                    //쓰레드 다시 시작
                    if (CurrentWorker.ThreadState.ToString().Contains("Suspended") || CurrentWorker.ThreadState.ToString().Contains("SuspendRequested"))
                    {
                        //쓰레드 다시 시작
                        CurrentWorker.Resume();
                    }

                    //쓰레드 종료
                    CurrentWorker.Abort();
                    // Status and progress are reset only when a live worker was stopped: maximum 1
                    // and value 0 leave the bar empty instead of showing the aborted run's
                    // position.
                    StatusText = "작업정지";
                    ProgressBarMaxValue = 1;
                    ProgressBarValue = 0;

                    Module_Main.ShowMessageBox(null, "작업을 정지 하였습니다.");
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // A failure before Abort leaves the worker running and the status and progress
                // unchanged.
                Module_Main.SaveExceptionMessage(ex.ToString());
                Module_Main.ShowMessageBox(null, "잠시 후 다시 시도해주세요.");
            }
        }
        #endregion
        #endregion

        #region 삭제

        #region 선택 항목 삭제
        /// <summary>
        /// 선택 항목 삭제
        /// </summary>
        public void ResultDatasSelDel()
        {
            // Checks run in this order: approval, an empty list, a save still running on
            // Module_Main.saveThread, no checked rows, then the Yes/No prompt; each failed check
            // shows its message and returns, so the prompt appears only when there is something to
            // delete.
            try
            {
                if (!Module_Main.IsPay)
                {
                    Module_Main.ShowMessageBox("", "승인 후 사용 가능합니다.");
                    return;
                }

                // This comes before the save-thread check, so an empty list reports nothing to
                // delete even while a save runs.
                if (ResultDatas.Count < 1)
                {
                    Module_Main.ShowMessageBox(null, "삭제 할 항목이 없습니다.");
                    return;
                }

                //작업 데이터가 저장중일 시 실행 안함, 저장 완료 후 실행 가능
                if (Module_Main.saveThread != null && Module_Main.saveThread.IsAlive)
                {
                    Module_Main.UsingDispatcherMsgBox("작업 데이터를 저장 중입니다. 잠시 후 시도해주세요.");
                    return;
                }

                if (ResultDatas.Count(x => x.Checked) < 1)
                {
                    Module_Main.ShowMessageBox(null, "삭제 할 항목을 체크 해주세요.");
                    return;
                }

                // The answer is read from Module_Main.messagebox after the prompt; false returns
                // with nothing removed.
                Module_Main.ShowMessageBoxYesNo("", "선택한 키워드 항목을 삭제하시겠습니까?");

                if (!Module_Main.messagebox)
                    return;

                //"기존 방식은 for문안에 remove 시키면서 originlist의 카운트가 바뀌고 넘어간 item이 남는 경우가 생김"
                DispatcherService.Invoke(() =>
                {
                    //삭제
                    for (int i = ResultDatas.Count - 1; i > -1; i--)
                    {
                        // This lambda runs through DispatcherService.Invoke, so ResultDatas
                        // changes on the dispatcher thread even when the method is called from
                        // elsewhere. Going from the last index down, RemoveAt shifts only rows
                        // already visited: for [a, b, c, d] with b and c checked, i = 2 removes c
                        // and i = 1 removes b, leaving [a, d], which the next loop numbers 1 and
                        // 2.
                        if (ResultDatas[i].Checked)
                            ResultDatas.RemoveAt(i);
                    }

                    //인덱스 재부여
                    for (int i = 0; i < ResultDatas.Count; i++)
                        ResultDatas[i].Index = i + 1;
                });
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Rows removed before a failure stay removed; the error is passed to
                // SaveExceptionMessage and a retry message is shown.
                Module_Main.SaveExceptionMessage(ex.ToString());
                Module_Main.ShowMessageBox(null, "잠시 후 다시 시도해주세요.");
            }
        }
        #endregion

        #endregion

        #region 작업 룰
        /// <summary>
        /// Adds each accepted keyword of tmp1 to rs as its own ResultData, with Index and Checked
        /// left at 0 and false. The guard tests TargetKeywordsA, not tmp1, so an empty
        /// TargetKeywordsA adds nothing even when tmp1 has entries, and an empty tmp1 adds nothing
        /// either way.
        /// </summary>
        public void WorkRule1(List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
        {
            // An abort of the running thread ends in the empty ThreadAbortException handler, which
            // the runtime rethrows at its end, so the thread still stops; rows added before it
            // stay in rs.
            try
            {
                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                foreach (var t1 in tmp1)
                {
                    // A keyword that CheckEmpty rejects is skipped and uses up none of maxcnt.
                    if (CheckEmpty(t1.keyword))
                    {
                        continue;
                    }

                    // rs.Count includes rows from before this call, so maxcnt caps the whole list.
                    // Example: rs holds 3, maxcnt is 5, tmp1 = [x, y, z], all accepted: x and y
                    // are added, then z finds 5 < 5 false and the method returns.
                    if (rs.Count < maxcnt)
                    {
                        rs.Add(new ResultData() { RelationKeyword = t1.keyword });
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Other exceptions go only to debug output; rs keeps the rows added so far and the
                // caller is not told.
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Same as WorkRule1 for tmp2, guarded by TargetKeywordsB. Example: rs empty, maxcnt 10,
        /// tmp2 = [p, q, p], all accepted: p, q and p again are added, since nothing here checks
        /// for duplicates, and the loop ends normally with 3 rows.
        /// </summary>
        public void WorkRule2(List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                foreach (var t2 in tmp2)
                {
                    if (CheckEmpty(t2.keyword))
                    {
                        continue;
                    }

                    if (rs.Count < maxcnt)
                    {
                        rs.Add(new ResultData() { RelationKeyword = t2.keyword });
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Same pattern for tmp3, guarded by TargetKeywordsC. With maxcnt 0 and rs empty, the first
        /// accepted keyword finds 0 &lt; 0 false and returns, so nothing is added; rejected
        /// keywords before it are skipped without reaching that test.
        /// </summary>
        public void WorkRule3(List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                foreach (var t3 in tmp3)
                {
                    if (CheckEmpty(t3.keyword))
                    {
                        continue;
                    }

                    if (rs.Count < maxcnt)
                    {
                        rs.Add(new ResultData() { RelationKeyword = t3.keyword });
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Same pattern for tmp4, guarded by TargetKeywordsD.
        /// </summary>
        public void WorkRule4(List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t4 in tmp4)
                {
                    if (CheckEmpty(t4.keyword))
                    {
                        continue;
                    }

                    if (rs.Count < maxcnt)
                    {
                        rs.Add(new ResultData() { RelationKeyword = t4.keyword });
                    }
                    else
                    {
                        // return ends the method rather than skipping one keyword, so once rs is
                        // full no later entry of tmp4 is tested, not even by CheckEmpty.
                        return;
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        #region A+B
        /// <summary>
        /// Joins every tmp1 keyword with every tmp2 keyword, tmp1 part first; both TargetKeywordsA
        /// and TargetKeywordsB must be non-empty. The tmp2 part changes fastest: tmp1 = [x, y],
        /// tmp2 = [1, 2], rs empty and maxcnt 3 give x1, x2, y1, then y2 returns.
        /// </summary>
        public void WorkRule12(List<KeywordData> tmp1, List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                foreach (var t1 in tmp1)
                {
                    foreach (var t2 in tmp2)
                    {
                        // CheckEmpty sees the joined text, so one empty part does not by itself
                        // reject the pair; a null keyword joins as nothing, since C# concatenation
                        // treats null as an empty string.
                        if (CheckEmpty(t1.keyword + t2.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t1.keyword + t2.keyword });
                        }
                        else
                        {
                            // return leaves both loops at once, so no later tmp1 entry is tried.
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp1 then tmp3, tmp1 outermost. Example: 3 tmp1 entries and 4 tmp3 entries make 12
        /// joins; with rs holding 2 and maxcnt 5, only 3 are added, all starting with the first
        /// tmp1 keyword, before the fourth join returns.
        /// </summary>
        public void WorkRule13(List<KeywordData> tmp1, List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                foreach (var t1 in tmp1)
                {
                    foreach (var t3 in tmp3)
                    {
                        if (CheckEmpty(t1.keyword + t3.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t1.keyword + t3.keyword });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp1 then tmp4, guarded by TargetKeywordsA and TargetKeywordsD; either guard
        /// failing returns with rs untouched. Example: tmp1 = [a], tmp4 = [u, v, w], all accepted
        /// and maxcnt above rs.Count + 3: au, av and aw are added.
        /// </summary>
        public void WorkRule14(List<KeywordData> tmp1, List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t1 in tmp1)
                {
                    foreach (var t4 in tmp4)
                    {
                        if (CheckEmpty(t1.keyword + t4.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t1.keyword + t4.keyword });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp2 then tmp1, the reverse of WorkRule12: tmp2 = [x], tmp1 = [1, 2] gives x1 and
        /// x2, not 1x and 2x. If both rules run, both orders can land in rs, and ResultData
        /// equality treats them as different keywords.
        /// </summary>
        public void WorkRule21(List<KeywordData> tmp2, List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                foreach (var t2 in tmp2)
                {
                    foreach (var t1 in tmp1)
                    {
                        if (CheckEmpty(t2.keyword + t1.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t2.keyword + t1.keyword });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp2 then tmp3 under the B and C guards. The guards look at TargetKeywordsB and
        /// TargetKeywordsC, so an empty tmp2 still passes them when TargetKeywordsB has entries,
        /// and the loops simply add nothing.
        /// </summary>
        public void WorkRule23(List<KeywordData> tmp2, List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                foreach (var t2 in tmp2)
                {
                    foreach (var t3 in tmp3)
                    {
                        if (CheckEmpty(t2.keyword + t3.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t2.keyword + t3.keyword });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp2 then tmp4. Example: 10 entries in each give 100 joins; from an empty rs with
        /// maxcnt 30, all joins of the first three tmp2 entries are added and the first join of the
        /// fourth returns.
        /// </summary>
        public void WorkRule24(List<KeywordData> tmp2, List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t2 in tmp2)
                {
                    foreach (var t4 in tmp4)
                    {
                        if (CheckEmpty(t2.keyword + t4.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t2.keyword + t4.keyword });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp3 then tmp1 under the C and A guards. Repeated entries repeat results: tmp3 =
        /// [a], tmp1 = [b, b] adds ab twice, and ResultData equality treats the two rows as equal.
        /// </summary>
        public void WorkRule31(List<KeywordData> tmp3, List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                foreach (var t3 in tmp3)
                {
                    foreach (var t1 in tmp1)
                    {
                        if (CheckEmpty(t3.keyword + t1.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t3.keyword + t1.keyword });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp3 then tmp2. TargetKeywordsC is tested before TargetKeywordsB, but either
        /// failure returns with rs unchanged, so the guard order does not change the result.
        /// Example: tmp3 = [s], tmp2 = [t], rs with 4 rows and maxcnt 4: st returns without being
        /// added.
        /// </summary>
        public void WorkRule32(List<KeywordData> tmp3, List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                foreach (var t3 in tmp3)
                {
                    foreach (var t2 in tmp2)
                    {
                        if (CheckEmpty(t3.keyword + t2.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t3.keyword + t2.keyword });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp3 then tmp4, tmp3 outermost. Each accepted join takes one slot of maxcnt and
        /// rejected ones none: if CheckEmpty rejects every join built from the first tmp3 entry,
        /// the slots go to joins of the second.
        /// </summary>
        public void WorkRule34(List<KeywordData> tmp3, List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t3 in tmp3)
                {
                    foreach (var t4 in tmp4)
                    {
                        if (CheckEmpty(t3.keyword + t4.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t3.keyword + t4.keyword });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp4 then tmp1 under the D and A guards. With 2 tmp4 and 5 tmp1 entries there are
        /// 10 joins, the tmp1 part changing on every step; from an empty rs with maxcnt 7, the five
        /// joins of the first tmp4 entry and two of the second are added, and the third returns.
        /// </summary>
        public void WorkRule41(List<KeywordData> tmp4, List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                foreach (var t4 in tmp4)
                {
                    foreach (var t1 in tmp1)
                    {
                        if (CheckEmpty(t4.keyword + t1.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t4.keyword + t1.keyword });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp4 then tmp2. A keyword whose text is null adds nothing to a join, so tmp4 =
        /// [null keyword, k] with tmp2 = [m] yields the joins m and km before CheckEmpty decides on
        /// each.
        /// </summary>
        public void WorkRule42(List<KeywordData> tmp4, List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                foreach (var t4 in tmp4)
                {
                    foreach (var t2 in tmp2)
                    {
                        if (CheckEmpty(t4.keyword + t2.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t4.keyword + t2.keyword });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp4 then tmp3 under the D and C guards, the last of the two-list rules. rs is
        /// only appended to here, never cleared or reordered, so earlier rows keep their places and
        /// this rule's rows follow them.
        /// </summary>
        public void WorkRule43(List<KeywordData> tmp4, List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                foreach (var t4 in tmp4)
                {
                    foreach (var t3 in tmp3)
                    {
                        if (CheckEmpty(t4.keyword + t3.keyword))
                        {
                            continue;
                        }

                        if (rs.Count < maxcnt)
                        {
                            rs.Add(new ResultData() { RelationKeyword = t4.keyword + t3.keyword });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }
        #endregion
        #region A+B+C
        /// <summary>
        /// Joins tmp1, tmp2 and tmp3 in that order with three nested loops; TargetKeywordsA, B and
        /// C must all be non-empty. Sizes 2, 3 and 4 give 24 joins, the tmp3 part changing on every
        /// step and the tmp1 part only after 12.
        /// </summary>
        public void WorkRule123(List<KeywordData> tmp1, List<KeywordData> tmp2, List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                foreach (var t1 in tmp1)
                {
                    foreach (var t2 in tmp2)
                    {
                        foreach (var t3 in tmp3)
                        {
                            // One joined string is tested, so empty parts do not reject the join
                            // on their own.
                            if (CheckEmpty(t1.keyword + t2.keyword + t3.keyword))
                            {
                                continue;
                            }

                            if (rs.Count < maxcnt)
                            {
                                rs.Add(new ResultData() { RelationKeyword = t1.keyword + t2.keyword + t3.keyword });
                            }
                            else
                            {
                                // return leaves all three loops at once.
                                return;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp1, tmp2 and tmp4. Example: tmp1 = [a], tmp2 = [b, c], tmp4 = [d, e], rs empty,
        /// maxcnt 3: abd, abe and acd are added, then ace returns.
        /// </summary>
        public void WorkRule124(List<KeywordData> tmp1, List<KeywordData> tmp2, List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t1 in tmp1)
                {
                    foreach (var t2 in tmp2)
                    {
                        foreach (var t4 in tmp4)
                        {
                            if (CheckEmpty(t1.keyword + t2.keyword + t4.keyword))
                            {
                                continue;
                            }

                            if (rs.Count < maxcnt)
                            {
                                rs.Add(new ResultData() { RelationKeyword = t1.keyword + t2.keyword + t4.keyword });
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp1, tmp3 and tmp2; the parameters are listed in loop order, so the second
        /// argument is the C list and the third the B list, and the guards likewise test A, C and
        /// B.
        /// </summary>
        public void WorkRule132(List<KeywordData> tmp1, List<KeywordData> tmp3, List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                foreach (var t1 in tmp1)
                {
                    foreach (var t3 in tmp3)
                    {
                        foreach (var t2 in tmp2)
                        {
                            if (CheckEmpty(t1.keyword + t3.keyword + t2.keyword))
                            {
                                continue;
                            }

                            if (rs.Count < maxcnt)
                            {
                                rs.Add(new ResultData() { RelationKeyword = t1.keyword + t3.keyword + t2.keyword });
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp1, tmp3 and tmp4. If any of the three lists is empty the innermost body never
        /// runs, so no join is tried and rs stays as it was.
        /// </summary>
        public void WorkRule134(List<KeywordData> tmp1, List<KeywordData> tmp3, List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t1 in tmp1)
                {
                    foreach (var t3 in tmp3)
                    {
                        foreach (var t4 in tmp4)
                        {
                            if (CheckEmpty(t1.keyword + t3.keyword + t4.keyword))
                            {
                                continue;
                            }

                            // rs.Count is read again on every join, so rows added earlier in this
                            // same call count toward maxcnt too.
                            if (rs.Count < maxcnt)
                            {
                                rs.Add(new ResultData() { RelationKeyword = t1.keyword + t3.keyword + t4.keyword });
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp1, tmp4 and tmp2, the tmp2 part changing fastest. With 5 entries in each list
        /// there are 125 joins; an rs already holding maxcnt rows returns at the first accepted
        /// one.
        /// </summary>
        public void WorkRule142(List<KeywordData> tmp1, List<KeywordData> tmp4, List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                foreach (var t1 in tmp1)
                {
                    foreach (var t4 in tmp4)
                    {
                        foreach (var t2 in tmp2)
                        {
                            if (CheckEmpty(t1.keyword + t4.keyword + t2.keyword))
                            {
                                continue;
                            }

                            if (rs.Count < maxcnt)
                            {
                                rs.Add(new ResultData() { RelationKeyword = t1.keyword + t4.keyword + t2.keyword });
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp1, tmp4 and tmp3 under the A, D and C guards. Other exceptions are written only
        /// to debug output, so a failure partway leaves rs with the joins added up to that point.
        /// </summary>
        public void WorkRule143(List<KeywordData> tmp1, List<KeywordData> tmp4, List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                foreach (var t1 in tmp1)
                {
                    foreach (var t4 in tmp4)
                    {
                        foreach (var t3 in tmp3)
                        {
                            if (CheckEmpty(t1.keyword + t4.keyword + t3.keyword))
                            {
                                continue;
                            }

                            if (rs.Count < maxcnt)
                            {
                                rs.Add(new ResultData() { RelationKeyword = t1.keyword + t4.keyword + t3.keyword });
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp2, tmp1 and tmp3, so the B keyword comes first: tmp2 = [b], tmp1 = [a], tmp3 =
        /// [c] gives bac.
        /// </summary>
        public void WorkRule213(List<KeywordData> tmp2, List<KeywordData> tmp1, List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                foreach (var t2 in tmp2)
                {
                    foreach (var t1 in tmp1)
                    {
                        foreach (var t3 in tmp3)
                        {
                            if (CheckEmpty(t2.keyword + t1.keyword + t3.keyword))
                            {
                                continue;
                            }

                            if (rs.Count < maxcnt)
                            {
                                rs.Add(new ResultData() { RelationKeyword = t2.keyword + t1.keyword + t3.keyword });
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp2, tmp1 and tmp4 under the B, A and D guards. Example: rs holds 8 rows, maxcnt
        /// is 10 and each list has 2 entries: the first two joins, both starting with the first
        /// tmp2 and tmp1 keywords, are added, and the third returns.
        /// </summary>
        public void WorkRule214(List<KeywordData> tmp2, List<KeywordData> tmp1, List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t2 in tmp2)
                {
                    foreach (var t1 in tmp1)
                    {
                        foreach (var t4 in tmp4)
                        {
                            if (CheckEmpty(t2.keyword + t1.keyword + t4.keyword))
                            {
                                continue;
                            }

                            if (rs.Count < maxcnt)
                            {
                                rs.Add(new ResultData() { RelationKeyword = t2.keyword + t1.keyword + t4.keyword });
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp2, tmp3 and tmp1, so the A keyword comes last: tmp2 = [b], tmp3 = [c], tmp1 =
        /// [a, z] gives bca and bcz. New rows get no Index here, and nothing is removed from rs.
        /// </summary>
        public void WorkRule231(List<KeywordData> tmp2, List<KeywordData> tmp3, List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsB.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsC.Count < 1)
                {
                    return;
                }

                if (TargetKeywordsA.Count < 1)
                {
                    return;
                }

                foreach (var t2 in tmp2)
                {
                    foreach (var t3 in tmp3)
                    {
                        foreach (var t1 in tmp1)
                        {
                            if (CheckEmpty(t2.keyword + t3.keyword + t1.keyword))
                            {
                                continue;
                            }

                            // The limit test runs after the CheckEmpty test, so a rejected join
                            // never triggers the return even when rs is already full.
                            if (rs.Count < maxcnt)
                            {
                                rs.Add(new ResultData() { RelationKeyword = t2.keyword + t3.keyword + t1.keyword });
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }
        #endregion

        #endregion

        #endregion
    }
}
