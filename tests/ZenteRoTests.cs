using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Run;

namespace Tests
{
    public class ZenteRoTests
    {
        static void InOrder(string text, params string[] parts)
        {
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
            File.WriteAllText(Path.Combine(dir, "survey.txt"), SampleSurvey.Value);

            string output = RunZenteRo(dir, "survey.txt", "survey.html");

            Assert.Contains("Converting survey.txt to ", output);
            string html = File.ReadAllText(Path.Combine(dir, "survey.html"));
            InOrder(html, "<p style=\"background-color:#e6f1ff ; padding-left:20px\">", "Team&nbspName", "Team1",
                "[Ethernet 1]", "[Ethernet 2]", "UnTeamed NICs", "[Ethernet 4]", "[Ethernet 5]", "[Ethernet 3]",
                "IP Config Output", "Windows IP Configuration", "</html>");
            Assert.Single(Regex.Matches(html, "<mark>"));
            Assert.Contains("<mark>17</mark>", html);
            Assert.Contains("Key:<span>", html);
            Assert.Contains("</span>\t\t\t\t<br />Multicast&nbspTable", html);
            Assert.Matches("<span>(&nbsp)+01-00-5E-00-00-FB</span>", html);
            string mellanox = html.Substring(html.IndexOf("[Ethernet 5]"));
            InOrder(mellanox, "DriverDateData", "DriverDesc", "Locally&nbspAdministered", "MatchingDeviceId", "RxIntModeration", "Adapter&nbspInformation");

            string text = File.ReadAllText(Path.Combine(dir, "survey.txt"));
            InOrder(text, "Operating System:", "Teaming Summary", "Team Name", "[Ethernet 1] Intel", "[Ethernet 2] QLogic",
                "[Ethernet 1]   Intel", "[Ethernet 2]   QLogic", "UnTeamed NICs", "[Ethernet 4]   ", "[Ethernet 5]   ", "[Ethernet 3]   ",
                "IP Config Output", "Windows IP Configuration");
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
            Assert.Equal(new[] { Path.Combine(dir, "survey.txt") }, Directory.GetFiles(dir));
            Directory.Delete(dir, true);
        }
    }
}
