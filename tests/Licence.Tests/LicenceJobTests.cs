using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Licence.Tests
{
    /// <summary>
    /// The jobs of the licence part, each run by ChildHost in a child process: closing the
    /// dialog without a valid licence ends the program (PostMessage WM_QUIT), which would end the
    /// test host too. Each child gets its own HOME, so its registry (HKCU) starts empty.
    /// No licence here passes the check.
    /// </summary>
    public class LicenceJobTests
    {
        private static string Run(string job, out int exitCode)
        {
            string home = Path.Combine(Path.GetTempPath(), "licence-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + typeof(ChildHost).Assembly.Location + "\" " + job);
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                psi.EnvironmentVariables["HOME"] = home;
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process child = Process.Start(psi))
                {
                    System.Threading.Tasks.Task<string> error = child.StandardError.ReadToEndAsync();
                    string output = child.StandardOutput.ReadToEnd() + error.Result;
                    Assert.True(child.WaitForExit(60000), "the child did not end");
                    exitCode = child.ExitCode;
                    return output;
                }
            }
            finally
            {
                Directory.Delete(home, true);
            }
        }

        /// <summary>The "data" job, run once for both tests that read its output.</summary>
        private static readonly Lazy<Tuple<string, int>> s_data = new Lazy<Tuple<string, int>>(() =>
        {
            int exitCode;
            string output = Run("data", out exitCode);
            return Tuple.Create(output, exitCode);
        });

        [Fact]
        public void Start_WithoutLicence_ShowsTheDialogAndCancelEndsTheProgram()
        {
            int exitCode;
            string output = Run("start", out exitCode);

            Assert.Contains("INFO " + "No licence is stored", output);
            Assert.Contains("DIALOG Licence data:1|Load licence:1|Functions:1", output);
            Assert.DoesNotContain("EXCEPTION", output);
            Assert.DoesNotContain("ALIVE", output);
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void LoadPage_RefusesAWrongKeyAndDamagedData_AndStoresNothing()
        {
            int exitCode;
            string output = Run("load", out exitCode);

            string[] lines = output.Split('\n');
            int refused = Array.FindAll(lines, l => l.StartsWith("ERROR ") && l.Contains("Nothing was stored.")).Length;
            Assert.Equal(3, refused);
            Assert.Contains("STORED False False", output);
            Assert.DoesNotContain("ALIVE", output);
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void DataPage_ShowsTheStoredLicence_WhichTheCheckRefuses()
        {
            string output = s_data.Value.Item1;
            int exitCode = s_data.Value.Item2;

            Assert.Contains("LICENSEE Refused Licensee", output);
            Assert.Contains("FUNCTIONS WinAuthM, WinFormM", output);
            Assert.DoesNotContain("ALIVE", output);
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void FunctionsPage_ListsEachLicensedFunctionWithExpiryDateAndCount()
        {
            string output = s_data.Value.Item1;

            Assert.Contains("ROW WinAuthM 2030-12-31 5", output);
            Assert.Contains("ROW WinFormM 2029-06-15 -", output);
            Assert.Equal(2, output.Split(new[] { "ROW " }, StringSplitOptions.None).Length - 1);
        }
    }
}
