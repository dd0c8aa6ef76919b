/*
 * Result row: Index and Checked notify on change, RelationKeyword does not, and equality uses
 * RelationKeyword alone. Rows ab with Index 1 and ab with Index 5 are equal, so Distinct keeps the
 * first.
 */
using KeywordAnalysisManager.ViewModel;

namespace KeywordAnalysisManager.Model
{
    public class ResultData : ObservableObject
    {
        private int _Index;
        public int Index
        {
            get { return _Index; }
            set { _Index = value; OnPropertyChanged(); }
        }

        public string RelationKeyword { get; set; }

        private bool _Checked;
        public bool Checked
        {
            get { return _Checked; }
            set { _Checked = value; OnPropertyChanged(); }
        }

        // 같은 조합 키워드는 같은 결과로 봅니다 (Distinct).
        public override bool Equals(object obj)
        {
            return obj is ResultData other && RelationKeyword == other.RelationKeyword;
        }

        public override int GetHashCode()
        {
            // Null keywords hash to 0 and compare equal to each other.
            return RelationKeyword == null ? 0 : RelationKeyword.GetHashCode();
        }
    }
}
