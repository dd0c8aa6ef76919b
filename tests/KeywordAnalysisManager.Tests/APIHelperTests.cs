/*
 * Checks that the licence service refuses the term request, naming it, and that the update check
 * then reports false.
 */
using KeywordAnalysisManager.Helper;
using Xunit;

namespace KeywordAnalysisManager.Tests
{
    public class APIHelperTests
    {
        /// <summary>
        /// xUnit builds a fresh instance for each test, so StubServer.Use runs before every test
        /// here.
        /// </summary>
        public APIHelperTests()
        {
            StubServer.Use();
        }

        [Fact]
        public void TheLicenceServiceRefusesAndNamesTheRequest()
        {
            var answer = APIHelper.GETTerm();

            Assert.Equal("N", (string)answer["result"]);
            Assert.Contains("getTerm", (string)answer["message"]);
            Assert.False(APIHelper.CheckUpdate("Ver.1.0"));
        }
    }
}
