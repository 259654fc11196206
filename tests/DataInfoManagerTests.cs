/*
 * Tests the static DataInfoManager against a fresh random temp folder, which becomes the working
 * directory before each test. xUnit builds a new class instance per test, so DataInit runs again
 * each time and every test starts from freshly initialized files. The tests check the backup
 * window defaults and a change read back, how empty or unknown keys and values are handled, and
 * INI reads relative to the working directory or to a given folder.
 */
using System.IO;
using Xunit;

namespace StartFamily.Tests
{
    // Jobs 2 and 3, with the data directory on a temporary folder.
    public class DataInfoManagerTests
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public DataInfoManagerTests()
        {
            Directory.SetCurrentDirectory(dir);
            DataInfoManager.DataInit();
        }

        [Fact]
        public void BackupWindowHasItsDefaultsAndReadsBackAChange()
        {
            Assert.Equal("0", DataInfoManager.GetConfig("AutoBackupStart"));
            Assert.Equal("24", DataInfoManager.GetConfig("AutoBackupEnd"));
            DataInfoManager.ModifyConfig("AutoBackupStart", "8");
            Assert.Equal("8", DataInfoManager.GetConfig("AutoBackupStart"));
            Assert.Equal("24", DataInfoManager.GetConfig("AutoBackupEnd"));
        }

        [Fact]
        public void BackupWindowChecksItsArguments()
        {
            Assert.Null(DataInfoManager.GetConfig(""));
            // An unknown key reads as an empty string, while an empty key reads as null.
            Assert.Equal("", DataInfoManager.GetConfig("AutoBackupMiddle"));
            string file = Path.Combine(dir, "PCConfig.INI");
            // Comparing the whole text afterwards shows that neither the empty value nor the empty
            // key changed the file.
            string before = File.ReadAllText(file);
            DataInfoManager.ModifyConfig("AutoBackupEnd", "");
            DataInfoManager.ModifyConfig("", "5");
            Assert.Equal(before, File.ReadAllText(file));
        }

        [Fact]
        public void IniReadsFindTheirFiles()
        {
            Directory.CreateDirectory(Path.Combine(dir, "update"));
            File.WriteAllText(Path.Combine(dir, "update", "update.ini"), "[Param]\r\nstartup=True\r\n");
            string backup = Directory.CreateDirectory(Path.Combine(dir, "backup")).FullName;
            File.WriteAllText(Path.Combine(backup, "Config.INI"), "[Backup]\r\nName=Photos\r\n");
            Assert.Equal("True", DataInfoManager.IniReadValue("Param", "startup"));
            Assert.Equal("Photos", DataInfoManager.IniReadValue1(backup, "Backup", "Name"));
            // The relative backslash path resolves against the working directory, and Config.INI
            // exists only under backup, so the second check is false.
            Assert.True(DataInfoManager.ExistINIFile("update\\update.ini"));
            Assert.False(DataInfoManager.ExistINIFile("Config.INI"));
        }
    }
}
