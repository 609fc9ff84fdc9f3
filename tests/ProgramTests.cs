namespace CompileTest.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;

    using Xunit;

    public class ProgramTests
    {
        private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        private static string Run(string exe, string arguments, out int exitCode)
        {
            var startInfo = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var process = Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                exitCode = process.ExitCode;
                return output;
            }
        }

        [Fact]
        public void DefaultRunStartsNotepadInMemory()
        {
            string output = Run(Path.Combine(Dir, "CompileTest.exe"), "", out int exitCode);

            Assert.Equal(0, exitCode);
            Assert.Contains("notepad stand-in: started with []", output);
        }

        [Fact]
        public void ExeModeWritesALauncherThatStartsItsFirstArgument()
        {
            string[] before = Directory.GetFiles(Dir, "*.exe");
            string output = Run(Path.Combine(Dir, "CompileTest.exe"), "/exe", out int exitCode);
            string launcher = Assert.Single(Directory.GetFiles(Dir, "*.exe").Except(before));

            Assert.Equal(0, exitCode);
            Assert.Contains("notepad stand-in: started with []", output);
            Assert.Contains("notepad stand-in: started with [x y]", Run(launcher, "/windows/notepad.exe x y", out exitCode));
            Assert.Equal("", Run(launcher, "", out exitCode));
            Assert.Equal(0, exitCode);
            File.Delete(launcher);
        }
    }
}
