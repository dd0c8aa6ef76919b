using System;

namespace KeywordAnalysisManager.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// 문자열 구분자로 나눕니다. 빈 항목도 그대로 둡니다.
        /// </summary>
        public static string[] strSplit(this string text, string separator)
        {
            return text.Split(new string[] { separator }, StringSplitOptions.None);
        }
    }
}
