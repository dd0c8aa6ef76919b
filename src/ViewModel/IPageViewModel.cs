/*
 * Member-less interface; implementing it adds no behaviour.
 */
namespace KeywordAnalysisManager.ViewModel
{
    public interface IPageViewModel
    {
    }
}
