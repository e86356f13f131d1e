using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Xunit;

namespace Rentadex.BelriTia.Tests
{
    // Runs RegisterAcad15Plugin.exe under mono against a registry folder of its own, which holds
    // two AutoCAD 2015 profiles and one of AutoCAD 2014 (R19.1).
    public class RegisterAcad15PluginTests : IDisposable
    {
        private static string[] profiles = { "r20.0/acad-e001:409", "r20.0/acad-e001:407", "r19.1/acad-d001:409" };
        private string root;

        public RegisterAcad15PluginTests()
        {
            root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            foreach (string profile in profiles)
            {
                Directory.CreateDirectory(Applications(profile));
                File.WriteAllText(Path.Combine(Applications(profile), "../values.xml"),
                    "<values><value name=\"AcadLocation\" type=\"string\">" + root + "</value></values>");
            }
            File.WriteAllText(Path.Combine(root, "acad.exe.config"), "<configuration />");
            File.WriteAllText(Path.Combine(root, "Plugin.dll"), "");
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private string Applications(string profile)
        {
            return Path.Combine(root, "registry/LocalMachine/software/autodesk/autocad", profile, "applications");
        }

        private bool Registered(string profile)
        {
            return Directory.Exists(Path.Combine(Applications(profile), "plugin"));
        }

        private int Run(out string output, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RegisterAcad15Plugin.exe") + " " + arguments);
            info.WorkingDirectory = root;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "registry");
            using (Process process = Process.Start(info))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void RegisterWritesTheKeyInEachAutoCad2015ProfileAndAllowsRemoteLoading()
        {
            string output;
            Assert.Equal(2, Run(out output, "/r Plugin.dll"));
            Assert.Equal("Succeeded!\nSucceeded!\n", output);

            XmlDocument values = new XmlDocument();
            values.Load(Path.Combine(Applications(profiles[1]), "plugin/values.xml"));
            Assert.Equal("BelriTia", values.SelectSingleNode("//value[@name='DESCRIPTION']").InnerText);
            Assert.Equal("14", values.SelectSingleNode("//value[@name='LOADCTRLS']").InnerText);
            Assert.Equal(Path.Combine(root, "Plugin.dll"), values.SelectSingleNode("//value[@name='LOADER']").InnerText);
            Assert.Equal("1", values.SelectSingleNode("//value[@name='MANAGED']").InnerText);
            Assert.True(Registered(profiles[0]));
            Assert.False(Registered(profiles[2]));

            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(root, "acad.exe.config"));
            Assert.Equal("true", config.SelectSingleNode("/configuration/runtime/loadFromRemoteSources/@enabled").Value);
        }

        [Fact]
        public void RegisterWithNoWritesNoKeyButCountsTheProfiles()
        {
            string output;
            Assert.Equal(2, Run(out output, "/r Plugin.dll /no"));
            Assert.Equal("Succeeded!\nSucceeded!\n", output);
            Assert.False(Registered(profiles[0]));
        }

        [Fact]
        public void UnregisterRemovesTheKey()
        {
            string output;
            Run(out output, "/r Plugin.dll");
            Assert.Equal(2, Run(out output, "/u Plugin.dll"));
            Assert.Equal("Succeeded!\nSucceeded!\n", output);
            Assert.False(Registered(profiles[0]));
            Assert.False(Registered(profiles[1]));
        }

        [Fact]
        public void ExistsCountsTheProfilesHoldingTheKey()
        {
            string output;
            Assert.Equal(0, Run(out output, "/e Plugin.dll"));
            Run(out output, "/r Plugin.dll");
            Assert.Equal(2, Run(out output, "/e Plugin.dll"));
        }

        [Fact]
        public void WrongUsePrintsWhyAndExitsWithMinusOne()
        {
            string output;
            // -1 is exit status 255 here.
            Assert.Equal(255, Run(out output, "/x Plugin.dll"));
            Assert.StartsWith("Usage: RegisterAcad15Plugin", output);
            Assert.Equal(255, Run(out output, "/r"));
            Assert.StartsWith("Usage: RegisterAcad15Plugin", output);
            Assert.Equal(255, Run(out output, "/r Missing.dll"));
            Assert.Equal("File not found\n", output);
            Assert.False(Registered(profiles[0]));
        }
    }
}
