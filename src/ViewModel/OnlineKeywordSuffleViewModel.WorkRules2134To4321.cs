/*
 * Builds candidate keyword strings by joining one keyword from each of four lists, with one method
 * per ordering of the four lists, and appends them as ResultData to a caller-supplied list up to a
 * cap. Each WorkRule method first requires the TargetKeywordsA to D collections to be non-empty.
 * It then walks its lists in nested loops with the first parameter outermost, concatenates the
 * keywords in parameter order, skips joins CheckEmpty reports as empty, and returns once the
 * result list holds maxcnt items. Items already in that list count toward the cap, so a list
 * passed to several rules in turn is capped as a whole.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using HtmlAgilityPack;
using KeywordAnalysisManager.Model;

namespace KeywordAnalysisManager.ViewModel
{
    public partial class OnlineKeywordSuffleViewModel : ObservableObject, IPageViewModel
    {
        #region 작업 룰

        /// <summary>
        /// Appends the joins tmp2+tmp1+tmp3+tmp4 to rs in nested-loop order until rs holds maxcnt
        /// items. The digits in the name give the list order, and the parameters arrive in that
        /// order, so the concatenation follows the parameters left to right. Nothing is returned;
        /// the caller reads rs. Example: tmp2 {"a","b"}, tmp1 {"x"}, tmp3 {"1","2"}, tmp4 {"!"}, an
        /// empty rs and maxcnt 3 yield "ax1!", "ax2!" and "bx1!". The fourth join, "bx2!", finds
        /// rs.Count equal to 3, and the method returns.
        /// </summary>
        public void WorkRule2134(List<KeywordData> tmp2, List<KeywordData> tmp1, List<KeywordData> tmp3, List<KeywordData> tmp4, int maxcnt,List<ResultData> rs)
        {

            // The ThreadAbortException handler must stay ahead of the general Exception handler,
            // because C# rejects a catch for a derived type placed after a catch for its base. It
            // lets an aborted worker end without a debug log entry.
            try
            {
                // These guards read the class-level TargetKeywordsA to D collections, not the tmp
                // lists passed in. If any of the four is empty, the rule adds nothing, even when
                // every tmp list has items.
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                // The number of joins is the product of the four list sizes, for example 10 × 10 ×
                // 10 × 10 = 10,000, so only the cap below bounds the growth of rs. An empty tmp
                // list makes that product zero, and the rule adds nothing.
                foreach (var t2 in tmp2)
                {
                    foreach (var t1 in tmp1)
                    {
                        foreach (var t3 in tmp3)
                        {
                            // The innermost list varies fastest, so for a fixed outer triple every
                            // tmp4 entry is tried before the next tmp3 entry.
                            foreach (var t4 in tmp4)
                            {
                                // String concatenation treats a null keyword as empty, so a join
                                // with missing parts yields a shorter string. Different
                                // combinations can produce equal text, for example "ab" followed
                                // by "" and "a" followed by "b", and all of them are kept.
                                string k = t2.keyword + t1.keyword + t3.keyword + t4.keyword;
                                // k is empty only when all four keywords are null or empty. Such a
                                // join is skipped before the cap check, so it neither uses a slot
                                // nor ends the loops.
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // rs may already hold items from earlier calls, and they count
                                // toward maxcnt. If maxcnt is at or below the current count, the
                                // first non-empty join ends the method without adding anything.
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    // This uses return rather than break, because break would
                                    // leave only the innermost loop, and the outer loops would go
                                    // on producing joins that are all rejected.
                                    return;
                                }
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
                // Any other failure, such as a null list or a null KeywordData entry, ends all
                // four loops here, and items added before the failure stay in rs. Debug.WriteLine
                // is compiled in only for builds that define DEBUG, so release builds drop the
                // message.
                System.Diagnostics.Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Same scheme as WorkRule2134 with the last two positions swapped: it joins tmp2, tmp1,
        /// tmp4 and tmp3 in that order. With tmp2 {"a"}, tmp1 {"b"}, tmp4 {"p","q"} and tmp3 {"z"},
        /// it yields "abpz" and then "abqz".
        /// </summary>
        public void WorkRule2143(List<KeywordData> tmp2, List<KeywordData> tmp1, List<KeywordData> tmp4, List<KeywordData> tmp3,int maxcnt,List<ResultData> rs)
        {
            // A failure partway through leaves the joins made so far in rs.
            try
            {
                // All four target collections must be non-empty. The check does not look at tmp2,
                // tmp1, tmp4 or tmp3.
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
                            // tmp3 is innermost here, so it changes on every step, while tmp4
                            // advances once per full pass over tmp3.
                            foreach (var t3 in tmp3)
                            {
                                string k = t2.keyword + t1.keyword + t4.keyword + t3.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // With maxcnt 2 and an empty rs, the next non-empty join after
                                // "abpz" and "abqz" returns.
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins tmp2, tmp3, tmp1 and tmp4 in that order, with tmp2 outermost and tmp4 innermost.
        /// Sizes 2, 3, 1 and 4 give at most 2 × 3 × 1 × 4 = 24 joins, so a maxcnt of 30 on an empty
        /// rs never triggers the early return.
        /// </summary>
        public void WorkRule2314(List<KeywordData> tmp2, List<KeywordData> tmp3, List<KeywordData> tmp1, List<KeywordData> tmp4,int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                // tmp2 is outermost, so all joins for its first entry come before any join for its
                // second entry.
                foreach (var t2 in tmp2)
                {
                    foreach (var t3 in tmp3)
                    {
                        foreach (var t1 in tmp1)
                        {
                            foreach (var t4 in tmp4)
                            {
                                string k = t2.keyword + t3.keyword + t1.keyword + t4.keyword;
                                // When every part of a join is empty, the loop moves on even if rs
                                // is already full. The return happens only on the next non-empty
                                // join.
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins tmp2, tmp3, tmp4 and tmp1, putting the tmp1 keyword last. Entry "a" from tmp2, "b"
        /// from tmp3 and "c" from tmp4, with tmp1 {"1","2"}, produce "abc1" and then "abc2".
        /// </summary>
        public void WorkRule2341(List<KeywordData> tmp2, List<KeywordData> tmp3, List<KeywordData> tmp4, List<KeywordData> tmp1,int maxcnt, List<ResultData> rs)
        {
            try
            {
                // An empty TargetKeywordsA ends the call at once, before any list is read.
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t2 in tmp2)
                {
                    foreach (var t3 in tmp3)
                    {
                        foreach (var t4 in tmp4)
                        {
                            foreach (var t1 in tmp1)
                            {
                                string k = t2.keyword + t3.keyword + t4.keyword + t1.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // The count is read fresh on every non-empty join, so items
                                // already in rs reduce how many this rule can add. With 5 items
                                // present and maxcnt 8, at most 3 are added.
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins tmp2, tmp4, tmp1 and tmp3. For tmp2 {"a"}, tmp4 {"x","y"}, tmp1 {"1"} and tmp3
        /// {"-"}, the order is "ax1-" then "ay1-", because tmp4 advances only after tmp1 and tmp3
        /// are exhausted.
        /// </summary>
        public void WorkRule2413(List<KeywordData> tmp2, List<KeywordData> tmp4, List<KeywordData> tmp1, List<KeywordData> tmp3,int maxcnt, List<ResultData> rs)
        {

            // A thread abort is caught without logging. Every other exception is logged and ends
            // the rule.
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t2 in tmp2)
                {
                    foreach (var t4 in tmp4)
                    {
                        foreach (var t1 in tmp1)
                        {
                            foreach (var t3 in tmp3)
                            {
                                string k = t2.keyword + t4.keyword + t1.keyword + t3.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // If maxcnt is zero or less, rs.Count is never below it, so the
                                // first non-empty join returns and nothing is added.
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins tmp2, tmp4, tmp3 and tmp1, with tmp1 varying fastest. If tmp1 has two entries, "m"
        /// and "n", and the other lists one entry each, the two results differ only in their last
        /// part.
        /// </summary>
        public void WorkRule2431(List<KeywordData> tmp2, List<KeywordData> tmp4, List<KeywordData> tmp3, List<KeywordData> tmp1,int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t2 in tmp2)
                {
                    foreach (var t4 in tmp4)
                    {
                        foreach (var t3 in tmp3)
                        {
                            foreach (var t1 in tmp1)
                            {
                                // Null keywords are joined as empty text, so a null tmp4 keyword
                                // shortens the string instead of failing.
                                string k = t2.keyword + t4.keyword + t3.keyword + t1.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    // Leaving here also skips the remaining tmp3, tmp4 and tmp2
                                    // entries, so later combinations never reach rs.
                                    return;
                                }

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
        /// Joins tmp3, tmp1, tmp2 and tmp4. With tmp3 {"s"}, tmp1 {"t"}, tmp2 {"u","v"} and tmp4
        /// {"w"}, it yields "stuw" and then "stvw".
        /// </summary>
        public void WorkRule3124(List<KeywordData> tmp3, List<KeywordData> tmp1, List<KeywordData> tmp2, List<KeywordData> tmp4,int maxcnt, List<ResultData> rs)
        {

            try
            {
                // The guards test TargetKeywordsA first, but the outcome is the same whichever
                // collection is empty.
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t3 in tmp3)
                {
                    foreach (var t1 in tmp1)
                    {
                        foreach (var t2 in tmp2)
                        {
                            foreach (var t4 in tmp4)
                            {
                                string k = t3.keyword + t1.keyword + t2.keyword + t4.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // The cap check uses strict less-than. With maxcnt 1 and an empty
                                // rs, exactly one join is added, and the next non-empty join
                                // returns.
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins tmp3, tmp1, tmp4 and tmp2, with tmp2 innermost. Lists of sizes 3, 2, 2 and 5 allow
        /// up to 60 joins. With maxcnt 10 and an empty rs, the tenth join fills rs during the
        /// second tmp4 pass under the first tmp3 and tmp1 entries, and the next join returns.
        /// </summary>
        public void WorkRule3142(List<KeywordData> tmp3, List<KeywordData> tmp1, List<KeywordData> tmp4, List<KeywordData> tmp2,int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t3 in tmp3)
                {
                    foreach (var t1 in tmp1)
                    {
                        foreach (var t4 in tmp4)
                        {
                            foreach (var t2 in tmp2)
                            {
                                // Each KeywordData is read only through its keyword field here.
                                string k = t3.keyword + t1.keyword + t4.keyword + t2.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins tmp3, tmp2, tmp1 and tmp4 and appends them after whatever rs already holds, so
        /// earlier items are never reordered or removed.
        /// </summary>
        public void WorkRule3214(List<KeywordData> tmp3, List<KeywordData> tmp2, List<KeywordData> tmp1, List<KeywordData> tmp4,int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t3 in tmp3)
                {
                    foreach (var t2 in tmp2)
                    {
                        foreach (var t1 in tmp1)
                        {
                            foreach (var t4 in tmp4)
                            {
                                string k = t3.keyword + t2.keyword + t1.keyword + t4.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // Results with the same text can be added more than once, because
                                // rs is only counted, never searched.
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins tmp3, tmp2, tmp4 and tmp1. With the keywords "k", "l" and "m", tmp1 {"1","2","3"}
        /// and maxcnt 2 on an empty rs, rs gets "klm1" and "klm2", and "klm3" triggers the return.
        /// </summary>
        public void WorkRule3241(List<KeywordData> tmp3, List<KeywordData> tmp2, List<KeywordData> tmp4, List<KeywordData> tmp1,int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t3 in tmp3)
                {
                    foreach (var t2 in tmp2)
                    {
                        foreach (var t4 in tmp4)
                        {
                            foreach (var t1 in tmp1)
                            {
                                // Whitespace-only keywords count as content, so a join of four
                                // spaces is kept.
                                string k = t3.keyword + t2.keyword + t4.keyword + t1.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins tmp3, tmp4, tmp1 and tmp2, so the tmp4 keyword sits second in each result.
        /// </summary>
        public void WorkRule3412(List<KeywordData> tmp3, List<KeywordData> tmp4, List<KeywordData> tmp1, List<KeywordData> tmp2,int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                // If tmp3 is empty, the outer loop never runs, and the rule ends with rs unchanged
                // even though the guards passed.
                foreach (var t3 in tmp3)
                {
                    foreach (var t4 in tmp4)
                    {
                        foreach (var t1 in tmp1)
                        {
                            foreach (var t2 in tmp2)
                            {
                                // For t3 "a", t4 "b", t1 "c" and t2 "d", this yields "abcd".
                                string k = t3.keyword + t4.keyword + t1.keyword + t2.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    // If rs started below the cap, the call ends here with rs
                                    // holding exactly maxcnt items.
                                    return;
                                }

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
        /// Joins tmp3, tmp4, tmp2 and tmp1. With tmp3 {"a"}, tmp4 {"b"}, tmp2 {"c","d"} and tmp1
        /// {"e"}, it yields "abce" and then "abde".
        /// </summary>
        public void WorkRule3421(List<KeywordData> tmp3, List<KeywordData> tmp4, List<KeywordData> tmp2, List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t3 in tmp3)
                {
                    foreach (var t4 in tmp4)
                    {
                        foreach (var t2 in tmp2)
                        {
                            foreach (var t1 in tmp1)
                            {
                                string k = t3.keyword + t4.keyword + t2.keyword + t1.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
                // A NullReferenceException from a null list parameter or a null rs is logged here.
                // With a null rs, it is raised only once a non-empty join reaches the cap check.
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Joins tmp4, tmp1, tmp2 and tmp3, so every result starts with the tmp4 keyword.
        /// </summary>
        public void WorkRule4123(List<KeywordData> tmp4, List<KeywordData> tmp1, List<KeywordData> tmp2, List<KeywordData> tmp3,int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                // With four lists of 10 entries each, a maxcnt of 100 on an empty rs is reached
                // within the first tmp4 and tmp1 entries, because those alone cover 10 × 10 = 100
                // joins.
                foreach (var t4 in tmp4)
                {
                    foreach (var t1 in tmp1)
                    {
                        foreach (var t2 in tmp2)
                        {
                            foreach (var t3 in tmp3)
                            {
                                string k = t4.keyword + t1.keyword + t2.keyword + t3.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins tmp4, tmp1, tmp3 and tmp2, with tmp2 varying fastest.
        /// </summary>
        public void WorkRule4132(List<KeywordData> tmp4, List<KeywordData> tmp1, List<KeywordData> tmp3, List<KeywordData> tmp2,int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t4 in tmp4)
                {
                    foreach (var t1 in tmp1)
                    {
                        foreach (var t3 in tmp3)
                        {
                            foreach (var t2 in tmp2)
                            {
                                // With t4 "q", t1 "", t3 "r" and t2 "s", the join is "qrs",
                                // because an empty keyword adds no characters.
                                string k = t4.keyword + t1.keyword + t3.keyword + t2.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    // This return is the only exit from the loops other than
                                    // normal completion and an exception.
                                    return;
                                }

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
        /// Joins tmp4, tmp2, tmp1 and tmp3. For tmp4 {"a","b"} and one entry in each other list,
        /// the two results differ only in their first part.
        /// </summary>
        public void WorkRule4213(List<KeywordData> tmp4, List<KeywordData> tmp2, List<KeywordData> tmp1, List<KeywordData> tmp3,int maxcnt, List<ResultData> rs)
        {
            try
            {
                // If TargetKeywordsD is the only empty collection, the first three checks pass and
                // the fourth still ends the call.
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t4 in tmp4)
                {
                    foreach (var t2 in tmp2)
                    {
                        foreach (var t1 in tmp1)
                        {
                            foreach (var t3 in tmp3)
                            {
                                string k = t4.keyword + t2.keyword + t1.keyword + t3.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins tmp4, tmp2, tmp3 and tmp1, with tmp1, the last list parameter, as the innermost
        /// loop.
        /// </summary>
        public void WorkRule4231(List<KeywordData> tmp4, List<KeywordData> tmp2, List<KeywordData> tmp3, List<KeywordData> tmp1, int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t4 in tmp4)
                {
                    foreach (var t2 in tmp2)
                    {
                        foreach (var t3 in tmp3)
                        {
                            foreach (var t1 in tmp1)
                            {
                                // A join here is rejected only when all four keywords are null or
                                // empty.
                                string k = t4.keyword + t2.keyword + t3.keyword + t1.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // With 7 items already in rs and maxcnt 7, the first non-empty
                                // join here returns without adding anything.
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins tmp4, tmp3, tmp1 and tmp2. Each argument's position among the first four decides
        /// where its keyword lands in every result.
        /// </summary>
        public void WorkRule4312(List<KeywordData> tmp4, List<KeywordData> tmp3, List<KeywordData> tmp1, List<KeywordData> tmp2,int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t4 in tmp4)
                {
                    foreach (var t3 in tmp3)
                    {
                        foreach (var t1 in tmp1)
                        {
                            foreach (var t2 in tmp2)
                            {
                                string k = t4.keyword + t3.keyword + t1.keyword + t2.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // Each added ResultData sets only RelationKeyword; its other
                                // properties keep whatever values the ResultData constructor gives
                                // them.
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
        /// Joins the lists in fully reversed order: tmp4, tmp3, tmp2, tmp1. With tmp4 {"d"}, tmp3
        /// {"c"}, tmp2 {"b"} and tmp1 {"a","z"}, it yields "dcba" and then "dcbz".
        /// </summary>
        public void WorkRule4321(List<KeywordData> tmp4, List<KeywordData> tmp3, List<KeywordData> tmp2, List<KeywordData> tmp1,int maxcnt, List<ResultData> rs)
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
                if (TargetKeywordsD.Count < 1)
                {
                    return;
                }

                foreach (var t4 in tmp4)
                {
                    foreach (var t3 in tmp3)
                    {
                        foreach (var t2 in tmp2)
                        {
                            foreach (var t1 in tmp1)
                            {
                                // An entry whose keyword is null contributes nothing here, but a
                                // null entry in tmp1 throws when its keyword is read and ends the
                                // rule through the handler below.
                                string k = t4.keyword + t3.keyword + t2.keyword + t1.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    return;
                                }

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
                // ToString includes the exception type, message and stack trace. The rule then
                // returns with rs as it stood.
                Debug.WriteLine(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Returns true for a null or zero-length key. A string of spaces returns false, so the
        /// WorkRule methods keep joins that contain only whitespace.
        /// </summary>
        public bool CheckEmpty(string key)
        {
            return string.IsNullOrEmpty(key);
        }
    }
}
