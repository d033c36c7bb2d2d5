/*
 * Runs the built installer under Mono as a child process and checks only what it prints. The OS
 * test works out which installer name the program should print for the current OS version. It
 * passes the stubs folder found above the test output as the only argument and requires that no
 * failure text appears. The second test passes no folder at all and expects the advice to install
 * manually. Each run gets a fresh process, so the tests share no state.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace USB_Driver_Installer.Tests
{
    public class InstallerTests
    {
        // Runs the built installer under Mono, as its users run it, and returns all it printed,
        // the started stand-in's output included. Its input is closed at once, which ends a wait
        // for Enter, and writes nothing to an installer that has already exited.
        static string RunInstaller(string arguments)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "USB_Driver_Installer.exe");
            // The exe path is quoted so that a base folder with spaces stays one argument. The
            // arguments are appended raw, so callers quote their own paths.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Close();
                // Output is read to its end before WaitForExit. Otherwise a full output pipe could
                // block the child while the test waits for it to exit.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        static string StubsFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test output folder through its parents to the first one that holds a
            // "stubs" folder.
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "stubs") + Path.DirectorySeparatorChar;
        }

        [Fact]
        public void StartsTheInstallerThatFitsTheOSVersion()
        {
            Version version = Environment.OSVersion.Version;
            string expected;
            // Version 6.1 picks a DPInst by bitness, so a 64-bit OS expects DPInst64.exe. Versions
            // 6.2 and 10.0 take the second branch, and 6.0 or 5.1 fall through to the
            // incompatibility message.
            if (version.Major == 6 && version.Minor == 1)
                expected = Environment.Is64BitOperatingSystem ? "DPInst64.exe" : "DPInst32.exe";
            else if (version.Major > 6 || (version.Major == 6 && version.Minor > 1))
                expected = "driver-atmel-bundle-7.0.888.exe";
            else
                expected = "Your operating system is incompatible";

            string output = RunInstaller("\"" + StubsFolder() + "\"");

            Assert.Contains(expected, output);
            // Even if the expected name was printed, any failure message fails the test.
            Assert.DoesNotContain("not successfully", output);
        }

        [Fact]
        public void WithoutAFolderAsksForAManualInstall()
        {
            // An empty argument list means no folder is given.
            string output = RunInstaller("");

            Assert.Contains("USB driver installation was not successfully.", output);
            Assert.Contains("Please try to install the driver manually", output);
        }
    }
}
