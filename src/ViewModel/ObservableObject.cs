/*
 * Base for notifying objects: OnPropertyChanged raises PropertyChanged with the caller's member
 * name filled in, on every call and without comparing values; with no subscribers nothing happens.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace KeywordAnalysisManager.ViewModel
{
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
