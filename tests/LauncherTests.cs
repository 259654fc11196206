/*
 * Runs install.sh with sh to fill the app folder, then runs the built launcher under mono. Both
 * processes run in the temp root with a private registry folder. One test polls for the
 * application's record file. The other deletes "Hi Backup.exe" first and expects that neither
 * update.ini nor the record is written.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace StartFamily.Tests
{
    // Job 1: the built launcher run with mono, after the installer stand-in has put the
    // application stand-in into a temporary folder, registered in a temporary registry.
    public class LauncherTests
    {
        readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        string App => Path.Combine(root, "app");

        int Run(string file, string args)
        {
            var start = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = root };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "registry");
            // With MONO_IOMAP set to all, mono resolves backslash paths case-insensitively, as
            // Windows would.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        int InstallAndLaunch(bool removeExe)
        {
            string here = AppDomain.CurrentDomain.BaseDirectory;
            // Installation must exit with 0 before launching, and the quotes keep paths with
            // spaces intact.
            Assert.Equal(0, Run("sh", $"\"{Path.Combine(here, "install.sh")}\" \"{App}\""));
            if (removeExe)
                File.Delete(Path.Combine(App, "Hi Backup.exe"));
            return Run("mono", $"\"{Path.Combine(here, "StartFamily.exe")}\"");
        }

        [Fact]
        public void StartsTheApplicationAfterWritingTheStartupFlag()
        {
            Assert.Equal(0, InstallAndLaunch(false));
            string record = Path.Combine(App, "started.txt");
            // The application finishes apart from the launcher's exit, so this polls up to 100
            // times at 100 ms, about ten seconds in all.
            for (int i = 0; i < 100 && !(File.Exists(record) && File.ReadAllText(record).Contains("startup=True")); i++)
                Thread.Sleep(100);
            Assert.Equal("started\n[Param]\nstartup=True\n", File.ReadAllText(record));
        }

        [Fact]
        public void WithoutTheExeNothingIsWrittenOrStarted()
        {
            // The launcher still exits with 0 when the exe is missing.
            Assert.Equal(0, InstallAndLaunch(true));
            Assert.False(File.Exists(Path.Combine(App, "update", "update.ini")));
            Assert.False(File.Exists(Path.Combine(App, "started.txt")));
        }
    }
}
