/*
 * Seven string properties; price and the three date fields are text, not numbers or dates.
 */
namespace KeywordAnalysisManager.Model
{
    public class PurchageData
    {
        public string Method { get; set; }
        public string Price { get; set; }
        public string ProductName { get; set; }
        public string RegDate { get; set; }
        public string StartRegDate { get; set; }
        public string ExpireRegDate { get; set; }
        public string Option { get; set; }
    }
}
