/*
 * Code-behind that subscribes to the view model's ScrollToBottomRequested and scrolls ResultList
 * to its last item.
 */
using System.Windows;
using KeywordAnalysisManager.ViewModel;

namespace KeywordAnalysisManager
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            ((OnlineKeywordSuffleViewModel)DataContext).ScrollToBottomRequested += ScrollResultToBottom;
        }

        private void ScrollResultToBottom()
        {
            // An empty list is left alone, since Items[Count - 1] would fail.
            if (ResultList.Items.Count > 0)
                ResultList.ScrollIntoView(ResultList.Items[ResultList.Items.Count - 1]);
        }
    }
}
