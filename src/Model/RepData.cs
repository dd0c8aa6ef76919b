/*
 * Untyped Data payload with a Msg text and two flags.
 */
namespace KeywordAnalysisManager.Model
{
    public class RepData
    {
        public object Data { get; set; }
        public string Msg { get; set; }
        public bool IsExcept { get; set; }
        public bool Abort { get; set; }
    }
}
