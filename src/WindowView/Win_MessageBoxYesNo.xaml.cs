using System.ComponentModel;
using System.Windows;

namespace KeywordAnalysisManager.WindowView
{
    /// <summary>
    /// 예/아니오 버튼으로만 닫히는 확인 창. 답은 Module_Main.messagebox 에 남습니다.
    /// </summary>
    public partial class Win_MessageBoxYesNo : Window
    {
        private bool answered = false;

        public Win_MessageBoxYesNo()
        {
            InitializeComponent();
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            Answer("Yes");
        }

        private void Button_No_Click(object sender, RoutedEventArgs e)
        {
            Answer("No");
        }

        private void Answer(string type)
        {
            Module_Main.YesNo(type);
            answered = true;
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // 버튼으로 답하기 전에는 닫히지 않습니다 (Alt+F4 등).
            e.Cancel = !answered;
            base.OnClosing(e);
        }
    }
}
