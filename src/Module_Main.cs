using KeywordAnalysisManager.Model;
using KeywordAnalysisManager.WindowView;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using Application = System.Windows.Forms.Application;
#pragma warning disable

namespace KeywordAnalysisManager
{
    public class Module_Main
    {
#region "윈도우"

        // 메인, 서브 윈도우
        public static Window _MainWindow { get; set; } = null;
        public static Window _SubWindow { get; set; } = null;
        public static Window _ExtendWindow { get; set; } = null;

#endregion

#region "변수"


        public static string StartupPath { get; set; } = Application.StartupPath;
#if RELEASE
        public static string HomePageUrl { get; set; } = string.Empty;
#elif DEBUG
        public static string HomePageUrl { get; set; } = string.Empty;
#endif        

        public static string TempPath { get; set; } = "\\Temp";

        public static readonly string REGPATH = "Software\\AlnoLor\\KeywordAnalysisManager";        

        public static EnvironmentInfoType EnvironmentInfo = new EnvironmentInfoType();

        public static MyInfo MyInfo = new MyInfo();

        public static DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
        public static byte[] DESKey = Encoding.ASCII.GetBytes("ABCDEFGH");

        public static readonly string ProductName = "키워드조합기";
        public static readonly string ApplicationName = "키워드조합기";

        public static bool messagebox = false;
        public static bool IsFirst = false;

        public static bool IsLogin = false;

        public static bool IsWorkStop = false;
        public static bool IsPay = false;
        public static string userName = "";
        public static string startDateTime = "";
        public static string endDateTime = "";
        public static string pay_key = "";
        public static string product_Price = "0";
        public static string displayProductPrice = "0";

#endregion

#region "쓰레드"

        public static System.Threading.Thread loginThread = null;
        public static System.Threading.Thread workThread = null;
        public static System.Threading.Thread fileThread = null;
        public static System.Threading.Thread saveThread = null;
        public static System.Threading.Thread loadThread = null;
        public static System.Threading.Thread noticeThread = null;
		#endregion

		#region "함수"

		public static string hdd() {
			ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"C:\"");
			disk.Get();
			return disk["VolumeSerialNumber"].ToString();
		}

		public static void SaveExceptionMessage(string text)
        {
            try
            {
                Debug.WriteLine($"SaveExceptionMessage::{text}");

                File.WriteAllBytes(StartupPath + "\\Exception\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", Encoding.UTF8.GetBytes(text));
            }
            catch
            {
            }
        }

        /// <summary>
        /// 메세지 박스 표시 함수
        /// </summary>
        /// <param name="Title">타이틀</param>
        /// <param name="Prompt">내용</param>
        /// <param name="Data">예외내용</param>
        /// <param name="OwnerWindow">표시될 윈도우</param>
        public static void ShowMessageBox(string Title, string Prompt, string Data = null, Window OwnerWindow = null)
        {
            // 예외내용이 있을경우 파일로 저장함
            if (!string.IsNullOrEmpty(Data))
                SaveExceptionMessage(Data);
            try
            {

                Win_MessageBox win = new Win_MessageBox()
                {
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };
                if (string.IsNullOrEmpty(Title))
                    win.Title = ProductName;
                else
                    win.Title = Title;

                if (!string.IsNullOrEmpty(Title))
                    win.Label_Title.Content = Title;
                if (string.IsNullOrEmpty(win.Label_Title.Content.ToString()))
                    win.Label_Title.Content = ProductName;

                string[] strResult = Prompt.Split('\n');
                if (strResult.Length == 1)
                {
                    win.Description_Label1.Text = strResult[0];
                }
                else
                {
                    win.Description_Label1.Text = Prompt;
                }

                win.Topmost = true;
                win.ShowDialog();
            }
            catch
            {
				_MainWindow.Dispatcher.Invoke(() => {
                    try
                    {
						System.Windows.Forms.MessageBox.Show($"{Prompt}");
					}
					catch (OutOfMemoryException)
					{
						System.Windows.Forms.MessageBox.Show($"{Prompt}");
					}
                });
			}
        }

        public static void ShowMessageBoxYesNo(string Title, string Prompt, string Data = null, Window OwnerWindow = null)
        {
            // 예외내용이 있을경우 파일로 저장함
            if (!string.IsNullOrEmpty(Data))
                SaveExceptionMessage(Data);
            try
            {
                Win_MessageBoxYesNo win = new Win_MessageBoxYesNo();
                if (OwnerWindow != null)
                    win.Owner = OwnerWindow;
                else if (_MainWindow != null)
                    win.Owner = _MainWindow;
                else
                    win.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                if (string.IsNullOrEmpty(Title))
                    win.Title = ProductName;
                else
                    win.Title = Title;

                if (!string.IsNullOrEmpty(Title))
                    win.Label_Title.Content = Title;
                if (string.IsNullOrEmpty(win.Label_Title.Content.ToString()))
                    win.Label_Title.Content = ProductName;

                string[] strResult = Prompt.Split('\n');
                if (strResult.Length == 1)
                {
                    win.Description_Label1.Text = strResult[0];
                }
                else
                {
                    win.Description_Label1.Text = Prompt;
                }

                win.Topmost = true;
                win.ShowDialog();
            }
            catch (Exception)
            {
                _MainWindow.Dispatcher.Invoke(() => {
                    System.Windows.Forms.MessageBox.Show($"{Prompt}");
                });
            }
        }

        /// <summary>
        /// DES로 텍스트 암호화
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static string EncryptData(string Data)
        {
            if (Data.Length == 0)
                return "";
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, new DESCryptoServiceProvider().CreateEncryptor(DESKey, DESKey), CryptoStreamMode.Write);
                byte[] plainContentBytes = Encoding.UTF8.GetBytes(Data);
                cryptoStream.Write(plainContentBytes, 0, plainContentBytes.Length);
                cryptoStream.FlushFinalBlock();
                cryptoStream.Dispose();
                return Convert.ToBase64String(memoryStream.ToArray());

            }
            catch (Exception e)
            {
                ShowMessageBox("KeywordAnalysisManager", "데이터 암호화중 문제가 발생하였습니다. 잠시후 다시 시도해주세요.", e.ToString());
                return "";
            }
        }

        /// <summary>
        /// DES
        /// 텍스트 암호화 복호화
        /// 복호화
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static string DecryptData(string Data)
        {
            if (Data.Length == 0)
                return "";
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, DES.CreateDecryptor(), CryptoStreamMode.Write);
                byte[] bytEncrypted = Convert.FromBase64String(Data);
                cryptoStream.Write(bytEncrypted, 0, bytEncrypted.Length);
                cryptoStream.FlushFinalBlock();
                cryptoStream.Dispose();
                return Encoding.UTF8.GetString(memoryStream.GetBuffer()).Replace("\0", "");
            }
            catch (Exception e)
            {
                ShowMessageBox("KeywordAnalysisManager", "데이터 복호화중 문제가 발생하였습니다. 잠시후 다시 시도해주세요.", e.ToString());
                return "";
            }
        }

        // 파일 암호화
        private void EncryptFile(string inputFile, string outputFile)
        {
            try
            {
                DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
                using (FileStream fsEncrypted = new FileStream(outputFile, FileMode.Create))
                using (CryptoStream cryptostream = new CryptoStream(fsEncrypted,
                    DES.CreateEncryptor(DESKey, DESKey),
                    CryptoStreamMode.Write))
                using (FileStream fsInput = new FileStream(inputFile, FileMode.Open))
                {
                    int data;
                    while ((data = fsInput.ReadByte()) != -1)
                        cryptostream.WriteByte((byte)data);
                    fsInput.Close();
                    cryptostream.Close();
                    fsEncrypted.Close();
                }
            }

            catch
            {
                System.Windows.MessageBox.Show("Encryption failed!", "Error");
            }
        }

        //파일 원상 복구
        private void DecryptFile(String inputFile, String outputFile)
        {
            using (FileStream fsInput = new FileStream(inputFile, FileMode.Open))
            using (CryptoStream cryptostream = new CryptoStream(fsInput, DES.CreateDecryptor(), CryptoStreamMode.Read))
            using (FileStream fsDecrypted = new FileStream(outputFile, FileMode.Create))
            {
                int data;
                while ((data = cryptostream.ReadByte()) != -1)
                    fsDecrypted.WriteByte((byte)data);
                fsDecrypted.Close();
                cryptostream.Close();
                fsInput.Close();
            }
        }



        private void DecryptLargeString(string Data)
        {
        }

#region PC 정보 관련
        
        /// <summary>
        /// 컴퓨터 이름 반환
        /// </summary>
        /// <returns></returns>
        public static string GetPCInfo()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// MD5 암호화
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static string MD5Encode(string Data)
        {
            HashAlgorithm hashAlgorithm;
            byte[] bytes;
            hashAlgorithm = new MD5CryptoServiceProvider();
            bytes = hashAlgorithm.ComputeHash(Encoding.Default.GetBytes(Data));
            return Convert.ToBase64String(bytes);
        }

#endregion

#region 윈도우
        public static void WindowClose(Window window)
        {
            if (window != null && window != _MainWindow)
            {
                if (window == _SubWindow)
                    _SubWindow.Dispatcher.Invoke(() => {
                        window.Close();
                    });
                if (window == _ExtendWindow)
                    _ExtendWindow.Dispatcher.Invoke(() => {
                        window.Close();
                    });
            }

            if (window == _MainWindow)
            {
                _MainWindow.Hide();
                Debug.WriteLine($"WindowClose_MainWindow.WindowState::{_MainWindow.WindowState}");
            }
            if (window == _SubWindow)
            {
                _SubWindow = null;
            }
            if (window == _ExtendWindow)
            {
                _ExtendWindow = null;
            }
        }

        public static void WindowRestore(Window window)
        {
            if (_MainWindow.WindowState == WindowState.Normal)
            {
                _MainWindow.WindowState = WindowState.Maximized;
            }
            else
            {
                _MainWindow.WindowState = WindowState.Normal;
            }
        }

        public static void WindowMinimize(Window window)
        {
            window.WindowState = WindowState.Minimized;
        }
#endregion

#region 웹 관련
        /// <summary>
        /// 홈페이지 열기
        /// </summary>
        public static void OpenHomePage()
        {
            try
            {
                Process.Start(HomePageUrl);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 중복 실행 감지
        /// </summary>
        /// <returns></returns>
        public static bool GetOverlapStatus()
        {
            try
            {
                Process[] tmpProcessName = Process.GetProcessesByName(System.Windows.Forms.Application.ProductName);
                if (tmpProcessName.GetLength(0) > 1)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                SaveExceptionMessage(e.ToString());
                return true;
            }
        }
#endregion

        /// <summary>
        /// HKEY_LOCAL_MACHINE Root Key에서 값 읽어오기
        /// </summary>
        /// <param name="path">SubKey</param>
        /// <param name="key">얻고싶은 key값 </param>
        /// <returns></returns>
        public static string HKLM_GetString(string path, string key)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(path);
                if (rk == null) return "";
                return (string)rk.GetValue(key);
            }
            catch
            {
                return "";
            }
        }
        public static string FriendlyName()
        {
            return HKLM_GetString(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName");
        }

        /// <summary>
        /// 스트림 읽기
        /// </summary>
        /// <param name="data"></param>
        /// <param name="blockSize"></param>
        /// <returns></returns>
        public static async Task<string> ReadStreamAsync(Stream data, int blockSize = 4096)
        {
            var buffer = new char[blockSize];
            var builder = new StringBuilder();

            // Read stream asynchronously and in blocks
            using (var reader = new StreamReader(data))
            {
                while (!reader.EndOfStream)
                {
                    int charsRead = await reader.ReadAsync(buffer, 0, blockSize).ConfigureAwait(false);
                    builder.Append(buffer, 0, charsRead);
                }
            }

            return builder.ToString();
        }

        public static long CurrentMemoryUsagePercent()
        {
            ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            int Memoryresult = 0;
            foreach (ManagementObject mo in moc)
            {
                long TotalVisibleMemory = long.Parse(mo["TotalVisibleMemorySize"].ToString());
                long FreePhysicalMemory = long.Parse(mo["FreePhysicalMemory"].ToString());

                long UsageMemory = TotalVisibleMemory - FreePhysicalMemory;
                Memoryresult = (int)(100 * UsageMemory / TotalVisibleMemory);
            }
            return Memoryresult;
        }

        /// <summary>
        /// 가용 메모리 반환
        /// </summary>
        /// <returns></returns>
        public static long GetFreePhysicalMemory()
        {
            ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                return long.Parse(mo["FreePhysicalMemory"].ToString());
            }
            return 0;
        }

        /// <summary>
        /// HDD + UUID 조합 값 반환
        /// </summary>
        /// <returns></returns>
        public static string GetHdd()
        {
            try
            {
                ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"C:\"");
                disk.Get();
                return disk["VolumeSerialNumber"].ToString() + GetUUID();
            }
            catch (Exception e)
            {
                SaveExceptionMessage(e.ToString());
                return String.Empty;
            }
        }

        /// <summary>
        /// UUID 값 반환
        /// </summary>
        /// <returns></returns>
        public static string GetUUID()
        {
            try
            {
                Process process = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = "CMD.exe";
                startInfo.Arguments = @"/C wmic csproduct get UUID";
                startInfo.CreateNoWindow = true;
                process.StartInfo = startInfo;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;

                process.Start();
                process.WaitForExit();
                string result = process.StandardOutput.ReadToEnd().Trim().Replace("UUID", "").Trim().Replace("-", "").Trim();
                return result;
            }
            catch (Exception e)
            {
                SaveExceptionMessage(e.ToString());
                return String.Empty;
            }
        }

        /// <summary>
        /// API 키 저장해놓은 파일 모두 불러옴
        /// </summary>
        /// <returns></returns>
        public static JObject LoadAPIKey()
        {
            try
            {
                if (File.Exists(Application.StartupPath + $"\\SaveAPIKeys.json"))
                    return JObject.Parse(File.ReadAllText(Application.StartupPath + $"\\SaveAPIKeys.json"));
                else
                    return new JObject();
            }
            catch
            {
                return new JObject();
            }
        }

        public static void SaveAPIKey(string CustomerID, string AccessLicense, string SecretKey)
        {
            try
            {
                JObject jObject = new JObject(
                    new JProperty("CustomerID", CustomerID),
                    new JProperty("AccessLicense", AccessLicense),
                    new JProperty("SecretKey", SecretKey)
                    );

                File.WriteAllText(Application.StartupPath + $"\\SaveAPIKeys.json", jObject.ToString(), new UTF8Encoding(true));
            }
            catch(Exception e)
            {
                Debug.WriteLine(e.ToString());
                Module_Main.ShowMessageBox(null, "API자동저장중 문제가 발생하였습니다. 백신이 켜져있는지 확인후 재시도 해주세요.");
            }
        }

        public static JObject LoadDefaultSettingData(string FileName)
        {
            try
            {
                if (File.Exists(Application.StartupPath + $"\\{FileName}.json"))
                    return JObject.Parse(File.ReadAllText(Application.StartupPath + $"\\{FileName}.json"));
                else
                    return new JObject();
            }
            catch
            {
                return new JObject();
            }
        }

        public static void SaveDefaultSettingData(JObject jObject, string FileName)
        {
            try
            {
                File.WriteAllText(Application.StartupPath + $"\\{FileName}.json", jObject.ToString(), new UTF8Encoding(true));
            }
            catch
            {
                Module_Main.ShowMessageBox(null, "세팅값 저장중 문제가 발생하였습니다. 백신이 켜져있는지 확인후 재시도 해주세요.");
            }
            
        }

        public static List<KeywordData> LoadKeywordData(string FileName)
        {
            try
            {
                if (File.Exists(Application.StartupPath + $"\\{FileName}.json"))
                    return JsonConvert.DeserializeObject<List<KeywordData>>(File.ReadAllText(Application.StartupPath + $"\\{FileName}.json"));
                else
                    return new List<KeywordData>();
            }
            catch
            {
                return new List<KeywordData>();
            }
        }

        public static void SaveKeywordData(List<KeywordData> keywordDatas, string FileName)
        {
            try
            {
                File.WriteAllText(Application.StartupPath + $"\\{FileName}.json", JsonConvert.SerializeObject(keywordDatas), new UTF8Encoding(true));
            }
            catch
            {
                Module_Main.ShowMessageBox(null, "세팅값 저장중 문제가 발생하였습니다. 백신이 켜져있는지 확인후 재시도 해주세요.");
            }
        }

        public static List<SearchSettingData> LoadSearchSettingData()
        {
            try
            {
                if (File.Exists(Application.StartupPath + $"\\SearchSettingData.json"))
                    return JsonConvert.DeserializeObject<List<SearchSettingData>>(File.ReadAllText(Application.StartupPath + $"\\SearchSettingData.json"));
                else
                    return new List<SearchSettingData>();
            }
            catch
            {
                return new List<SearchSettingData>();
            }
        }

        public static void SaveSearchSettingData(List<SearchSettingData> SearchOptionDatas)
        {
            try
            {
                File.WriteAllText(Application.StartupPath + $"\\SearchSettingData.json", JsonConvert.SerializeObject(SearchOptionDatas), new UTF8Encoding(true));
            }
            catch
            {
                Module_Main.ShowMessageBox(null, "세팅값 저장중 문제가 발생하였습니다. 백신이 켜져있는지 확인후 재시도 해주세요.");
            }
        }

        public static void UsingDispatcherMsgBox(string text)
        {
            DispatcherService.Invoke(() => {
                ShowMessageBox("", text);
            });
        }

        public static void YesNo(string Type)
        {
            if (Type == "No")
                messagebox = false;
            if (Type == "Yes")
                messagebox = true;
        }

        public static void ReadEnvironmentInfo()
        {
            try
            {
                EnvironmentInfo.LoginIDSaveFlag = (bool)bool.Parse(Module_Registry.ReadRegKey(REGPATH, "LoginIDSaveFlag", true).ToString());
                EnvironmentInfo.AutoLogin = (bool)bool.Parse(Module_Registry.ReadRegKey(REGPATH, "AutoLogin", false).ToString());

                EnvironmentInfo.Guid = (string)Module_Registry.ReadRegKey(REGPATH, "GUID", Guid.NewGuid().ToString());
                EnvironmentInfo.LoginIDSaveFlag = (bool)bool.Parse(Module_Registry.ReadRegKey(REGPATH, "LoginIDSaveFlag", true).ToString());
                DES.Key = DESKey;
                DES.IV = DESKey;
                EnvironmentInfo.LoginID = (string)Module_Registry.ReadRegKey(REGPATH, "LoginID", "");
                EnvironmentInfo.LoginPassword = DecryptData((string)Module_Registry.ReadRegKey(REGPATH, "LoginPassword", ""));

                Directory.CreateDirectory(EnvironmentInfo.FileReceivePath);
            }
            catch (Exception)
            {
            }
        }
#endregion

        public static string ContentToHtml(string text)
        {
            string HTML_TAG_PATTERN = "<[^>]+>|&nbsp;|&gt;";
            string result = Regex.Replace(text, HTML_TAG_PATTERN, match => {
                if (match.Value == "&nbsp;")
                {
                    return " ";
                }
                else if(match.Value == "</p>")
                {
                    return "\n";
                }
                else if (match.Value == "&gt;")
                {
                    return ">";
                }
                else return string.Empty;
            });

            return result;
        }
    }
}
