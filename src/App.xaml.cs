/*
 * Startup runs in a fixed order: Module_Main.ReadEnvironmentInfo, then the Exception folder under
 * StartupPath, then the main window, stored in Module_Main._MainWindow and shown.
 */
using System.IO;
using System.Windows;

namespace KeywordAnalysisManager
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            Module_Main.ReadEnvironmentInfo();
            // SaveExceptionMessage 가 예외 내용을 저장하는 폴더
            Directory.CreateDirectory(Module_Main.StartupPath + "\\Exception");

            Module_Main._MainWindow = new MainWindow();
            Module_Main._MainWindow.Show();
        }
    }
}
