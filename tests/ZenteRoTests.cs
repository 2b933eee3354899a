/*
 * Tests drive the ZenteRo converter through RunZenteRo inside a fresh TempDir, then check its
 * console output and the files it leaves behind. The conversion test feeds a sample survey plus a
 * long adapter list and checks, by relative position, the sections of the HTML and of the
 * rewritten text file. A second run uses a backslash path. The usage test checks messages for bad
 * arguments and that only the input file remains.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Run;

namespace Tests
{
    public class ZenteRoTests
    {
        static void InOrder(string text, params string[] parts)
        {
            // Each search starts one past the previous match, so a part found at 5 makes the next
            // search begin at 6; a missing part gives IndexOf -1, which fails next > last.
            int last = -1;
            foreach (string part in parts)
            {
                int next = text.IndexOf(part, last + 1);
                Assert.True(next > last, "out of order or missing: " + part);
                last = next;
            }
        }

        [Fact]
        public void ConvertsPrivoTosSurveyToHtmlAndRegroupsTheText()
        {
            string dir = TempDir();
            // an IP configuration section of many adapters, longer than 250 lines
            string ipconfig = string.Concat(Enumerable.Range(1, 250).Select(i => "\nEthernet adapter vEthernet " + i + ":"));
            File.WriteAllText(Path.Combine(dir, "survey.txt"), SampleSurvey.Value + ipconfig);

            string output = RunZenteRo(dir, "survey.txt", "survey.html");

            Assert.Contains("Converting survey.txt to ", output);
            string html = File.ReadAllText(Path.Combine(dir, "survey.html"));
            // Spaces come out as &nbsp in the HTML, so multiword labels are matched that way;
            // teamed NICs precede the unteamed ones, listed 4, 5, 3.
            InOrder(html, "<p style=\"background-color:#e6f1ff ; padding-left:20px\">", "Team&nbspName", "Team1",
                "[Ethernet 1]", "[Ethernet 2]", "UnTeamed NICs", "[Ethernet 4]", "[Ethernet 5]", "[Ethernet 3]",
                "IP Config Output", "Windows IP Configuration", "vEthernet&nbsp250:", "</html>");
            // Exactly one value in the page is marked.
            Assert.Single(Regex.Matches(html, "<mark>"));
            Assert.Contains("<mark>17</mark>", html);
            Assert.Contains("Key:<span>", html);
            Assert.Contains("</span>\t\t\t\t<br />Multicast&nbspTable", html);
            Assert.Matches("<span>(&nbsp)+01-00-5E-00-00-FB</span>", html);
            // Cutting at the [Ethernet 5] heading scopes the check to that adapter's block, whose
            // properties appear alphabetically before Adapter Information.
            string mellanox = html.Substring(html.IndexOf("[Ethernet 5]"));
            InOrder(mellanox, "DriverDateData", "DriverDesc", "Locally&nbspAdministered", "MatchingDeviceId", "RxIntModeration", "Adapter&nbspInformation");

            // The source text is itself rewritten with the regrouped layout.
            string text = File.ReadAllText(Path.Combine(dir, "survey.txt"));
            InOrder(text, "Operating System:", "Teaming Summary", "Team Name", "[Ethernet 1] Intel", "[Ethernet 2] QLogic",
                "[Ethernet 1]   Intel", "[Ethernet 2]   QLogic", "UnTeamed NICs", "[Ethernet 4]   ", "[Ethernet 5]   ", "[Ethernet 3]   ",
                "IP Config Output", "Windows IP Configuration", "vEthernet 250:");

            // a survey on a share is converted, and its text is left as it is
            File.WriteAllText(Path.Combine(dir, "share.txt"), SampleSurvey.Value);
            // A dir of /tmp/x gives \\tmp\x\share.txt.
            RunZenteRo(dir, "\\" + dir.Replace('/', '\\') + "\\share.txt", "share.html");
            Assert.Contains("IP Config Output", File.ReadAllText(Path.Combine(dir, "share.html")));
            Assert.Equal(SampleSurvey.Value, File.ReadAllText(Path.Combine(dir, "share.txt")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ExplainsItsUsageAndMistakes()
        {
            string dir = TempDir();
            File.WriteAllText(Path.Combine(dir, "survey.txt"), "survey");

            Assert.Contains("Syntax: \n\tZenteRo.exe [InputFileName] [OutputFileName] \n", RunZenteRo(dir, "survey.txt"));
            Assert.Contains("Syntax:", RunZenteRo(dir, "/?", "survey.html"));
            Assert.Contains("ERROR: missing.txt does not exist\n", RunZenteRo(dir, "missing.txt", "survey.html"));
            Assert.Contains("ERROR: Directory nowhere does not exist\n", RunZenteRo(dir, "survey.txt", "nowhere/survey.html"));
            // No HTML is written by any failing run.
            Assert.Equal(new[] { Path.Combine(dir, "survey.txt") }, Directory.GetFiles(dir));
            Directory.Delete(dir, true);
        }
    }
}
