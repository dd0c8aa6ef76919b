/*
 * Four settable strings, Type, Data, Data2 and Data3, with no behaviour.
 */
namespace KeywordAnalysisManager.Model
{
    public class ChildData
    {
        public string Type { get; set; }
        public string Data { get; set; }
        public string Data2 { get; set; }
        public string Data3 { get; set; }
    }
}
