using Microsoft.Win32;

namespace KeywordAnalysisManager
{
    public class Module_Registry
    {
        /// <summary>
        /// HKEY_CURRENT_USER\path 의 key 값을 읽습니다. 없으면 defaultValue 를 반환합니다.
        /// </summary>
        public static object ReadRegKey(string path, string key, object defaultValue)
        {
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(path))
            {
                if (rk == null) return defaultValue;
                return rk.GetValue(key, defaultValue);
            }
        }
    }
}
