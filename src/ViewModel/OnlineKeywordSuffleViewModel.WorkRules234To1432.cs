/*
 * Builds candidate keyword phrases by joining one keyword from each of three or four KeywordData
 * lists, walking them as nested loops so every ordered combination is visited, with the outermost
 * list varying slowest. Each joined string is passed to CheckEmpty; when that returns true the
 * combination is skipped without using up any of the limit, otherwise it is appended to the
 * caller's rs list until rs holds maxcnt entries. Before looping, each method returns early if any
 * TargetKeywords collection tied to its lists is empty. Because rs is shared and the cap counts
 * what it already holds, running several rules on one list draws on one budget.
 */
using HtmlAgilityPack;
using KeywordAnalysisManager.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Web;

namespace KeywordAnalysisManager.ViewModel
{
    public partial class OnlineKeywordSuffleViewModel : ObservableObject, IPageViewModel
    {
        #region 작업 룰
        /// <summary>
        /// Joins tmp2, tmp3 and tmp4 keywords in that order with no separator. Example: tmp2 = [a,
        /// b], tmp3 = [x], tmp4 = [1, 2], maxcnt 3, rs empty, and CheckEmpty passing each string.
        /// The method adds ax1, ax2 and bx1. At bx2 it finds rs.Count at 3 and returns, so bx2 is
        /// never added.
        /// </summary>
        public void WorkRule234(List<KeywordData> tmp2, List<KeywordData> tmp3, List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            // A null list, or a null element whose keyword is read, throws NullReferenceException
            // inside this block. The general handler below writes it to debug output and swallows
            // it, so the caller only sees a shorter rs. On .NET Framework, a ThreadAbortException
            // caught by the empty handler is raised again when that handler ends, so an aborted
            // worker still unwinds.
            try
            {
                // The guards look at the class's TargetKeywordsB, C and D, not at the lists passed
                // in, so those collections decide whether the rule runs at all. An empty parameter
                // list paired with nonempty collections simply gives zero iterations.
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                // Nesting sets the output order: tmp2 varies slowest and tmp4 fastest. With a
                // tight maxcnt, the earliest tmp2 entries therefore claim the whole budget.
                foreach (var tmp2data in tmp2)
                {
                    foreach (var tmp3data in tmp3)
                    {
                        foreach (var tmp4data in tmp4)
                        {
                            // A null keyword concatenates as an empty string in C#, so a + null +
                            // c becomes ac. No deduplication is done, so equal strings reached
                            // through different combinations are all kept.
                            if (CheckEmpty(tmp2data.keyword + tmp3data.keyword + tmp4data.keyword)) {
                                continue;
                            }
                            // The cap is checked after the CheckEmpty skip, so skipped strings
                            // never consume slots. If rs already holds maxcnt or more entries, or
                            // maxcnt is zero or negative, the method returns at the first
                            // non-skipped combination without adding anything.
                            if (rs.Count >= maxcnt) return;
                            // Only RelationKeyword is set, so the other members of the new entry
                            // keep their default values.
                            rs.Add(new ResultData { RelationKeyword = tmp2data.keyword + tmp3data.keyword + tmp4data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Emits phrases in tmp2 + tmp4 + tmp1 order, so a tmp1 keyword always closes the phrase.
        /// Take sizes 2, 4 and 3 with maxcnt 10 and nothing skipped. The first tmp2 entry has 4 × 3
        /// = 12 combinations, which is more than the cap. All ten slots go to it, and the second
        /// tmp2 entry contributes none.
        /// </summary>
        public void WorkRule241(List<KeywordData> tmp2, List<KeywordData> tmp4, List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
        {
            try
            {
                // TargetKeywordsB, D and A must all be nonempty. The first empty one ends the call
                // before rs is touched.
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                if (TargetKeywordsA.Count < 1) { return; }
                foreach (var tmp2data in tmp2)
                {
                    foreach (var tmp4data in tmp4)
                    {
                        foreach (var tmp1data in tmp1)
                        {
                            // The same concatenation is built once for the test and again for the
                            // stored value, so the string checked and the string stored always
                            // agree.
                            if (CheckEmpty(tmp2data.keyword + tmp4data.keyword + tmp1data.keyword)) {
                                continue;
                            }
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp2data.keyword + tmp4data.keyword + tmp1data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Differs from WorkRule234 only in swapping the last two positions, giving tmp2 + tmp4 +
        /// tmp3. Given tmp2 [a], tmp4 [1] and tmp3 [x], it stores a1x where WorkRule234 would store
        /// ax1.
        /// </summary>
        public void WorkRule243(List<KeywordData> tmp2, List<KeywordData> tmp4, List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                foreach (var tmp2data in tmp2)
                {
                    foreach (var tmp4data in tmp4)
                    {
                        foreach (var tmp3data in tmp3)
                        {
                            // A skipped combination still costs an iteration. If CheckEmpty
                            // rejects most strings, the loops can walk the whole product before
                            // the method finishes.
                            if (CheckEmpty(tmp2data.keyword + tmp4data.keyword + tmp3data.keyword))
                            {
                                continue;
                            }
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp2data.keyword + tmp4data.keyword + tmp3data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Puts tmp3 first, then tmp1, then tmp2. Because tmp3 drives the outer loop, the cap
        /// favours the earliest tmp3 items.
        /// </summary>
        public void WorkRule312(List<KeywordData> tmp3, List<KeywordData> tmp1, List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                // Checks C, A and B in the same order the lists are used. All three must be
                // nonempty.
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsA.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                foreach (var tmp3data in tmp3)
                {
                    foreach (var tmp1data in tmp1)
                    {
                        foreach (var tmp2data in tmp2)
                        {
                            if (CheckEmpty(tmp3data.keyword + tmp1data.keyword + tmp2data.keyword))
                            {
                                continue;
                            }
                            // Returning instead of breaking leaves all three loops at once. No
                            // entry is added after rs reaches maxcnt.
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp3data.keyword + tmp1data.keyword + tmp2data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp3 + tmp1 + tmp4. If tmp1 is empty, the middle loop never runs and nothing is
        /// added, even though TargetKeywordsA passed its guard.
        /// </summary>
        public void WorkRule314(List<KeywordData> tmp3, List<KeywordData> tmp1, List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            try
            {
                // The guards are tied to C, A and D, matching the three lists this rule combines.
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsA.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                foreach (var tmp3data in tmp3)
                {
                    foreach (var tmp1data in tmp1)
                    {
                        foreach (var tmp4data in tmp4)
                        {
                            if (CheckEmpty(tmp3data.keyword + tmp1data.keyword + tmp4data.keyword))
                            {
                                continue;
                            }
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp3data.keyword + tmp1data.keyword + tmp4data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Reverses the alphabetical order: tmp3 + tmp2 + tmp1. With tmp3 [c], tmp2 [b] and tmp1
        /// [a], it stores cba.
        /// </summary>
        public void WorkRule321(List<KeywordData> tmp3, List<KeywordData> tmp2, List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsA.Count < 1) { return; }
                foreach (var tmp3data in tmp3)
                {
                    foreach (var tmp2data in tmp2)
                    {
                        foreach (var tmp1data in tmp1)
                        {
                            if (CheckEmpty(tmp3data.keyword + tmp2data.keyword + tmp1data.keyword))
                            {
                                continue;
                            }
                            // A rule called after an earlier rule has already filled rs adds
                            // nothing here, but it still loops until its first non-skipped phrase.
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp3data.keyword + tmp2data.keyword + tmp1data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp3 + tmp2 + tmp4. Because no separator is inserted, tmp3 ab with tmp2 c
        /// produces the same start as tmp3 a with tmp2 bc. Duplicate RelationKeyword values can
        /// therefore reach rs.
        /// </summary>
        public void WorkRule324(List<KeywordData> tmp3, List<KeywordData> tmp2, List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                foreach (var tmp3data in tmp3)
                {
                    foreach (var tmp2data in tmp2)
                    {
                        foreach (var tmp4data in tmp4)
                        {
                            if (CheckEmpty(tmp3data.keyword + tmp2data.keyword + tmp4data.keyword))
                            {
                                continue;
                            }
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp3data.keyword + tmp2data.keyword + tmp4data.keyword });
                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp3 + tmp4 + tmp1, and the guards need C, D and A. With sizes 5, 1 and 1, the
        /// loops visit five combinations, so at most five phrases are added whatever maxcnt is.
        /// </summary>
        public void WorkRule341(List<KeywordData> tmp3, List<KeywordData> tmp4, List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                if (TargetKeywordsA.Count < 1) { return; }
                foreach (var tmp3data in tmp3)
                {
                    foreach (var tmp4data in tmp4)
                    {
                        foreach (var tmp1data in tmp1)
                        {
                            if (CheckEmpty(tmp3data.keyword + tmp4data.keyword + tmp1data.keyword))
                            {
                                continue;
                            }
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp3data.keyword + tmp4data.keyword + tmp1data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp3 + tmp4 + tmp2. With tmp3 [c], tmp4 [d] and tmp2 [b], it stores cdb.
        /// </summary>
        public void WorkRule342(List<KeywordData> tmp3, List<KeywordData> tmp4, List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                foreach (var tmp3data in tmp3)
                {
                    foreach (var tmp4data in tmp4)
                    {
                        foreach (var tmp2data in tmp2)
                        {
                            if (CheckEmpty(tmp3data.keyword + tmp4data.keyword + tmp2data.keyword))
                            {
                                continue;
                            }
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp3data.keyword + tmp4data.keyword + tmp2data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Opens with tmp4, then tmp1, then tmp2, so tmp4 entries vary slowest and decide which
        /// phrases fit under a small cap.
        /// </summary>
        public void WorkRule412(List<KeywordData> tmp4, List<KeywordData> tmp1, List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                // The rule runs only when TargetKeywordsD, A and B all have at least one item.
                if (TargetKeywordsD.Count < 1) { return; }
                if (TargetKeywordsA.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                foreach (var tmp4data in tmp4)
                {
                    foreach (var tmp1data in tmp1)
                    {
                        foreach (var tmp2data in tmp2)
                        {
                            if (CheckEmpty(tmp4data.keyword + tmp1data.keyword + tmp2data.keyword))
                            {
                                continue;
                            }
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp4data.keyword + tmp1data.keyword + tmp2data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp4 + tmp1 + tmp3. Sizes 3, 2 and 2 give 12 visits. With maxcnt 5 and nothing
        /// skipped, the first tmp4 entry fills four slots and the second fills one.
        /// </summary>
        public void WorkRule413(List<KeywordData> tmp4, List<KeywordData> tmp1, List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsD.Count < 1) { return; }
                if (TargetKeywordsA.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                foreach (var tmp4data in tmp4)
                {
                    foreach (var tmp1data in tmp1)
                    {
                        foreach (var tmp3data in tmp3)
                        {
                            if (CheckEmpty(tmp4data.keyword + tmp1data.keyword + tmp3data.keyword))
                            {
                                continue;
                            }
                            // The cap counts every entry in rs, including entries placed there
                            // before this call.
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp4data.keyword + tmp1data.keyword + tmp3data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp4 + tmp2 + tmp1. With tmp4 [d], tmp2 [b] and tmp1 [a], it stores dba.
        /// </summary>
        public void WorkRule421(List<KeywordData> tmp4, List<KeywordData> tmp2, List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsD.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsA.Count < 1) { return; }
                foreach (var tmp4data in tmp4)
                {
                    foreach (var tmp2data in tmp2)
                    {
                        foreach (var tmp1data in tmp1)
                        {
                            if (CheckEmpty(tmp4data.keyword + tmp2data.keyword + tmp1data.keyword))
                            {
                                continue;
                            }
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp4data.keyword + tmp2data.keyword + tmp1data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp4 + tmp2 + tmp3. Guards need D, B and C, the same three collections
        /// WorkRule234 checks, but here tmp4 leads the phrase.
        /// </summary>
        public void WorkRule423(List<KeywordData> tmp4, List<KeywordData> tmp2, List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsD.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                foreach (var tmp4data in tmp4)
                {
                    foreach (var tmp2data in tmp2)
                    {
                        foreach (var tmp3data in tmp3)
                        {
                            if (CheckEmpty(tmp4data.keyword + tmp2data.keyword + tmp3data.keyword))
                            {
                                continue;
                            }
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp4data.keyword + tmp2data.keyword + tmp3data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp4 + tmp3 + tmp1, fully descending. With tmp4 [d], tmp3 [c] and tmp1 [a], it
        /// stores dca.
        /// </summary>
        public void WorkRule431(List<KeywordData> tmp4, List<KeywordData> tmp3, List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsD.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsA.Count < 1) { return; }
                foreach (var tmp4data in tmp4)
                {
                    foreach (var tmp3data in tmp3)
                    {
                        foreach (var tmp1data in tmp1)
                        {
                            if (CheckEmpty(tmp4data.keyword + tmp3data.keyword + tmp1data.keyword))
                            {
                                continue;
                            }
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp4data.keyword + tmp3data.keyword + tmp1data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp4 + tmp3 + tmp2. With tmp4 [d], tmp3 [c] and tmp2 [b], it stores dcb.
        /// </summary>
        public void WorkRule432(List<KeywordData> tmp4, List<KeywordData> tmp3, List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsD.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                foreach (var tmp4data in tmp4)
                {
                    foreach (var tmp3data in tmp3)
                    {
                        foreach (var tmp2data in tmp2)
                        {
                            if (CheckEmpty(tmp4data.keyword + tmp3data.keyword + tmp2data.keyword))
                            {
                                continue;
                            }
                            // An exception thrown after some adds leaves those entries in rs.
                            // Nothing is rolled back.
                            if (rs.Count >= maxcnt) return;
                            rs.Add(new ResultData { RelationKeyword = tmp4data.keyword + tmp3data.keyword + tmp2data.keyword });

                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Four nested loops visit size1 × size2 × size3 × size4 combinations. With 10 entries in
        /// each list that is 10,000 visits. The cap bounds how many are added, but not how many are
        /// visited when CheckEmpty rejects most phrases.
        /// </summary>
        public void WorkRule1234(List<KeywordData> tmp1, List<KeywordData> tmp2, List<KeywordData> tmp3, List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            try
            {
                // Every four-list rule checks A, B, C and D in this fixed order, whatever the
                // arrangement of its lists. All four collections must be nonempty.
                if (TargetKeywordsA.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                foreach (var tmp1data in tmp1)
                {
                    foreach (var tmp2data in tmp2)
                    {
                        foreach (var tmp3data in tmp3)
                        {
                            foreach (var tmp4data in tmp4)
                            {
                                if (CheckEmpty(tmp1data.keyword + tmp2data.keyword + tmp3data.keyword + tmp4data.keyword))
                                {
                                    continue;
                                }
                                // As in the three-list rules, the cap check sits inside the
                                // innermost loop after the skip, so it runs once per non-skipped
                                // phrase.
                                if (rs.Count >= maxcnt) return;
                                rs.Add(new ResultData { RelationKeyword = tmp1data.keyword + tmp2data.keyword + tmp3data.keyword + tmp4data.keyword });
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp1 + tmp2 + tmp4 + tmp3. With one item in each list (a, b, d, c), it stores
        /// abdc.
        /// </summary>
        public void WorkRule1243(List<KeywordData> tmp1, List<KeywordData> tmp2, List<KeywordData> tmp4, List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                foreach (var tmp1data in tmp1)
                {
                    foreach (var tmp2data in tmp2)
                    {
                        foreach (var tmp4data in tmp4)
                        {
                            foreach (var tmp3data in tmp3)
                            {
                                if (CheckEmpty(tmp1data.keyword + tmp2data.keyword + tmp4data.keyword + tmp3data.keyword))
                                {
                                    continue;
                                }
                                if (rs.Count >= maxcnt) return;
                                rs.Add(new ResultData { RelationKeyword = tmp1data.keyword + tmp2data.keyword + tmp4data.keyword + tmp3data.keyword });
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp1 + tmp3 + tmp2 + tmp4. With a, c, b and d, it stores acbd, and tmp1 entries
        /// vary slowest.
        /// </summary>
        public void WorkRule1324(List<KeywordData> tmp1, List<KeywordData> tmp3, List<KeywordData> tmp2, List<KeywordData> tmp4, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                foreach (var tmp1data in tmp1)
                {
                    foreach (var tmp3data in tmp3)
                    {
                        foreach (var tmp2data in tmp2)
                        {
                            foreach (var tmp4data in tmp4)
                            {
                                if (CheckEmpty(tmp1data.keyword + tmp3data.keyword + tmp2data.keyword + tmp4data.keyword))
                                {
                                    continue;
                                }
                                if (rs.Count >= maxcnt) return;
                                rs.Add(new ResultData { RelationKeyword = tmp1data.keyword + tmp3data.keyword + tmp2data.keyword + tmp4data.keyword });
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp1 + tmp3 + tmp4 + tmp2. With a, c, d and b, it stores acdb.
        /// </summary>
        public void WorkRule1342(List<KeywordData> tmp1, List<KeywordData> tmp3, List<KeywordData> tmp4, List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                foreach (var tmp1data in tmp1)
                {
                    foreach (var tmp3data in tmp3)
                    {
                        foreach (var tmp4data in tmp4)
                        {
                            foreach (var tmp2data in tmp2)
                            {
                                if (CheckEmpty(tmp1data.keyword + tmp3data.keyword + tmp4data.keyword + tmp2data.keyword))
                                {
                                    continue;
                                }
                                if (rs.Count >= maxcnt) return;
                                rs.Add(new ResultData { RelationKeyword = tmp1data.keyword + tmp3data.keyword + tmp4data.keyword + tmp2data.keyword });
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp1 + tmp4 + tmp2 + tmp3. With a, d, b and c, it stores adbc. If tmp4 has two
        /// items and maxcnt is 1, only a phrase built from the first tmp4 item can be stored.
        /// </summary>
        public void WorkRule1423(List<KeywordData> tmp1, List<KeywordData> tmp4, List<KeywordData> tmp2, List<KeywordData> tmp3, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                foreach (var tmp1data in tmp1)
                {
                    foreach (var tmp4data in tmp4)
                    {
                        foreach (var tmp2data in tmp2)
                        {
                            foreach (var tmp3data in tmp3)
                            {
                                if (CheckEmpty(tmp1data.keyword + tmp4data.keyword + tmp2data.keyword + tmp3data.keyword))
                                {
                                    continue;
                                }
                                if (rs.Count >= maxcnt) return;
                                rs.Add(new ResultData { RelationKeyword = tmp1data.keyword + tmp4data.keyword + tmp2data.keyword + tmp3data.keyword });
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Order is tmp1 + tmp4 + tmp3 + tmp2: after the first list, the rest run in descending
        /// order. With a, d, c and b, it stores adcb.
        /// </summary>
        public void WorkRule1432(List<KeywordData> tmp1, List<KeywordData> tmp4, List<KeywordData> tmp3, List<KeywordData> tmp2, int maxcnt, List<ResultData> rs)
        {
            try
            {
                if (TargetKeywordsA.Count < 1) { return; }
                if (TargetKeywordsB.Count < 1) { return; }
                if (TargetKeywordsC.Count < 1) { return; }
                if (TargetKeywordsD.Count < 1) { return; }
                foreach (var tmp1data in tmp1)
                {
                    foreach (var tmp4data in tmp4)
                    {
                        foreach (var tmp3data in tmp3)
                        {
                            foreach (var tmp2data in tmp2)
                            {
                                if (CheckEmpty(tmp1data.keyword + tmp4data.keyword + tmp3data.keyword + tmp2data.keyword))
                                {
                                    continue;
                                }
                                // Reaching the cap returns from all four loops at once, so rs ends
                                // with at most maxcnt entries unless it already held more.
                                if (rs.Count >= maxcnt) return;
                                rs.Add(new ResultData { RelationKeyword = tmp1data.keyword + tmp4data.keyword + tmp3data.keyword + tmp2data.keyword });
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
        }
        #endregion
    }
}
