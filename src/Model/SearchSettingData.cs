/*
 * Empty class; instances carry no data or behaviour.
 */
namespace KeywordAnalysisManager.Model
{
    public class SearchSettingData
    {
    }
}
