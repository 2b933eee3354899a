/*
 * Checks the full survey output outside the miniport rows: the operating-system gate, system and
 * team information, each adapter's connection and registry rows, driver names taken from INF
 * files, and the trailing ipconfig text. Each test reads the shared sample output or runs a fresh
 * copy of the host with one file edited through Replace or direct file writes. Rows are matched
 * with Has, and per-adapter text is cut out with Section, so row order within a section matters
 * only where a test compares an exact block.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Run;

namespace Tests
{
    public class PrivoToTests
    {
        static string OsKey(string host)
        {
            // The registry values file in the copied host whose product name the gate reads.
            return Path.Combine(host, "registry", "LocalMachine", "software", "wow6432node", "microsoft", "windows nt", "currentversion", "values.xml");
        }

        [Fact]
        public void RefusesWindowsOtherThan2012To2019()
        {
            // An unsupported product name must still print the banner and the OS line, then end
            // with the refusal message.
            string survey = PrivoTo(host => Replace(OsKey(host), "Windows Server 2019 Standard", "Windows Server 2008 R2 Enterprise"));
            Assert.Contains("PrivoTo 11.00.21.0 DRARORO ProLiant NIC Survey Utility", survey);
            Assert.True(Has(survey, "Operating System:", "Windows Server 2008 R2 Enterprise"));
            Assert.EndsWith("*** This version of SolteZo is ONLY for Windows 2012/2016/2019 ***\n\n", survey);

            survey = PrivoTo(host => Replace(OsKey(host), "Windows Server 2019 Standard", "Windows Server 2003"));
            // For this older name, the output must end one step later, with an extra "osVersion =
            // …" line after the refusal.
            Assert.EndsWith("ONLY for Windows 2012/2016/2019 ***\n\nosVersion = Windows Server 2003\n\n", survey);
        }

        [Fact]
        public void PrintsTheSystem()
        {
            string survey = SampleSurvey.Value;
            Assert.True(Has(survey, "Operating System:", "Windows Server 2019 Standard"));
            Assert.True(Has(survey, "System Description", "HPE ProLiant DL380 Gen10"));
            Assert.True(Has(survey, "BIOS Information:", "U30 02/10/2023"));
            // The computer name comes from the real machine running the tests, not from the copied
            // host.
            Assert.True(Has(survey, "Computer Name:", Environment.MachineName));
            // Takes the first non-space token after "System Uptime :" as a TimeSpan and requires
            // it to be positive.
            TimeSpan uptime = TimeSpan.Parse(Regex.Match(survey, @"System Uptime :\s+(\S+)").Groups[1].Value);
            Assert.True(uptime > TimeSpan.Zero);
        }

        [Fact]
        public void PrintsTheTeam()
        {
            string survey = SampleSurvey.Value;
            // An exact block check: each value is padded to 15 characters, and each member is
            // listed as [connection] then description.
            Assert.Contains("Team Name                                Team1          \n" +
                            "Team IP Address                          10.20.30.40    \n" +
                            "Teaming Mode                             (2) - LACP     \n" +
                            "Load Balancing Algorithm                 (5) - Dynamic  \n" +
                            "Status                                   (0) - Up       \n" +
                            "Lacp Timer                               (1) - Fast     \n" +
                            "Team Members                             (2)            \n" +
                            "[Ethernet 1] Intel(R) Ethernet Controller X710 for 10GbE SFP+\n" +
                            "[Ethernet 2] QLogic BCM57810 10 Gigabit Ethernet (NDIS VBD Client) #3\n", survey);

            // With the LacpTimer line removed from the cmdlet output, the row is expected to show
            // 99.
            survey = PrivoTo(host => Replace(Path.Combine(host, "powershell", "Get-NetLbfoTeam.txt"), "LacpTimer              : 1", ""));
            Assert.True(Has(survey, "Lacp Timer", "99"));
        }

        [Fact]
        public void PrintsEachPhysicalAdapterWithItsIPConfiguration()
        {
            string survey = SampleSurvey.Value;
            string section = Section(survey, "Ethernet 4");
            // An adapter header is the bracketed connection name, three spaces, the description,
            // then a line of asterisks.
            Assert.StartsWith("[Ethernet 4]   Emulex OneConnect OCe14102-U 10GbE\n****", section);
            Assert.True(Has(section, "Connection Name", "Ethernet 4"));
            Assert.True(Has(section, "Description", "Emulex OneConnect OCe14102-U 10GbE"));
            Assert.True(Has(section, "DHCP", "Disabled"));
            Assert.True(Has(section, "IPv4 Address", "10.20.31.13"));
            Assert.True(Has(section, "IPv6 Address", "fe80::290:faff:fe08:1904%8"));
            Assert.True(Has(section, "IPv4 Gateway", "10.20.31.1"));
            Assert.True(Has(section, "MTU", "9000"));
            // Five adapters get connection sections, and the team never gets a bracketed header of
            // its own.
            Assert.Equal(5, Regex.Matches(survey, "Adapter Connection Information").Count);
            Assert.DoesNotContain("[Team1]", survey);
        }

        [Theory]
        [InlineData("Ethernet 1", "*SpeedDuplex|*** INVALID VALUE --> 5", "DriverDateData|00 40 A1 C2 D4 F4 D5 01", "DriverName|i40ea68.sys", "DriverVersion|1.12.101.0")]
        [InlineData("Ethernet 2", "*SpeedDuplex|(0) - Auto/Auto", "NparMode|1", "DriverName|bxnd60a.sys", "NDIS DriverVersion|7.13.161.0")]
        [InlineData("Ethernet 3", "FirmwareDumpState|(1) - Enabled", "UpperRange|ndis5", "DriverName|qend.sys", "DriverVersion|8.37.35.0")]
        [InlineData("Ethernet 4", "*Sriov|(1) - Enabled", "SupportedSpeeds|\"1000\", \"10000\"", "DriverName|be2nd63.sys", "DriverVersion|11.4.1186.0")]
        [InlineData("Ethernet 5", "Locally Administered Address|02-15-5D-0A-0B-05", "RxIntModeration|(2) - Adaptive", "DriverName|mlx5.sys", "FirmwareVersion|14.28.2006")]
        public void ReportsTheRegistryOfEachVendor(string connection, params string[] lines)
        {
            string section = Section(SampleSurvey.Value, connection);
            Assert.Contains("Adapter Registry Values", section);
            foreach (string line in lines)
            {
                // Each case row is "name|value", split at the bar. The row itself is the failure
                // message, so a failing case names its line.
                Assert.True(Has(section, line.Split('|')[0], line.Split('|')[1]), line);
            }
            // Only Ethernet 2 may carry the virtual bus registry block.
            Assert.Equal(connection == "Ethernet 2", section.Contains("+++ Virtual Bus Registry +++"));
        }

        [Fact]
        public void ReportsTheIntelLocallyAdministeredAddressOnce()
        {
            // Adds a NetworkAddress value to the registry values file under instance 0000, which
            // the test ties to Ethernet 1.
            string survey = PrivoTo(host => Replace(Path.Combine(host, "registry", "LocalMachine", "system", "currentcontrolset", "control", "class", "{4d36e972-e325-11ce-bfc1-08002be10318}", "0000", "values.xml"),
                "</values>", "<value name=\"NetworkAddress\" type=\"string\">021122334455</value>\n</values>"));
            string intel = Section(survey, "Ethernet 1");
            Assert.True(Has(intel, "Locally Administered Address", "02-11-22-33-44-55"));
            // The address must appear once, dash-formatted, and not again as a raw NetworkAddress
            // row.
            Assert.DoesNotContain("NetworkAddress ", intel);
        }

        [Fact]
        public void NamesTheDriverFromAnInfWhateverTheCaseAndSpacesOfItsCatalogFile()
        {
            string survey = PrivoTo(host =>
            {
                foreach (string inf in Directory.GetFiles(Path.Combine(host, "Windows", "Inf")))
                {
                    // Rewrites every "CatalogFile = name.cat" form with any spacing into
                    // "CatalogFile=name.CAT". The name keeps its case, and the driver must still
                    // be found for each adapter.
                    File.WriteAllText(inf, Regex.Replace(File.ReadAllText(inf), @"CatalogFile\s*=\s*(\S+)\.cat", "CatalogFile=$1.CAT"));
                }
            });
            string[] drivers = { "i40ea68.sys", "bxnd60a.sys", "qend.sys", "be2nd63.sys", "mlx5.sys" };
            for (int i = 0; i < drivers.Length; i++)
            {
                Assert.True(Has(Section(survey, "Ethernet " + (i + 1)), "DriverName", drivers[i]), drivers[i]);
            }
        }

        [Fact]
        public void AppendsIpconfigAll()
        {
            string survey = SampleSurvey.Value;
            int ipconfig = survey.IndexOf("\nWindows IP Configuration\n");
            // The ipconfig text must come after the last adapter's elapsed time and before the
            // total elapsed time.
            Assert.True(ipconfig > survey.LastIndexOf("NIC Elapsed Time"));
            Assert.Contains("Host Name . . . . . . . . . . . . : " + Environment.MachineName, survey.Substring(ipconfig));
            Assert.True(survey.IndexOf("Total Elapsed Time") > ipconfig);
        }
    }
}
