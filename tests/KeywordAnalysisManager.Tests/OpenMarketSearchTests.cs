/*
 * Runs an autocomplete search through the stub server, which the constructor installs before each
 * test, and expects exactly three rows, one per market label, in fixed order.
 */
using System.Linq;
using Xunit;

namespace KeywordAnalysisManager.Tests
{
    public class OpenMarketSearchTests
    {
        public OpenMarketSearchTests()
        {
            StubServer.Use();
        }

        [Fact]
        public void AutocompleteGathersTheThreeMarkets()
        {
            var rows = OpenMarketSearch.Search_Autocomplete("캠핑 의", false);

            Assert.Equal(new[] { "지마켓 자동완성|캠핑 의자 추천", "옥션 자동완성|캠핑 의자 추천", "11번가 자동완성|캠핑 의자 추천" },
                rows.Select(x => x.Type + "|" + x.Data));
        }
    }
}
