/*
 * Eight string properties; dates, codes and period are all kept as text with no parsing.
 */
namespace KeywordAnalysisManager.Model
{
    public class MyInfo
    {
        public string userId { get; set; }
        public string userPwd { get; set; }
        public string user_Name { get; set; }
        public string start_datetime { get; set; }
        public string expire_datetime { get; set; }
        public string memCode { get; set; }
        public string uniqCode { get; set; }
        public string period { get; set; }
    }
}
