/*
 * Checks that plugins are found and created from a folder, both through a PluginHost built
 * directly on that folder and by starting a copy of Program.exe under mono inside it. Plugins
 * compiles a small plugin assembly against the program and puts a .dll that is no assembly beside
 * it. The plugin's constructor writes probe.txt, so that file appearing proves an instance was
 * created.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Hosting;
using Microsoft.CSharp;
using Xunit;

namespace Program.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// Exposes the host's PluginNames list so the test can read which plugins were created.
        /// </summary>
        class Host : PluginHost
        {
            public Host(string folder) : base(folder)
            {
            }

            public List<string> Names
            {
                get { return PluginNames; }
            }
        }

        /// <summary>
        /// Compiles a plugin that writes probe.txt into its folder when created, beside a .dll
        /// that is no assembly.
        /// </summary>
        static string Plugins(string folder)
        {
            string source = @"using System.IO; using System.Reflection;
public abstract class Base : Hosting.Plugin { }
public class Probe : Base
{
    public Probe()
    {
        File.WriteAllText(Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), ""probe.txt""), ""created"");
    }
}";
            // Referencing Program.exe lets the source resolve Hosting.Plugin. The output goes into
            // the plugin folder, which is also where Probe writes its file.
            CompilerParameters parameters = new CompilerParameters(new[] { Path.Combine(Harness.Bin, "Program.exe") }, Path.Combine(folder, "Probe.dll"));
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            Assert.Empty(results.Errors);
            File.WriteAllText(Path.Combine(folder, "notes.dll"), "no assembly");
            return Path.Combine(folder, "probe.txt");
        }

        [Fact]
        public void The_host_creates_each_plugin_of_its_folder_and_skips_a_file_that_is_no_assembly()
        {
            string folder = Harness.NewFolder();
            string probe = Plugins(folder);

            Host host = new Host(folder);
            // Only Probe is listed: the abstract Base derives from Plugin too but is not created,
            // and notes.dll adds no name and throws nothing.
            Assert.Equal(new[] { "Probe" }, host.Names);
            Assert.True(File.Exists(probe));
        }

        [Fact]
        public void A_plugin_beside_the_program_is_created_when_the_program_starts()
        {
            string folder = Harness.NewFolder();
            File.Copy(Path.Combine(Harness.Bin, "Program.exe"), Path.Combine(folder, "Program.exe"));
            File.Copy(Path.Combine(Harness.Bin, "libcoredll.so"), Path.Combine(folder, "libcoredll.so"));
            string probe = Plugins(folder);

            using (Process program = Process.Start(new ProcessStartInfo("mono", "Program.exe") { WorkingDirectory = folder, UseShellExecute = false }))
            {
                Stopwatch watch = Stopwatch.StartNew();
                // The program runs in its own process, so the test polls every 100 ms for up to 30
                // seconds.
                while (!File.Exists(probe) && watch.ElapsedMilliseconds < 30000)
                    System.Threading.Thread.Sleep(100);
                // Read before Kill, so it tells whether the program was still running when the
                // probe appeared. The asserts come after Kill so that a failure leaves no process
                // behind.
                bool running = !program.HasExited;
                program.Kill();
                Assert.True(File.Exists(probe));
                Assert.True(running);
            }
        }
    }
}
