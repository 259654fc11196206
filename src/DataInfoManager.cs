using Microsoft.Win32;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace StartFamily
{
    class DataInfoManager
    {
		[DllImport("kernel32.dll")]
		public static extern int GetUserDefaultUILanguage();
		[DllImport("kernel32")]
		public static extern long WritePrivateProfileString(string section, string key, string val, string filepath);
		[DllImport("kernel32")]
		public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retval, int size, string filePath);

		/// <summary>
		/// Root of every relative path in this class; it stays empty until DataInit assigns it.
		/// </summary>
		public static string m_strDataDirectory = "";

		public static void DataInit()
        {
			m_strDataDirectory = Directory.GetCurrentDirectory();
			if (!Directory.Exists(m_strDataDirectory))
			{
				Directory.CreateDirectory(m_strDataDirectory);
			}
		}

		public static string GetConfig(string strDesc)
		{
			if (string.IsNullOrEmpty(strDesc))
			{
				return null;
			}
			string path = DataInfoManager.m_strDataDirectory + "\\PCConfig.INI";
			if (!File.Exists(path))
            {
				// Seeding the defaults means a first read of AutoBackupStart returns "0" instead
				// of an empty string.
				FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
				StreamWriter streamWriter = new StreamWriter(fileStream);
				streamWriter.WriteLine("[BackupTime]");
				streamWriter.WriteLine("AutoBackupStart=0");
				streamWriter.WriteLine("AutoBackupEnd=24");
				streamWriter.Close();
				fileStream.Close();
            }
			StringBuilder stringBuilder = new StringBuilder(500);
			// With a 500-character buffer, at most 499 characters come back, and a missing key
			// yields "".
			DataInfoManager.GetPrivateProfileString("BackupTime", strDesc, "", stringBuilder, 500, path);
			return stringBuilder.ToString();
		}

		public static void ModifyConfig(string strDesc, string BackupTime)
		{
			if (string.IsNullOrEmpty(strDesc) || string.IsNullOrEmpty(BackupTime))
			{
				return;
			}
			string lpFileName = DataInfoManager.m_strDataDirectory + "\\PCConfig.INI";
			// The Win32 call creates the file and section if they are absent.
			DataInfoManager.WritePrivateProfileString("BackupTime", strDesc, BackupTime, lpFileName);
		}

		//Ini文件写入
		public static void IniWriteValue(string Section, string Key, string Value)
		{
			string folder = Getpath();
			string path = folder + "\\update\\update.ini";
			WritePrivateProfileString(Section, Key, Value, path);//段落，项，写入字段，文件路径
		}

		//Ini文件读取
		public static string IniReadValue(string Section, string Key)
		{
			string path = m_strDataDirectory + "\\update\\update.ini";
			StringBuilder temp=new StringBuilder(500);
			int i = GetPrivateProfileString(Section, Key, "", temp, 500, path);//在路径ININAME的INI文件里读取Section块内键为Key的值存入temp否则返回""
			return temp.ToString();
		}
		//读取备份目录下的配置文件
		public static string IniReadValue1(string path, string Section, string Key)
		{
			string vpath = path+ "\\Config.INI";
			StringBuilder temp = new StringBuilder(500);
			int i = GetPrivateProfileString(Section, Key, "", temp, 500, vpath);//在路径ININAME的INI文件里读取Section块内键为Key的值存入temp否则返回""
			return temp.ToString();
		}

		public static bool ExistINIFile(string fileName)
		{
			string fullName = m_strDataDirectory + "\\" + fileName;
			return File.Exists(fullName);
		}

		/// <summary>
		/// 获取软件安装路径
		/// </summary>
		/// <returns></returns>
		public static string Getpath()
		{
			string location = "";
			string keyName = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\Hi Backup";
			string InstallLoc = "InstallLocation";
			string path = "";
			try
			{
				var localMachine = Registry.LocalMachine;
				// OpenSubKey returns null for a missing key, so nothing is read or closed then.
				var sKey = localMachine.OpenSubKey(keyName);
				if (sKey != null)
				{
					// A missing InstallLocation value makes GetValue return null, which gives an
					// empty path, and the key is still closed.
					location = sKey.GetValue(InstallLoc)?.ToString();

					if (!string.IsNullOrEmpty(location))
					{
						path = location;
					}
					sKey.Close();
				}
			}
			catch (Exception)
			{
			}
			return path;
		}

	}
}
