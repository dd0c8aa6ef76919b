/*
 * Stand-in for the payment window of the sign-in and licence service. The real window shows the
 * service's payment page, which can't be had here: this one only shows the price it is given and
 * closes with a button. It takes no payment and changes no licence state.
 */
using System.Windows;

namespace KeywordAnalysisManager.WindowView
{
    public partial class Win_ZeroPayView : Window
    {
        public Win_ZeroPayView(int price)
        {
            InitializeComponent();
            Price_Label.Text = $"결제 금액: {price:N0}원";
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
