/*
 * Two end-to-end checks. The first runs MainServer.exe under mono in a throwaway directory, feeds
 * it commands through redirected standard input, and checks its output, its exit code and that
 * Module1.dll gets deleted. The second loads Module2.StringTool into a new application domain and
 * calls it through the returned proxy.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using CommonLib;
using Xunit;

namespace Program.Tests
{
    public class JobTests
    {
        [Fact]
        public void MainServerRunsEachCommand()
        {
            // A fresh GUID-named directory keeps runs apart, so deleting Module1.dll there leaves
            // the copy in the test's base directory untouched.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            foreach (var file in new[] { "MainServer.exe", "CommonLib.dll", "Module1.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(dir, file));
            var info = new ProcessStartInfo("mono", "MainServer.exe")
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            };
            var module1 = Path.Combine(dir, "Module1.dll");
            using (var process = Process.Start(info))
            {
                // All commands are sent at once and buffered, so the server reads them in order.
                process.StandardInput.Write("2\n3\nfoo\nUnload_Calc\nreload_and_run_calc\ndel_calc\n");
                process.StandardInput.Flush();
                string output = "", line;
                // The loop stops at the first "delete file" line, so the file check runs only
                // after the first del_calc has reported. A null line means the output ended early,
                // and that also ends the loop.
                do
                {
                    line = process.StandardOutput.ReadLine();
                    output += line + "\n";
                } while (line != null && !line.StartsWith("delete file"));
                Assert.False(File.Exists(module1));
                // a second del_calc fails: a directory now stands under that name
                Directory.CreateDirectory(module1);
                process.StandardInput.Write("del_calc\nquit\n");
                process.StandardInput.Flush();
                // ReadToEnd returns only once the server closes its output, which is expected
                // after quit.
                output += process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                foreach (var expected in new[] {
                    "Add 2 and 3, result: 5 [run in domin #calc]", "appDomain domin #calc unloaded",
                    "Add 2 and 3, result: 5 [run in domin reload #calc]", "delete file: Module1.dll success.",
                    "delete file: Module1.dll failed. - " })
                    Assert.Contains(expected, output);
                Assert.Equal(0, process.ExitCode);
            }
            // This runs only if every assert passes, so a failing test leaves the directory
            // behind.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void StringToolCombinsInItsOwnDomain()
        {
            // Reusing the current SetupInformation lets the new domain probe the same base
            // directory for Program.Module2.
            var domain = AppDomain.CreateDomain("domin #tool", null, AppDomain.CurrentDomain.SetupInformation);
            var tool = (IStringTool)domain.CreateInstanceAndUnwrap("Program.Module2", "Module2.StringTool");
            // A transparent proxy is returned only when StringTool is marshaled by reference,
            // which shows the call crosses into the other domain.
            Assert.True(RemotingServices.IsTransparentProxy(tool));
            Assert.Equal("abcd", tool.Combin("ab", "cd"));
            // After the unload, calls through the tool proxy would throw
            // AppDomainUnloadedException.
            AppDomain.Unload(domain);
        }
    }
}
