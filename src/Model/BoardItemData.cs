/*
 * Five string properties with a b_ prefix; no parsing or validation, so numbers and dates stay
 * text.
 */
namespace KeywordAnalysisManager.Model
{
    public class BoardItemData
    {
        public string b_idx { get; set; }
        public string b_title { get; set; }
        public string b_contents { get; set; }
        public string b_regdate { get; set; }
        public string b_hits { get; set; }
    }
}
