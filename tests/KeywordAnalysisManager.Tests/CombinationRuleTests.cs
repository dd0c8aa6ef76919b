/*
 * Tests the keyword-combination rules of OnlineKeywordSuffleViewModel, where each WorkRule method
 * joins one word from each list it gets and appends ResultData rows to a shared list. The fixture
 * builds the view model without its constructor and fills the four target collections from the
 * lists a to d. The tests fix the nesting order, the maxcnt cap on the shared list, the skipping
 * of empty joins, the early return when a target collection is empty, and the dropping of repeats
 * with Distinct.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using KeywordAnalysisManager.Model;
using KeywordAnalysisManager.ViewModel;
using Xunit;

namespace KeywordAnalysisManager.Tests
{
    public class CombinationRuleTests
    {
        private readonly OnlineKeywordSuffleViewModel viewModel;
        private readonly List<KeywordData> a = Keywords("a1", "a2");
        private readonly List<KeywordData> b = Keywords("b");
        private readonly List<KeywordData> c = Keywords("c1", "c2");
        private readonly List<KeywordData> d = Keywords("d");

        public CombinationRuleTests()
        {
            // The constructor reads Module_Main, which Mono can't load (it holds WPF windows).
            viewModel = (OnlineKeywordSuffleViewModel)FormatterServices.GetUninitializedObject(typeof(OnlineKeywordSuffleViewModel));
            // GetUninitializedObject leaves every field at its default, so these four collections
            // are the only state the fixture sets; each copies its list's items.
            viewModel.TargetKeywordsA = new ObservableCollection<KeywordData>(a);
            viewModel.TargetKeywordsB = new ObservableCollection<KeywordData>(b);
            viewModel.TargetKeywordsC = new ObservableCollection<KeywordData>(c);
            viewModel.TargetKeywordsD = new ObservableCollection<KeywordData>(d);
        }

        private static List<KeywordData> Keywords(params string[] words)
        {
            // Index counts from 1 in list order and every keyword starts Checked, e.g.
            // Keywords("a1", "a2") gives indexes 1 and 2.
            return words.Select((word, i) => new KeywordData { Index = i + 1, keyword = word, Checked = true }).ToList();
        }

        private static string[] Texts(List<ResultData> results)
        {
            return results.Select(x => x.RelationKeyword).ToArray();
        }

        [Fact]
        public void RulesJoinTheirPartsInTheirOwnOrderWithTheFirstListVaryingSlowest()
        {
            var results = new List<ResultData>();
            // The first list c varies slowest: c1 pairs with a1 and then a2 before c2 starts, and
            // words are joined with no separator.
            viewModel.WorkRule31(c, a, 100, results);
            Assert.Equal(new[] { "c1a1", "c1a2", "c2a1", "c2a2" }, Texts(results));

            results.Clear();
            viewModel.WorkRule143(a, d, c, 100, results);
            Assert.Equal(new[] { "a1dc1", "a1dc2", "a2dc1", "a2dc2" }, Texts(results));

            results.Clear();
            // The single-word lists d and b add the same text to every row, so only c and a vary,
            // giving 2 × 1 × 2 × 1 = 4 rows.
            viewModel.WorkRule3412(c, d, a, b, 100, results);
            Assert.Equal(new[] { "c1da1b", "c1da2b", "c2da1b", "c2da2b" }, Texts(results));
        }

        [Fact]
        public void MaxcntCapsTheSharedListAndEmptyJoinsAreSkippedWithoutCounting()
        {
            var results = new List<ResultData> { new ResultData { RelationKeyword = "earlier" } };
            // The list already holds one row, so with maxcnt 2 only a1b fits and a2b is never
            // added.
            viewModel.WorkRule12(a, b, 2, results);
            Assert.Equal(new[] { "earlier", "a1b" }, Texts(results));

            results = new List<ResultData>();
            // The join of four empty words is skipped and not counted, so "x" still fits under
            // maxcnt 1.
            viewModel.WorkRule2134(Keywords("", "x"), Keywords(""), Keywords(""), Keywords(""), 1, results);
            Assert.Equal(new[] { "x" }, Texts(results));
        }

        [Fact]
        public void RuleReturnsAtOnceWhenOneOfItsTargetListsIsEmpty()
        {
            // Only the view model's D collection is emptied; the list d passed below still holds
            // "d", so the empty results come from the target collection, not the argument.
            viewModel.TargetKeywordsD.Clear();
            var results = new List<ResultData>();

            viewModel.WorkRule4(d, 100, results);
            viewModel.WorkRule241(b, d, a, 100, results);
            viewModel.WorkRule1234(a, b, c, d, 100, results);
            Assert.Empty(results);

            // WorkRule123 uses no D list, so it still yields 2 × 1 × 2 = 4 rows.
            viewModel.WorkRule123(a, b, c, 100, results);
            Assert.Equal(4, results.Count);
        }

        [Fact]
        public void RepeatedCombinationsAreDroppedAsWorkStartDoes()
        {
            var results = new List<ResultData>();
            // The joins are ab, abb, a and then ab again; the test expects Distinct to drop that
            // repeat while keeping first-seen order.
            viewModel.WorkRule12(Keywords("ab", "a"), Keywords("", "b"), 100, results);

            Assert.Equal(new[] { "ab", "abb", "a" }, Texts(results.Distinct().ToList()));
        }
    }
}
