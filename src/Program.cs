namespace CompileTest
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;

    using Microsoft.CSharp;

    class Program
    {
        private static void Main(string[] args)
        {
            new Program(args);
        }

        /// <summary>
        /// Set by the start argument /exe; false without it, so the in-memory branch runs by default.
        /// </summary>
        private bool EXE_OR_NOT;

        public Program(string[] args)
        {
            EXE_OR_NOT = args.Length > 0 && args[0] == "/exe";

            var provider = new CSharpCodeProvider();
            var comp = provider.CreateCompiler();
            var parms = new CompilerParameters();

            // The generated code uses System.Diagnostics.Process, which lives in System.dll.
            parms.ReferencedAssemblies.Add("System.dll");

            // Launch does nothing without arguments; args[0] is the program and each later
            // argument gets a trailing space, so {"a.exe","x","y"} gives "x y ".
            string source = @"
    public class Program
    {
        public static void Launch(string[] args) 
        {
            if (args.Length > 0)
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo startInfo = process.StartInfo;
                startInfo.FileName = args[0];

                int i = 0;
                foreach (string a in args)
                {
                    if (i > 0)
                    {
                        startInfo.Arguments += a + "" "";
                    }
                    i++;
                }
                process.Start();
                process.WaitForExit();
                process.Dispose();
            }
        }
        static void Main(string[] args)
        {
            Program.Launch(args);
        }
}";

            if (EXE_OR_NOT)
            {
                parms.GenerateExecutable = true;

                var rnd = new Random();
                // The number may be negative, e.g. "-4821.exe".
                string rndexefile = rnd.Next(int.MinValue, int.MaxValue).ToString() + @".exe";
                parms.OutputAssembly = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), rndexefile);


                CompilerResults results = comp.CompileAssemblyFromSource(parms, source);
                if (results.Errors.Count == 0)
                {
                    Process process = new Process();
                    ProcessStartInfo startInfo = process.StartInfo;
                    startInfo.FileName = parms.OutputAssembly;
                    startInfo.Arguments = @"""C:\windows\notepad.exe""";
                    process.Start();
                    process.WaitForExit();
                    process.Dispose();
                }
            }
            else
            {
                parms.GenerateExecutable = false;
                parms.GenerateInMemory = true;

                CompilerResults results = comp.CompileAssemblyFromSource(parms, source);
                // The generated class has no namespace, so its bare name "Program" is the lookup
                // key.
                var launcher = results.CompiledAssembly.CreateInstance("Program");
                var launch = launcher.GetType().GetMethod("Launch");
                // The string array is wrapped in an object array so it arrives as Launch's one
                // parameter; the target is null because Launch is static.
                launch.Invoke(null, new object[] { new string[] { @"C:\windows\notepad.exe" } });
            }
        }
    }
}
