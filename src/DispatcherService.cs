using System;
using System.Windows;
using System.Windows.Threading;

namespace KeywordAnalysisManager
{
    public static class DispatcherService
    {
        /// <summary>
        /// WPF 애플리케이션의 디스패처에서 실행합니다. 이미 그 스레드라면 바로 실행합니다.
        /// </summary>
        public static void Invoke(Action action)
        {
            Dispatcher dispatcher = Application.Current.Dispatcher;
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }
    }
}
