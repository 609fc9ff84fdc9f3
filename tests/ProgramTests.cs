namespace CompileTest.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;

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
    }
}
