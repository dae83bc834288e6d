/*
 * Runs the built example program once under mono from a temporary folder and checks its output,
 * its work-info file and its log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PublicPara;
using Xunit;

namespace PublicPara.Tests
{
    /// <summary>
    /// One first run of examples/Example, with the chart viewer stand-in beside it, from a copy of
    /// its output in a folder whose name has a space.
    /// </summary>
    public sealed class ExampleRun : IDisposable
    {
        /// <summary>
        /// The space in the folder name makes the paths passed to mono and the viewer need quoting.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "publicpara example " + Guid.NewGuid().ToString("N"));
        public readonly string Output;
        public readonly int ExitCode;

        public ExampleRun()
        {
            // Finds the example's build output by replacing the test project's path segment in the
            // test's own base directory.
            string built = AppDomain.CurrentDomain.BaseDirectory.Replace(Path.Combine("tests", "PublicPara.Tests"), Path.Combine("examples", "Example"));
            Directory.CreateDirectory(Path.Combine(Folder, "set"));
            foreach (string file in Directory.GetFiles(built))
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            // Directory.GetFiles does not recurse, so the set file is copied on its own.
            File.Copy(Path.Combine(built, "set", "devt.set"), Path.Combine(Folder, "set", "devt.set"));

            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Folder, "Example.exe") + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process example = Process.Start(start))
            {
                // read to the end: the viewer writes to the same output after the example has exited
                Output = example.StandardOutput.ReadToEnd();
                example.WaitForExit();
                ExitCode = example.ExitCode;
            }
        }

        /// <summary>
        /// Removes the temporary folder and everything the example wrote into it.
        /// </summary>
        public void Dispose() { Directory.Delete(Folder, true); }
    }

    /// <summary>
    /// The class fixture runs the example once, and both tests read that same run.
    /// </summary>
    public class ExampleTests : IClassFixture<ExampleRun>
    {
        readonly ExampleRun run;
        public ExampleTests(ExampleRun run) { this.run = run; }

        [Fact]
        public void OpenChartDataProgramStartsTheViewerWithTheQuotedPathAndIndex()
        {
            // The work-info file must hold exactly one chartdatapath value, or Single throws.
            string chart = (string)TestFiles.Column(Path.Combine(run.Folder, "wi/1.wi"), "select chartdatapath from workinfo").Single();

            Assert.Contains("Chart viewer: ok", run.Output);
            // The viewer's line must end exactly after battery 1, so the path reached it as one
            // argument despite the space.
            Assert.Contains("(stand-in): chart file " + chart + ", battery 1" + Environment.NewLine, run.Output);
            // no viewer beside the tests
            Assert.Equal("未找到曲线数据显示程序(程序名:曲线数据.exe)", SystemCls.OpenChartDataProgram(chart, 1));
        }

        [Fact]
        public void TheExampleLogsItsShutDownAndExitsWithZero()
        {
            Assert.Equal(0, run.ExitCode);
            // The last log entry must be the shut-down text in either language.
            Assert.Contains((string)TestFiles.Column(Path.Combine(run.Folder, "log/log.db"), "select info from operatelog order by rowid").Last(), new[] { "关闭软件", "Shut down the software" });
        }
    }
}
