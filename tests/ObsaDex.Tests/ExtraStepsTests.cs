/*
 * Gives each test a temporary folder that Mono uses as its registry, with two product codes
 * registered under the Uninstall key. Each test then judges ExtraSteps by the msiexec command
 * lines logged there and by the tool's exit code. xUnit builds a new instance per test, so each
 * test gets a fresh folder, and Dispose deletes it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ObsaDex.Tests
{
    /// <summary>Runs the built ExtraSteps.exe under Mono, as the installer starts it.</summary>
    public class ExtraStepsTests : IDisposable
    {
        /// <summary>
        /// Every logged removal is expected to end with this suffix: /qn runs msiexec with no user
        /// interface, followed by the UPGRADINGPRODUCTCODE property.
        /// </summary>
        private const string Upgrade = " /qn UPGRADINGPRODUCTCODE={19815424-A209-4B2C-9A86-DF2A4E4B5669}";
        private readonly string _folder = Directory.CreateTempSubdirectory("extrasteps").FullName;

        private string Log => Path.Combine(_folder, "msiexec.log");

        public ExtraStepsTests()
        {
            Register("{01FE8DFA-275C-432A-B272-C53F27A1CAAD}");
            Register("{3B536D64-CB61-4DEC-856C-26FBCD99A698}");
        }

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void InstallRemovesEachRegisteredEarlierVersion()
        {
            Assert.Equal(0, Run("ExtraStepsState=install"));
            Assert.Equal(new[]
            {
                "/X {01FE8DFA-275C-432A-B272-C53F27A1CAAD}" + Upgrade,
                "/X {3B536D64-CB61-4DEC-856C-26FBCD99A698}" + Upgrade
            }, File.ReadAllLines(Log));
        }

        [Fact]
        public void FailedRemovalExitsOne()
        {
            // Making msiexec report 1603 must turn into exit code 1 from ExtraSteps.
            Assert.Equal(1, Run("ExtraStepsState=install", "1603"));
        }

        [Fact]
        public void OtherStatesRemoveNothing()
        {
            Assert.Equal(0, Run("ExtraStepsState=Install"));
            Assert.False(File.Exists(Log));
        }

        private void Register(string productCode)
        {
            // Lays the key out as Mono's file-based registry stores it: one lower-cased folder per
            // key under the registry root, with the key's values in values.xml.
            var key = Path.Combine(_folder, "LocalMachine", "software", "microsoft", "windows", "currentversion",
                "uninstall", productCode.ToLowerInvariant());
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"),
                "<values><value name=\"UninstallString\" type=\"string\">msiexec /X</value></values>");
        }

        private int Run(string argument, string msiexecExitCode = "0")
        {
            var root = AppContext.BaseDirectory;
            // Walks up from the test output folder to the folder holding ObsaDex.slnx, which is
            // the repository root.
            while (!File.Exists(Path.Combine(root, "ObsaDex.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            // Takes the configuration from the parent of the output folder, so
            // bin/Release/<target>/ gives Release and the tool built in the same configuration is
            // run.
            var configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            var start = new ProcessStartInfo("mono",
                $"{Path.Combine(root, "ExtraSteps", "bin", configuration, "net48", "ExtraSteps.exe")} {argument}")
            {
                WorkingDirectory = _folder
            };
            // The colon separator suits a Unix PATH. Putting the repository's stubs folder first
            // makes its programs take precedence over installed ones of the same name.
            start.Environment["PATH"] = Path.Combine(root, "stubs") + ":" + start.Environment["PATH"];
            start.Environment["MONO_REGISTRY_PATH"] = _folder;
            start.Environment["MSIEXEC_LOG"] = Log;
            start.Environment["MSIEXEC_EXIT_CODE"] = msiexecExitCode;
            using (var process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
