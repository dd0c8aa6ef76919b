using System;
using System.Collections.Generic;
using System.Linq;

namespace KeywordAnalysisManager.Model
{
    public static class ListExtensions
    {
        /// <summary>
        /// 각 항목을 복사한 새 리스트를 반환합니다.
        /// </summary>
        public static List<T> Clone<T>(this List<T> list) where T : ICloneable
        {
            return list.Select(x => (T)x.Clone()).ToList();
        }
    }
}
