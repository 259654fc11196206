/*
 * Starts the installed program named by the registry lookup: if "<install>\Hi Backup.exe" exists,
 * it sets startup=True under Param in update.ini, launches the executable and exits with code 0.
 */
using System;
using System.IO;

namespace StartFamily
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                DataInfoManager.DataInit();
                string path = DataInfoManager.Getpath(); //读取易安装的目录
                if (!string.IsNullOrEmpty(path))
                {
                    string filename = path + "\\" + "Hi Backup.exe";
                    if (File.Exists(filename))
                    {
                        DataInfoManager.IniWriteValue("Param", "startup", "True"); //写入ini文件
                        System.Diagnostics.Process process = new System.Diagnostics.Process();
                        process.StartInfo.FileName = filename;
                        
                        process.Start();
                        // On every other path, including a swallowed exception, Main simply
                        // returns.
                        Environment.Exit(0); //退出当前进程
                    }
                }
            }
            catch (Exception)
            {
            }

        }
    }
}
