/*
 * Builds keyword combinations by taking one entry from each of four lists and joining their
 * keyword text with no separator, then appending each result to a shared result list. Every
 * WorkRule method nests its four loops in the order of its own parameters, so the first argument
 * varies slowest and the last varies fastest. Each method first checks the class's TargetKeywordsA
 * to TargetKeywordsD collections, and returns at once if any of them is empty. Combinations whose
 * joined text is empty are skipped through CheckEmpty. The caller's list rs works as a running
 * total, and adding stops once its count reaches maxcnt.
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
        #region Define

        /// <summary>
        /// Joins one keyword from each of tmp2, tmp1, tmp3 and tmp4, in that order, into each
        /// result. For example, with tmp2 = ["a","b"], tmp1 = ["x"], tmp3 = ["1","2"] and tmp4 =
        /// ["!"], it appends "ax1!", "ax2!", "bx1!" and "bx2!" to rs. Nothing is returned; the
        /// results only appear through the caller's rs list.
        /// </summary>
        public void WorkRule2134(List<KeywordData> tmp2, List<KeywordData> tmp1, List<KeywordData> tmp3, List<KeywordData> tmp4, int maxcnt,List<ResultData> rs)
        {

            try
            {
                // These checks read the class's TargetKeywordsA to TargetKeywordsD collections,
                // not the four list parameters. If any of them is empty, the method returns with
                // rs untouched and nothing is logged, even when all four parameter lists hold
                // entries.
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

                // Four nested loops visit every combination, so the number of candidates is the
                // product of the four list counts: 2 × 1 × 2 × 1 = 4 in the example above. The
                // innermost list changes fastest.
                foreach (var x in tmp2)
                {
                    foreach (var by in tmp1)
                    {
                        foreach (var dp in tmp3)
                        {
                            foreach (var id in tmp4)
                            {
                                // The parts are joined with no space or separator between them, so
                                // "a" + "x" + "1" + "!" becomes "ax1!". Different splits can give
                                // the same text, such as "ab"+"" and "a"+"b", and no check here
                                // removes such duplicates.
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                // A combination is dropped only when its joined text is empty,
                                // which means every one of its four parts was empty. A skipped
                                // combination does not count toward maxcnt.
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // The limit is measured against rs.Count, and that count includes
                                // any items rs held before this call. maxcnt therefore caps the
                                // total size of the shared list, not the number added here. For
                                // example, if rs already holds 3 items and maxcnt is 4, only one
                                // more is added.
                                if (rs.Count < maxcnt)
                                {
                                    rs.Add(new ResultData()
                                    {
                                        RelationKeyword = k
                                    });
                                }
                                else
                                {
                                    // This return leaves all four loops at once, so combinations
                                    // after the limit are never built. It is reached only when a
                                    // non-empty combination arrives while rs is already full.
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
                // Any other exception, for example from a null list or an entry, ends the method,
                // and the items already added stay in rs. Debug.WriteLine is compiled in only when
                // DEBUG is defined, so in other builds the failure leaves no trace. A
                // ThreadAbortException is caught separately above, and the runtime raises it again
                // when that empty catch ends unless ResetAbort is called.
                System.Diagnostics.Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// The nesting order is tmp2, tmp1, tmp4, tmp3, which is the order of WorkRule2134 with the
        /// last two parts swapped. With the sample lists (tmp1 = ["x"], tmp2 = ["a","b"], tmp3 =
        /// ["1","2"], tmp4 = ["!"]), it produces "ax!1", "ax!2", "bx!1" and "bx!2".
        /// </summary>
        public void WorkRule2143(List<KeywordData> tmp2, List<KeywordData> tmp1, List<KeywordData> tmp4, List<KeywordData> tmp3,int maxcnt,List<ResultData> rs)
        {
            try
            {
                // The guard passes as long as the four class collections hold entries, whatever
                // the parameter lists contain.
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

                // If any parameter list is empty, its loop body never runs, so nothing is added
                // even after the guard passes.
                foreach (var x in tmp2)
                {
                    foreach (var by in tmp1)
                    {
                        foreach (var dp in tmp4)
                        {
                            foreach (var id in tmp3)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // When maxcnt is zero or negative, this test fails for the first
                                // non-empty combination, and the method returns without adding
                                // anything.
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
        /// Nests tmp2, tmp3, tmp1, tmp4. With the sample lists it yields "a1x!", "a2x!", "b1x!" and
        /// "b2x!". The loops follow the parameter positions, so the caller decides which list lands
        /// at each position in the joined text.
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

                // Each item of the outermost list is paired with every combination of the three
                // inner lists before the next outer item is used.
                foreach (var x in tmp2)
                {
                    foreach (var by in tmp3)
                    {
                        foreach (var dp in tmp1)
                        {
                            foreach (var id in tmp4)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // With maxcnt 2 and an empty rs, "a1x!" and "a2x!" are added, and
                                // the method returns on "b1x!". So under a small limit, every
                                // result can begin with the first entry of tmp2.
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
        /// Nests tmp2, tmp3, tmp4, tmp1, so the tmp1 part always comes last. The sample lists give
        /// "a1!x", "a2!x", "b1!x" and "b2!x".
        /// </summary>
        public void WorkRule2341(List<KeywordData> tmp2, List<KeywordData> tmp3, List<KeywordData> tmp4, List<KeywordData> tmp1,int maxcnt, List<ResultData> rs)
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

                foreach (var x in tmp2)
                {
                    foreach (var by in tmp3)
                    {
                        foreach (var dp in tmp4)
                        {
                            foreach (var id in tmp1)
                            {
                                // One empty part does not cause a skip. If tmp4 held "" instead of
                                // "!", the results would be "a1x", "a2x" and so on, and all of
                                // them would be kept.
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // Items are appended in loop order, so rs keeps the order in which
                                // combinations were found, after whatever it already held.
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
        /// Nests tmp2, tmp4, tmp1, tmp3. The sample lists give "a!x1", "a!x2", "b!x1" and "b!x2".
        /// </summary>
        public void WorkRule2413(List<KeywordData> tmp2, List<KeywordData> tmp4, List<KeywordData> tmp1, List<KeywordData> tmp3,int maxcnt, List<ResultData> rs)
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

                // Every combination is built and checked, even when most of them come out empty.
                // With many empty entries, the method can run through the full product of the
                // counts while adding little.
                foreach (var x in tmp2)
                {
                    foreach (var by in tmp4)
                    {
                        foreach (var dp in tmp1)
                        {
                            foreach (var id in tmp3)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // Once rs reaches maxcnt, the next non-empty combination triggers
                                // the return. Empty combinations seen before that point are simply
                                // skipped and do not end the method.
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
        /// Nests tmp2, tmp4, tmp3, tmp1. The sample lists give "a!1x", "a!2x", "b!1x" and "b!2x".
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

                // The lists are only read, never changed here. If one of them changes while the
                // loops run, List enumeration throws, and the general handler below ends the
                // method with the partial results.
                foreach (var x in tmp2)
                {
                    foreach (var by in tmp4)
                    {
                        foreach (var dp in tmp3)
                        {
                            foreach (var id in tmp1)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // rs is the caller's list, so adding to it is visible to the
                                // caller right away. A caller that shares rs between several
                                // WorkRule calls gets one combined result with one overall cap.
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
        /// The first group that starts with tmp3, nesting tmp3, tmp1, tmp2, tmp4. The sample lists
        /// give "1xa!", "1xb!", "2xa!" and "2xb!".
        /// </summary>
        public void WorkRule3124(List<KeywordData> tmp3, List<KeywordData> tmp1, List<KeywordData> tmp2, List<KeywordData> tmp4,int maxcnt, List<ResultData> rs)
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

                // The item picked from tmp3 here supplies the leading text of each result, and it
                // changes only after all combinations of the three inner lists have been used.
                foreach (var x in tmp3)
                {
                    foreach (var by in tmp1)
                    {
                        foreach (var dp in tmp2)
                        {
                            foreach (var id in tmp4)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // With maxcnt 2, only "1xa!" and "1xb!" are kept, so both results
                                // share the "1" prefix.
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
        /// Nests tmp3, tmp1, tmp4, tmp2. The sample lists give "1x!a", "1x!b", "2x!a" and "2x!b".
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

                // The four class collections checked above are independent of these parameters, so
                // both must be non-empty for any output: the collections so the guard passes, and
                // the parameter lists so the loops run.
                foreach (var x in tmp3)
                {
                    foreach (var by in tmp1)
                    {
                        foreach (var dp in tmp4)
                        {
                            foreach (var id in tmp2)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // The check happens before each add, so rs never grows past maxcnt
                                // through this method. If rs already holds more than maxcnt items,
                                // it is left as is.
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
        /// Nests tmp3, tmp2, tmp1, tmp4. The sample lists give "1ax!", "1bx!", "2ax!" and "2bx!".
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

                // If a list holds the same keyword twice, every combination that uses it is
                // produced twice and both copies are added.
                foreach (var x in tmp3)
                {
                    foreach (var by in tmp2)
                    {
                        foreach (var dp in tmp1)
                        {
                            foreach (var id in tmp4)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // Skipped empty strings never reach this test, so an all-empty run
                                // cannot trigger the early return.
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
        /// Nests tmp3, tmp2, tmp4, tmp1. The sample lists give "1a!x", "1b!x", "2a!x" and "2b!x".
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

                foreach (var x in tmp3)
                {
                    foreach (var by in tmp2)
                    {
                        foreach (var dp in tmp4)
                        {
                            foreach (var id in tmp1)
                            {
                                // Each part is read from the keyword member of its entry. The
                                // joined string is passed to CheckEmpty and is then either dropped
                                // or stored as RelationKeyword.
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // With maxcnt 3, the results are "1a!x", "1b!x" and "2a!x", and
                                // the method returns when "2b!x" is built.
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
        /// Nests tmp3, tmp4, tmp1, tmp2. The sample lists give "1!xa", "1!xb", "2!xa" and "2!xb".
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

                // The output count is at most min(maxcnt minus the starting rs.Count, the number
                // of non-empty combinations). With the sample lists and an empty rs, that is
                // min(maxcnt, 4).
                foreach (var x in tmp3)
                {
                    foreach (var by in tmp4)
                    {
                        foreach (var dp in tmp1)
                        {
                            foreach (var id in tmp2)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // A thread abort that arrives during an add goes to the abort
                                // handler below, so rs may already contain part of this call's
                                // results.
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
        /// Nests tmp3, tmp4, tmp2, tmp1. The sample lists give "1!ax", "1!bx", "2!ax" and "2!bx".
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

                // Because the loops follow the parameter order, this method and any other WorkRule
                // produce the same output if their arguments are put in the same positions. The
                // digits in the name describe the expected argument order only.
                foreach (var x in tmp3)
                {
                    foreach (var by in tmp4)
                    {
                        foreach (var dp in tmp2)
                        {
                            foreach (var id in tmp1)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // The result object carries only RelationKeyword; this method sets
                                // no other field of ResultData.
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
        /// The first group that starts with tmp4, nesting tmp4, tmp1, tmp2, tmp3. The sample lists
        /// give "!xa1", "!xa2", "!xb1" and "!xb2".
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

                // With the sample tmp4 = ["!"], this outer loop runs once, and all four results
                // share the "!" prefix.
                foreach (var x in tmp4)
                {
                    foreach (var by in tmp1)
                    {
                        foreach (var dp in tmp2)
                        {
                            foreach (var id in tmp3)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // With maxcnt 1, only "!xa1" is kept.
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
        /// Nests tmp4, tmp1, tmp3, tmp2. The sample lists give "!x1a", "!x1b", "!x2a" and "!x2b".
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

                foreach (var x in tmp4)
                {
                    foreach (var by in tmp1)
                    {
                        foreach (var dp in tmp3)
                        {
                            foreach (var id in tmp2)
                            {
                                // There is no trimming, so a part made only of spaces keeps the
                                // result non-empty. For example, " " + "" + "" + "" gives " ",
                                // which CheckEmpty keeps.
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // After a call stopped at the limit, calling any WorkRule again
                                // with the same rs and maxcnt adds nothing.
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
        /// Nests tmp4, tmp2, tmp1, tmp3. The sample lists give "!ax1", "!ax2", "!bx1" and "!bx2".
        /// </summary>
        public void WorkRule4213(List<KeywordData> tmp4, List<KeywordData> tmp2, List<KeywordData> tmp1, List<KeywordData> tmp3,int maxcnt, List<ResultData> rs)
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

                // A null parameter list makes this foreach throw before any result is added. The
                // general handler below catches the exception, and the method returns normally.
                foreach (var x in tmp4)
                {
                    foreach (var by in tmp2)
                    {
                        foreach (var dp in tmp1)
                        {
                            foreach (var id in tmp3)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // With maxcnt 2, the kept results are "!ax1" and "!ax2", so tmp2's
                                // second entry "b" never appears.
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
        /// Nests tmp4, tmp2, tmp3, tmp1. The sample lists give "!a1x", "!a2x", "!b1x" and "!b2x".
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

                foreach (var x in tmp4)
                {
                    foreach (var by in tmp2)
                    {
                        foreach (var dp in tmp3)
                        {
                            foreach (var id in tmp1)
                            {
                                // A null entry in a list makes reading .keyword throw. The handler
                                // below catches it and ends the method partway through, keeping
                                // the results added so far.
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // The test and the add are separate steps with no lock, so
                                // rs.Count is read fresh for every combination.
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
        /// Nests tmp4, tmp3, tmp1, tmp2. The sample lists give "!1xa", "!1xb", "!2xa" and "!2xb".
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

                // Swapping the order of the two innermost lists, compared with WorkRule4321,
                // changes only the last two parts of each result: "!1xa" here against "!1ax"
                // there.
                foreach (var x in tmp4)
                {
                    foreach (var by in tmp3)
                    {
                        foreach (var dp in tmp1)
                        {
                            foreach (var id in tmp2)
                            {
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // With maxcnt 3, "!2xb" is the one result left out.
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
        /// The reverse order, nesting tmp4, tmp3, tmp2, tmp1. The sample lists give "!1ax", "!1bx",
        /// "!2ax" and "!2bx".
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

                foreach (var x in tmp4)
                {
                    foreach (var by in tmp3)
                    {
                        foreach (var dp in tmp2)
                        {
                            foreach (var id in tmp1)
                            {
                                // tmp1 supplies the last part here, whereas it comes second in
                                // WorkRule4123.
                                string k = x.keyword + by.keyword + dp.keyword + id.keyword;
                                if (CheckEmpty(k))
                                {
                                    continue;
                                }
                                // The cap works the same as in every other WorkRule: the total
                                // size of rs, checked before each add.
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
        #endregion

        /// <summary>
        /// Returns true for null or "", and false for any other string, including whitespace-only
        /// text such as " ". Every WorkRule uses it to drop combinations whose four parts all
        /// joined to nothing.
        /// </summary>
        public bool CheckEmpty(string key)
        {
            bool rst = false;
            // string.IsNullOrEmpty alone covers both cases, so the first comparison never changes
            // the result.
            if (key == string.Empty || string.IsNullOrEmpty(key))
            {
                rst = true;
            }
            return rst;
        }
    }
}
