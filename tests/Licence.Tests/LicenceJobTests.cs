/*
 * Runs each job of ChildHost in a separate mono process and checks the lines it printed and its
 * exit code. Run gives the child a fresh temporary HOME, reads stdout and stderr, waits up to a
 * minute for it to end and always deletes that folder. The three facts cover the "start", "load"
 * and "data" jobs, and each one requires that the child neither printed ALIVE nor ended with a
 * non-zero code.
 */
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
            // The "N" format gives 32 hex digits without hyphens, so parallel or repeated runs
            // never share a folder.
            string home = Path.Combine(Path.GetTempPath(), "licence-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            try
            {
                // The assembly path is quoted so that a path containing spaces stays one argument.
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + typeof(ChildHost).Assembly.Location + "\" " + job);
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                psi.EnvironmentVariables["HOME"] = home;
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process child = Process.Start(psi))
                {
                    // Stderr is drained asynchronously while stdout is read to its end. Reading
                    // both streams one after the other could block for good if the child filled
                    // the stderr pipe while the parent waited on stdout.
                    System.Threading.Tasks.Task<string> error = child.StandardError.ReadToEndAsync();
                    // Stderr text is appended after all of stdout, so the order between the two
                    // streams is lost. The assertions only look for substrings, so that order does
                    // not matter.
                    string output = child.StandardOutput.ReadToEnd() + error.Result;
                    Assert.True(child.WaitForExit(60000), "the child did not end");
                    exitCode = child.ExitCode;
                    return output;
                }
            }
            finally
            {
                // Runs even when Start or the wait assertion throws. The recursive delete removes
                // whatever registry files the child wrote under its HOME.
                Directory.Delete(home, true);
            }
        }

        [Fact]
        public void Start_WithoutLicence_ShowsTheDialogAndCancelEndsTheProgram()
        {
            int exitCode;
            string output = Run("start", out exitCode);

            Assert.Contains("INFO " + "No licence is stored", output);
            // Three tab pages in this order, each holding exactly one direct child control.
            Assert.Contains("DIALOG Licence data:1|Load licence:1|Functions:1", output);
            Assert.DoesNotContain("EXCEPTION", output);
            Assert.DoesNotContain("ALIVE", output);
            // Exit code 0 together with no ALIVE line means the process ended from inside the
            // message loop, not by returning from Main.
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void LoadPage_RefusesAWrongKeyAndDamagedData_AndStoresNothing()
        {
            int exitCode;
            string output = Run("load", out exitCode);

            string[] lines = output.Split('\n');
            // Each of the three tries in LoadJob must add exactly one error line ending in
            // "Nothing was stored.". A missing or an extra refusal changes the count from 3.
            int refused = Array.FindAll(lines, l => l.StartsWith("ERROR ") && l.Contains("Nothing was stored.")).Length;
            Assert.Equal(3, refused);
            Assert.Contains("STORED False False", output);
            Assert.DoesNotContain("ALIVE", output);
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void DataPage_ShowsTheDefaultLicence_BesideThisComputersValues()
        {
            int exitCode;
            string output = Run("data", out exitCode);

            Assert.Contains("textBoxLicensee []", output);
            Assert.Contains("textBoxFeatures []", output);
            // A licence without data still lists these five checks in this order. The two "Now"
            // boxes must show this machine's and this user's names.
            Assert.Contains("textBoxChecks [Hdd, Computer, Organization, User, Serial]", output);
            Assert.Contains("textBoxComputerNow [" + Environment.MachineName + "]", output);
            Assert.Contains("textBoxUserNow [" + Environment.UserName + "]", output);
            Assert.DoesNotContain("ALIVE", output);
            Assert.Equal(0, exitCode);
        }
    }
}
