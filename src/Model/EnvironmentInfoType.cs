/*
 * Settings record: two flags, four strings and FileReceivePath, which defaults to FileReceive
 * under the application base directory.
 */
using System;

namespace KeywordAnalysisManager.Model
{
    public class EnvironmentInfoType
    {
        public bool LoginIDSaveFlag { get; set; }
        public bool AutoLogin { get; set; }
        public string Guid { get; set; }
        public string LoginID { get; set; }
        public string LoginPassword { get; set; }
        public string FileReceivePath { get; set; } = AppDomain.CurrentDomain.BaseDirectory + "FileReceive";
    }
}
