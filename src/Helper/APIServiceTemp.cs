using System.Collections.Generic;

namespace KeywordAnalysisManager.Helper
{
    public class APIServiceTemp
    {
        public APIServiceTemp()
        {
        }

        /// <summary>
        /// Codes 1 to 17 cover the regions, 99 marks the unknown domestic location and 0 marks
        /// outside Korea.
        /// </summary>
        public static Dictionary<string, int> LocationCodes = new Dictionary<string, int>
        {
            { "충청북도" , 16},
            { "충청남도" , 15},
            { "제주특별자치도" , 14},
            { "전라북도" , 13},
            { "전라남도" , 12},
            { "인천광역시" , 11},
            { "울산광역시" , 10},
            { "세종특별자치시" , 17},
            { "서울특별시" , 9},
            { "부산광역시" , 8},
            { "대전광역시" , 7},
            { "대구광역시" , 6},
            { "광주광역시" , 5},
            { "경상북도" , 4},
            { "경상남도" , 3},
            { "경기도" , 2},
            { "강원도" , 1},
            { "국내 - 상세위치 확인불가" , 99},
            { "대한민국 외" , 0},
        };
    }
}
