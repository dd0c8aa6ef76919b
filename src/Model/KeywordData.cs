/*
 * Keyword row whose Index and Checked raise PropertyChanged when set; keyword does not, so a
 * binding is not told when it changes.
 */
using System;
using KeywordAnalysisManager.ViewModel;

namespace KeywordAnalysisManager.Model
{
    public class KeywordData : ObservableObject, ICloneable
    {
        private int _Index;
        public int Index
        {
            get { return _Index; }
            set { _Index = value; OnPropertyChanged(); }
        }

        public string keyword { get; set; }

        private bool _Checked;
        public bool Checked
        {
            get { return _Checked; }
            set { _Checked = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Returns a new instance, with no subscribers, holding the same three values.
        /// </summary>
        public object Clone()
        {
            return new KeywordData() { Index = Index, keyword = keyword, Checked = Checked };
        }
    }
}
