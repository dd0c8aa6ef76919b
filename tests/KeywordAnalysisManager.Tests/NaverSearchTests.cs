/*
 * Calls NaverSearch's related-search, autocomplete, ad-report and shopping lookups after
 * StubServer.Use and checks the ChildData rows each returns. Rows flattens each row to
 * Type|Data|Data2|Data3, so one string pins all four fields. PC and mobile modes are expected to
 * give the same rows except in the ad report.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using KeywordAnalysisManager.Model;
using Xunit;

namespace KeywordAnalysisManager.Tests
{
    public class NaverSearchTests
    {
        // The account of stubs/accounts.tsv
        private const string ApiKey = "0100000000stubaccesslicense";
        private const string SecretKey = "AQAAAAAstubsecretkey==";
        private const string CustomerId = "1234567";

        public NaverSearchTests()
        {
            StubServer.Use();
        }

        private static string[] Rows(List<ChildData> rows)
        {
            return rows.Select(x => string.Join("|", x.Type, x.Data, x.Data2, x.Data3)).ToArray();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RelationReadsTheRelatedSearchesOfEachKeyword(bool mobile)
        {
            // Only Data is set; it holds the keyword to look up.
            var keywords = new List<ChildData> { new ChildData { Data = "노트북" }, new ChildData { Data = "텀블러" } };

            var rows = NaverSearch.Search_Relation(keywords, 2, mobile, 0);

            // 노트북 yields four related searches and 텀블러 one, each typed 2차연관 with Data2 and Data3
            // left empty.
            Assert.Equal(new[] { "2차연관|노트북가방||", "2차연관|노트북거치대||", "2차연관|게이밍노트북||", "2차연관|노트북파우치||", "2차연관|텀블러세척솔||" }, Rows(rows));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AutocompleteReadsTheSuggestions(bool mobile)
        {
            var rows = NaverSearch.Search_Autocomplete("캠핑", mobile);

            // The first suggestion is the query itself, and suggestions may contain spaces.
            Assert.Equal(new[] { "자동완성|캠핑||", "자동완성|캠핑의자||", "자동완성|캠핑용품||", "자동완성|캠핑테이블||", "자동완성|캠핑 의자 추천||" }, Rows(rows));
        }

        [Fact]
        public void AdReportGivesPcAndMobileCountsOrMobileOnlyAndWaitsOutTheRateLimit()
        {
            // The query's space is gone from the rows, which put the keyword in Type and two
            // counts, 12800 and 45600, in Data and Data2.
            var pc = NaverSearch.Search_AdReport("텀 블러", ApiKey, SecretKey, CustomerId);
            Assert.Equal(new[] { "텀블러|12800|45600|", "텀블러세척솔|10|10|" }, Rows(pc));

            // Asked again within a second: the service answers 429 and the search waits and asks again.
            var watch = Stopwatch.StartNew();
            // In mobile-only mode Data holds 45600, the second count of the PC call, and Data2
            // stays empty.
            var mobile = NaverSearch.Search_AdReport("텀블러", ApiKey, SecretKey, CustomerId, true);
            // At least 3000 ms shows the search waited before asking again rather than failing.
            Assert.True(watch.ElapsedMilliseconds >= 3000);
            Assert.Equal(new[] { "텀블러|45600||", "텀블러세척솔|10||" }, Rows(mobile));
        }

        [Fact]
        public void AdReportGivesTheXRowWhenTheServiceRefusesTheKey()
        {
            // A wrong secret key yields one row: the keyword in Type and X in all three other
            // fields.
            var rows = NaverSearch.Search_AdReport("텀블러", ApiKey, "wrong secret", CustomerId);

            Assert.Equal(new[] { "텀블러|X|X|X" }, Rows(rows));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ShoppingReadsTitleCategoryAndAdMark(bool mobile)
        {
            // Data3 marks each result O or X; the two expected rows hold one of each.
            var rows = NaverSearch.Search_Shopping("캠핑의자", mobile);

            Assert.Equal(new[]
            {
                "캠핑의자|초경량 캠핑의자 접이식 릴렉스체어|스포츠/레저>캠핑>캠핑가구>캠핑의자|O",
                "캠핑의자|캠핑의자 하이백 2개 세트|스포츠/레저>캠핑>캠핑가구>캠핑의자|X",
            }, Rows(rows));
        }
    }
}
