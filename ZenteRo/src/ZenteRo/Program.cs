/*
 * Converts a network survey text report into one HTML page of collapsible panels. Unless the input
 * is on a UNC share, it also rewrites that same text file in a regrouped order. Main reads every
 * line and walks them in three sections: leading lines and team blocks, then one block per adapter
 * until a line containing "Windows IP", then the IP configuration tail. Adapter blocks are kept as
 * parallel text and HTML line arrays in static fields, indexed by their order in the input. A sort
 * key taken from each Description line sets the output order: teamed adapters come under their
 * team first, then the rest, then the IP configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace ZenteRo
{
    class Program
    {
        /// <summary>
        /// Per-adapter line buffers, one slot per adapter block in input order, each filled with a
        /// fresh 1000-element array. Unused elements stay null and the writers stop at the first
        /// null, so an adapter's lines must be contiguous from element 0. More than 25 adapters
        /// would overrun the outer array.
        /// </summary>
        public static string[][] NICArrayTEXT = new string[25][];
        /// <summary>
        /// HTML counterpart of NICArrayTEXT with the same adapter index. Element 1 holds the
        /// caption line, which team member lookups search for a bracketed connection name.
        /// </summary>
        public static string[][] NICArrayHTML = new string[25][];
        /// <summary>
        /// Teams in the order their "Team Name" lines appear; filled by the first parsing section
        /// and read by both summary writers.
        /// </summary>
        public static List<TeamOfNICs> masterTeamList = new List<TeamOfNICs>();
        /// <summary>
        /// One team block as parsed from the input. Each property line is kept raw for the text
        /// file, and as an HTML copy with spaces turned into &amp;nbsp and three leading
        /// non-breaking spaces. teamMembers holds the raw member lines, each later searched for its
        /// bracketed connection name.
        /// </summary>
        public class TeamOfNICs
        {
            public string teamName;
            public string teamMode;
            public string teamLoadBalanceMode;
            public string teamStatus;
            public string teamLacpTimer;
            public string teamMemberTitle;
            public string teamIPAddress;
            public string teamNameHTML;
            public string teamModeHTML;
            public string teamLoadBalanceModeHTML;
            public string teamStatusHTML;
            public string teamLacpTimerHTML;
            public string teamMemberTitleHTML;
            public string teamIPAddressHTML;
            public List<string> teamMembers = new List<string>();

        }

        /// <summary>
        /// Expects args[0] as an existing survey text file and args[1] as the HTML path. It returns
        /// after printing usage or an error when either is unusable; otherwise it writes the HTML
        /// and rewrites args[0].
        /// </summary>
        static void Main(string[] args)
        {
            // Page head: panels start collapsed at max-height 0 with hidden overflow, and the
            // accordion button shows a plus or minus sign through its :after content, depending on
            // the active class.
            string htmlStart = "<!DOCTYPE html>\r\n<html lang='en' xmlns='http://www.w3.org/1999/xhtml'>\r\n<head>\r\n<meta charset='utf-8' />\r\n<style>\r\n                p {\r\n                    font-size: 18px;\r\n                    font-family: Lucida Console;\r\n                    color: black;\r\n                    line-height: 110%;\r\n                    margin: 0px;\r\n                }\r\n                button.accordion {\r\n                    background-color: #e6f1ff;\r\n                    color: black;\r\n                    cursor: pointer;\r\n                    padding: 18px;\r\n                    width: 100%;\r\n                    text-align: left;\r\n                    border: none;\r\n                    outline: none;\r\n                    transition: 0.4s;\r\n                }\r\n                div.panel {\r\n                background-color: #e6ffff;\r\n                max-height: 0;\r\n                overflow: hidden;\r\n                transition: max-height 0.2s ease-out;\r\n            }\r\n            button.accordion:after {\r\n            content: '\\02795'; /* Unicode character for 'plus' sign (+) */\r\n            color: black;\r\n                float: left;\r\n                margin-left: 15px;\r\n            }\r\n            button.accordion.active:after {\r\n            content: '\\2796'; /* Unicode character for 'minus' sign (-) */\r\n            }\r\n            button.accordion.active, button.accordion:hover {\r\n            }\r\n            span {\r\n                color: darkblue;\r\n            }\r\n             </style>\r\n            <title></title>\r\n            </head>\r\n            <body>";

            // Closing script: each accordion button toggles "active" and either sets its next
            // sibling's max-height to that sibling's scrollHeight or clears it. This is why every
            // panel div must be emitted directly after its button.
            string htmlEnd = "<script type='text/javascript'>\r\n                var acc = document.getElementsByClassName('accordion');\r\n                var i;\r\n                for (i = 0; i < acc.length; i++)\r\n                {\r\n                    acc[i].onclick = function() {\r\n                        this.classList.toggle('active');\r\n                        var panel = this.nextElementSibling;\r\n                        if (panel.style.maxHeight)\r\n                        {\r\n                         panel.style.maxHeight = null;\r\n                        }\r\n                        else\r\n                        {\r\n                         panel.style.maxHeight = panel.scrollHeight + 'px';\r\n                        }\r\n                    }\r\n                }\r\n                </script></body></html>";

            // Opens an accordion button; the caption line plus mainEnd follow, then panelStart.
            string mainStart = "<button class=\"accordion\" style=\"padding:13px 0px 10px 0px;font-size:20px\">&nbsp&nbsp";
            string mainEnd = "</button>";
            string panelStart = "<div class=\"panel\">";
            string divVerbose = "<div>";
            string divEnd = "</div>";
            string pTab25Black = "<p style=\"color:black; margin-left:25px\">";
            string pTeam = "<p style=\"background-color:#e6f1ff ; padding-left:20px\">";
            string pTab20 = "<p style=\"padding: 0px 0px 0px 20px\">";
            string pEnd = "</p>";
            string htmlBreak = "<br />";
            string winipConfigSep = "************************";
            string winIP = "Windows IP";

            // Fixed capacities: 250 leading HTML entries and 500 leading text lines; going past
            // them throws IndexOutOfRangeException. winipOutput and WinipPageText are resized
            // later to fit the tail exactly.
            string[] htmlOutput = new string[250];
            string[] winipOutput = new string[250];

            string[] NicPageText = new string[500];
            string[] WinipPageText = new string[500];

            int htmlOutputIndex = 0;
            int winipOutputIndex = 0;
            int NicPageTextIndex = 0;
            int verboseWinPageTextIndex = 0;

            // Bounds of the registry value list inside the current adapter block, as text and HTML
            // indices. They are set when the list's heading is seen and used to sort that range.
            int adapterRegistryBegin = 0;
            int adapterRegistryEnd = 0;
            int adapterRegistryHTMLBegin = 0;
            int adapterRegistryHTMLEnd = 0;

            int nicArraySortIndex = 0;

            // Parallel arrays: nicSort holds one sort key per Description line and nicIndex the
            // adapter index it came from. Sorting nicSort later reorders nicIndex with it, and 99
            // in nicIndex marks an adapter already written under a team.
            string[] nicSort = new string[25];
            int[] nicIndex = new int[25];

            // Defaults built from the machine name; all three are replaced by the command-line
            // paths below.
            string hostname = System.Environment.MachineName;
            string infile = hostname + "_HPEnetwork_survey.txt";
            string inTextFile = hostname + "_HPEnetwork_survey.txt";
            string outfileHTML = hostname + "_HPEnetwork_survey.html";

            DateTime startTime = DateTime.Now;


            // Both paths are required, and any "?" in the first argument also shows the usage
            // text.
            if (args.Length < 2 || args[0].Contains("?"))
            {
                Console.WriteLine("");
                Console.WriteLine("ZenteRo - DRARORO ProLiant NIC Survey HTML Conversion Utility");
                Console.WriteLine("Syntax: ");
                Console.WriteLine("	ZenteRo.exe [InputFileName] [OutputFileName] " );
                Console.WriteLine("");
                return;
            }

            if (!File.Exists(args[0]))
            {
                Console.WriteLine("");
                Console.WriteLine("ZenteRo - DRARORO ProLiant NIC Survey HTML Conversion Utility");
                Console.WriteLine("ERROR: " + args[0] + " does not exist");
                Console.WriteLine("");
                return;
            }
            else
            {
                infile = args[0];
                inTextFile = args[0];

            }

            // A path starting with two backslashes is a UNC share. For such input every write to
            // the text file below is skipped, and only the HTML is produced.
            bool inputOnShare = false;
            if (infile.StartsWith(@"\\"))
            {
                inputOnShare = true;
            }

            // An output name with no directory part is placed in the current directory.
            string outDir = Path.GetDirectoryName(args[1]);
            if (outDir == string.Empty)
            {
                outDir = Directory.GetCurrentDirectory();
                outfileHTML = outDir + "\\" + args[1];
            }
            else
            {
                outfileHTML = args[1];
            }


            if (!Directory.Exists(outDir))
            {
                Console.WriteLine("");
                Console.WriteLine("ZenteRo - DRARORO ProLiant NIC Survey HTML Conversion Utility");
                Console.WriteLine("ERROR: Directory " + outDir + " does not exist");
                Console.WriteLine("");
                return;
            }



            Console.WriteLine("");
            Console.WriteLine("ZenteRo - DRARORO ProLiant NIC Survey HTML Conversion Utility");
            Console.WriteLine("Converting " + infile + " to " + outfileHTML + "...");


            // The whole input is held in memory, which is what lets the text output later
            // overwrite this same file.
            string[] inarray = File.ReadAllLines(infile);

            // Leading lines share one paragraph, opened here and closed by the pEnd after the
            // first section.
            htmlOutput[htmlOutputIndex++] = htmlStart + pTab20 + "\n";


            int index = 0;

            // The first section runs up to the first line containing the asterisk separator or
            // "Windows IP". There is no bounds check, so the input must contain one of them or
            // indexing past the end throws.
            while (!inarray[index].Contains(winipConfigSep) && !inarray[index].Contains(winIP))
            {

                // A team block is a fixed run of seven lines in this order: name, IP address,
                // mode, load-balance mode, status, LACP timer and member title. The member lines
                // follow.
                if (inarray[index].Contains("Team Name"))
                {
                    TeamOfNICs team = new TeamOfNICs { };
                    team.teamNameHTML = "&nbsp&nbsp&nbsp" + inarray[index].Replace(" ", "&nbsp") + "\n";
                    team.teamName = inarray[index++];
                    team.teamIPAddressHTML = "&nbsp&nbsp&nbsp" + inarray[index].Replace(" ", "&nbsp") + "\n";
                    team.teamIPAddress = inarray[index++];
                    team.teamModeHTML = "&nbsp&nbsp&nbsp" + inarray[index].Replace(" ", "&nbsp") + "\n";
                    team.teamMode = inarray[index++];
                    team.teamLoadBalanceModeHTML = "&nbsp&nbsp&nbsp" + inarray[index].Replace(" ", "&nbsp") + "\n";
                    team.teamLoadBalanceMode = inarray[index++];
                    team.teamStatusHTML = "&nbsp&nbsp&nbsp" + inarray[index].Replace(" ", "&nbsp") + "\n";
                    team.teamStatus = inarray[index++];
                    team.teamLacpTimerHTML = "&nbsp&nbsp&nbsp" + inarray[index].Replace(" ", "&nbsp") + "\n";
                    team.teamLacpTimer = inarray[index++];
                    team.teamMemberTitle = inarray[index++];
                    team.teamMemberTitleHTML = "&nbsp&nbsp&nbsp" + inarray[index].Replace(" ", "&nbsp") + "\n";
                    // The member count is the single character after the first '(' in the title
                    // line, so "Members (3)" yields 3. A count of ten or more would be read as its
                    // first digit only.
                    int indexNum = team.teamMemberTitle.IndexOf('(') +1;                   
                    int teamMemberNum = int.Parse(team.teamMemberTitle.Substring(indexNum, 1));
                    for (int i = 0; i < teamMemberNum; i++)
                    {
                        team.teamMembers.Add(inarray[index++]);
                    }
                     masterTeamList.Add(team);
                    // Steps over one more line after the members, so a block consumes 8 plus the
                    // member count lines.
                    index++;
                }
                else
                {
                    // Lines outside team blocks are copied as-is to both outputs. Team lines are
                    // not, because the team summaries write them later.
                    NicPageText[NicPageTextIndex++] = inarray[index];
                    htmlOutput[htmlOutputIndex++] = inarray[index] + htmlBreak + "\n";
                    index++;
                }
            }

            htmlOutput[htmlOutputIndex++] = pEnd + "\n";
            int nicArrayIndex = 0;

            // Second section: one adapter block per pass until a line containing "Windows IP".
            // Each pass starts on the separator line at which the previous inner loop stopped
            // without consuming it.
            while (!inarray[index].Contains(winIP))
            {
                
                int htmlMainIndex = 0;
                int y = 0;
                bool textOmit = false;
                // y and htmlMainIndex count text and HTML lines separately because the two arrays
                // diverge; for example, a wrapped caption adds no HTML line.
                NICArrayTEXT[nicArrayIndex] = new string[1000];
                NICArrayHTML[nicArrayIndex] = new string[1000];

                // Keeps the block's first line and its third line as the caption; the line between
                // is dropped from both outputs. The HTML side opens the button, puts the caption
                // in it, then opens the panel, inner div and paragraph that the writers close
                // later with pEnd and two divEnds.
                NICArrayTEXT[nicArrayIndex][y++] = inarray[index];
                index += 2;
                NICArrayTEXT[nicArrayIndex][y++] = inarray[index];

                NICArrayHTML[nicArrayIndex][htmlMainIndex++] = mainStart + "\n";
                NICArrayHTML[nicArrayIndex][htmlMainIndex++] = inarray[index++] + mainEnd + "\n";
                NICArrayHTML[nicArrayIndex][htmlMainIndex++] = panelStart + "\n\t\t" + divVerbose + "\n\t\t\t" + pTab25Black + "\n";



                // A caption wrapped onto the next line is joined, trimmed, into the text copy
                // only; the HTML caption keeps just its first part.
                if (!inarray[index].Contains(winipConfigSep))
                {
                    NICArrayTEXT[nicArrayIndex][y - 1] += inarray[index].Trim();
                    index++;
                }

                // Stores the separator line that ends the heading; the body follows.
                NICArrayTEXT[nicArrayIndex][y++] = inarray[index];
                index++;

                // Body lines run to the next separator (next adapter) or to "Windows IP" (end of
                // all adapters).
                while (!inarray[index].Contains(winipConfigSep) && !inarray[index].Contains(winIP))
                {
                    // Non-breaking spaces become commas, so figures grouped with them end in
                    // digits and commas, which the error-count pattern below accepts.
                    if (inarray[index].Contains("\x00A0"))
                    {
                        inarray[index] = inarray[index].Replace("\x00A0", ",");
                    }

                    NICArrayTEXT[nicArrayIndex][y++] = inarray[index];
                    // The Description line supplies this adapter's sort key. If the next line
                    // lacks "DHCP", it is taken as a wrapped continuation and joined onto the text
                    // line. The joined text is also written back into inarray so the key and the
                    // HTML line see the full description.
                    if (inarray[index].Contains("Description"))
                    {
                        bool wrappedDescription = false;
                        if (!inarray[index + 1].Contains("DHCP"))
                        {
                            NICArrayTEXT[nicArrayIndex][y - 1] += inarray[index + 1].Trim();
                            // Quick fix para HP4SA's.. no queda dinamico con mas de 2 lineas.
                            inarray[index] = NICArrayTEXT[nicArrayIndex][y - 1];
                            wrappedDescription = true;
                        }

                        // Pad single-digit adapter numbers so they sort correctly
                        string pattern = "#[0-9]$";
                        // The key is the line minus its first 41 characters, so the line must be
                        // at least that long or Remove throws. A line ending in "#" plus one digit
                        // has "#" turned into "#0", so "#2" becomes "#02" and sorts before "#10".
                        // Replace changes every "#" in the key.
                        MatchCollection mc = Regex.Matches(inarray[index], pattern);
                        if (mc.Count > 0)
                        {
                            // Found a digit
                            nicSort[nicArraySortIndex] = inarray[index].Remove(0, 41).Replace("#", "#0");
                        }
                        else
                        {
                            nicSort[nicArraySortIndex] = inarray[index].Remove(0, 41);
                        }
                                                
                        // Keys and indices stay in step only while each adapter has exactly one
                        // Description line.
                        nicIndex[nicArraySortIndex] = nicArrayIndex;
                        nicArraySortIndex++;
                         // After a join, index moves onto the continuation line and overwrites it
                         // with the joined text. The HTML below thus shows the full description
                         // once, and the continuation is not emitted on its own.
                         if (wrappedDescription == true)
                        {
                            index++;
                            inarray[index] = NICArrayTEXT[nicArrayIndex][y - 1];
                        }

                    }
                    // Each body line becomes four tabs, a <br />, and the line with spaces as
                    // &nbsp. The checks below only add tags to this HTML line.
                    NICArrayHTML[nicArrayIndex][htmlMainIndex] = "\t\t\t\t" + htmlBreak + inarray[index].Replace(" ", "&nbsp") + "\n";
                    //  check if array value contains error differente than 0, append <mark></mark> tag
                    string htmlLine = NICArrayHTML[nicArrayIndex][htmlMainIndex];
                    // startPos, mc2 (colon count) and mc3 (hyphen count) are taken before any tag
                    // is inserted, and they choose the span branch below.
                    int startPos = htmlLine.IndexOf("&nbsp&nbsp&nbsp");
                    string pattern2 = ":";
                    MatchCollection mc2 = Regex.Matches(NICArrayHTML[nicArrayIndex][htmlMainIndex], pattern2);
                    string pattern3 = "-";
                    MatchCollection mc3 = Regex.Matches(NICArrayHTML[nicArrayIndex][htmlMainIndex], pattern3);

                        // A nonzero trailing count on error or discard lines is wrapped in <mark>.
                        // Because $ also matches before the final "\n", a line ending
                        // "Errors:&nbsp1,204\n" yields "1,204", which becomes 1204 once separators
                        // are removed. A zero count, or one too large for Int32, stays unmarked.
                        // The marked text is in htmlLine and reaches the array through the span
                        // branches that store htmlLine.
                        if (htmlLine.Contains("Errors") || htmlLine.Contains("Discards")){
                    Regex r = new Regex(@"[.,0-9]+$"); // matches integer literals at the end of the string, possibly with dots and/or commas
                    Match m = r.Match(htmlLine);
                        if (m.Success) {
                        // Don't try Float.TryParse, because then "8.736.591" would be parsed as the float literal "8.736" with the remainder "591" failing to parse
                            if (Int32.TryParse(m.Value.Replace(".", String.Empty).Replace(",", String.Empty), out int errorCount)) {
                                if (errorCount != 0) { 
                                    htmlLine = htmlLine.Insert(m.Index, @"<mark>");
                                   htmlLine = htmlLine.Insert(htmlLine.Length-1, @"</mark>");
                                } 
                            }
                        }
                    }
                    // Registry value lines begin one line after this heading: y + 1 in text terms,
                    // since y already counts the heading, and htmlMainIndex + 1 in HTML terms.
                    if (htmlLine.Contains("Adapter&nbspRegistry&nbspValues"))
                    {
                        adapterRegistryBegin = y + 1;
                        adapterRegistryHTMLBegin = htmlMainIndex + 1;
                    }
                    // At the next heading the registry lines are sorted in place with the default
                    // string comparer, and both ranges end three lines before that heading. The
                    // HTML length adds 2 because its end is taken one lower. Example: registry
                    // heading at text index 20 gives begin 22; next heading at index 40 gives end
                    // 37, so indices 22 to 37 are sorted.
                    if (htmlLine.Contains("Virtual&nbspBus&nbspRegistry"))
                    {
                        adapterRegistryEnd = y - 4;
                        adapterRegistryHTMLEnd = htmlMainIndex - 4;
                        Array.Sort(NICArrayTEXT[nicArrayIndex], adapterRegistryBegin, adapterRegistryEnd - adapterRegistryBegin + 1);
                        Array.Sort(NICArrayHTML[nicArrayIndex], adapterRegistryHTMLBegin, adapterRegistryHTMLEnd - adapterRegistryHTMLBegin + 2);
                        // textOmit stops a later "Adapter Information" heading in the same block
                        // from sorting the range again.
                        textOmit = true;
                    }
                    // Without a virtual bus heading, "Adapter Information" ends the registry range
                    // in the same way.
                    if (htmlLine.Contains("Adapter&nbspInformation") && !textOmit)
                    {
                        adapterRegistryEnd = y - 4;
                        adapterRegistryHTMLEnd = htmlMainIndex - 4;
                        Array.Sort(NICArrayTEXT[nicArrayIndex], adapterRegistryBegin, adapterRegistryEnd - adapterRegistryBegin + 1);
                        Array.Sort(NICArrayHTML[nicArrayIndex], adapterRegistryHTMLBegin, adapterRegistryHTMLEnd - adapterRegistryHTMLBegin + 2);
                    }
                    // "Key:" gets an opening <span> at its line end, leaving it open over
                    // following lines until a "Multicast Table" line closes it at its start.
                    if (htmlLine.Contains("Key:"))
                    {
                        int tempStrPos = htmlLine.IndexOf("\n");
                        NICArrayHTML[nicArrayIndex][htmlMainIndex] = htmlLine.Insert(tempStrPos, @"<span>");

                    }
                    if (htmlLine.Contains("Multicast&nbspTable"))
                    {
                        NICArrayHTML[nicArrayIndex][htmlMainIndex] = htmlLine.Insert(0, @"</span>");
                    }
                    // Lines with five or more hyphens and no "Address" are wrapped whole.
                    // Otherwise, lines with exactly eight colons are wrapped after the first '>',
                    // the end of the <br /> tag. Otherwise, lines containing three spaces in a row
                    // are wrapped from that run. Each span closes before the trailing "\n". These
                    // build from htmlLine, so one that runs replaces any "Key:" or "Multicast
                    // Table" edit stored above for the same line.
                    if (mc3.Count >= 5 && !htmlLine.Contains("Address"))
                    {
                        NICArrayHTML[nicArrayIndex][htmlMainIndex] = htmlLine.Insert(0, @"<span>");
                        htmlLine = NICArrayHTML[nicArrayIndex][htmlMainIndex];
                        int tempStrPos = htmlLine.IndexOf("\n");
                        NICArrayHTML[nicArrayIndex][htmlMainIndex] = htmlLine.Insert(tempStrPos, @"</span>");
                    }
                    else if (mc2.Count == 8)
                    {
	                    startPos = htmlLine.IndexOf('>');
                        NICArrayHTML[nicArrayIndex][htmlMainIndex] = htmlLine.Insert(startPos + 1, @"<span>");
                        htmlLine = NICArrayHTML[nicArrayIndex][htmlMainIndex];
                        int tempStrPos = htmlLine.IndexOf("\n");
                        NICArrayHTML[nicArrayIndex][htmlMainIndex] = htmlLine.Insert(tempStrPos, @"</span>");
                    } else if (htmlLine.Contains("&nbsp&nbsp&nbsp"))
                    {
                        NICArrayHTML[nicArrayIndex][htmlMainIndex] = htmlLine.Insert(startPos, @"<span>");
                        htmlLine = NICArrayHTML[nicArrayIndex][htmlMainIndex];
                        int tempStrPos = htmlLine.IndexOf("\n");
                        NICArrayHTML[nicArrayIndex][htmlMainIndex] = htmlLine.Insert(tempStrPos, @"</span>");

                    }

                    htmlMainIndex++;
                    index++;
                }
                nicArrayIndex++;
            }


            while (!inarray[index].Contains(winIP)) index++;
            // Sized exactly: five header entries, one per remaining line after "Windows IP", and
            // two closing entries. With 30 lines from "Windows IP" to the end, the text array gets
            // 30 slots and the HTML array 36 (5 + 29 + 2).
            Array.Resize(ref winipOutput, inarray.Length - index + 6);
            Array.Resize(ref WinipPageText, inarray.Length - index);
            WinipPageText[verboseWinPageTextIndex++] = inarray[index];
            
            winipOutput[winipOutputIndex++] = mainStart + "\n";
            winipOutput[winipOutputIndex++] = inarray[index] + "\n";
            winipOutput[winipOutputIndex++] = mainEnd + "\n";
            winipOutput[winipOutputIndex++] = panelStart + "\n";
            index++;
            winipOutput[winipOutputIndex++] = pTab25Black + "\n";
            // Every remaining line, to the end of the file, belongs to the IP configuration panel.
            while (index < inarray.Length)
            {

                WinipPageText[verboseWinPageTextIndex++] = inarray[index];
                winipOutput[winipOutputIndex++] = "\t\t\t\t" + htmlBreak + inarray[index].Replace(" ", "&nbsp") + "\n";
                index++;
            }
            // Closes the paragraph and the panel div opened above.
            winipOutput[winipOutputIndex++] = "\t\t\t" + pEnd + "\n";
            winipOutput[winipOutputIndex++] = "\t\t\t" + divEnd + htmlBreak + "\n\n";



            // Generate HTML file
            File.WriteAllText(outfileHTML, string.Empty);
            // The file was just truncated, so the page starts with the head and the leading lines;
            // only filled entries are written.
            for (int i = 0; i < htmlOutputIndex; i++)
            {
                File.AppendAllText(outfileHTML, htmlOutput[i]);
            }

            // Generate TEXT file

            if (!inputOnShare)
            {
                // The text output replaces the input file itself, because inTextFile holds
                // args[0]. It starts with the leading lines, and team lines follow in the
                // summaries below.
                File.WriteAllText(inTextFile, string.Empty);
                for (int i = 0; i < NicPageTextIndex; i++)
                {
                    File.AppendAllText(inTextFile, NicPageText[i] + "\r\n");
                }

            }


            // Trims both arrays to the adapter count so that unused null keys stay out of the
            // sort. Then it sorts the keys with nicIndex carried along, leaving adapter indices in
            // key order.
            Array.Resize(ref nicIndex, nicArrayIndex);
            Array.Resize(ref nicSort, nicArrayIndex);
            Array.Sort(nicSort, nicIndex);

            if (!inputOnShare)
            {
                // A teaming summary of each team name and its member lines comes before the
                // detailed blocks, but only when teams exist.
                if (masterTeamList.Count > 0)
                    File.AppendAllText(inTextFile, "----------------------------- Teaming Summary -----------------------------\r\n\r\n");

                foreach (var team in masterTeamList)
                {
                    File.AppendAllText(inTextFile, team.teamName + "\r\n");
                    foreach (var member in team.teamMembers)
                    {
                        File.AppendAllText(inTextFile, member + "\r\n");
                    }
                    File.AppendAllText(inTextFile, "\r\n");

                }

                if (masterTeamList.Count > 0)
                    File.AppendAllText(inTextFile, "---------------------------------------------------------------------------\r\n");
            }

            // Each team gets a shaded paragraph of its properties, then the full panels of its
            // member adapters; the text file mirrors this order.
            foreach (var team in masterTeamList)
            {
                File.AppendAllText(outfileHTML, pTeam + "\r\n");
                File.AppendAllText(outfileHTML, team.teamNameHTML + htmlBreak + "\r\n");
                File.AppendAllText(outfileHTML, team.teamIPAddressHTML + htmlBreak + "\r\n");
                File.AppendAllText(outfileHTML, team.teamModeHTML + htmlBreak + "\r\n");
                File.AppendAllText(outfileHTML, team.teamLoadBalanceModeHTML + htmlBreak + "\r\n");
                // A timer line containing "99" is left out of both outputs.
                if (!team.teamLacpTimerHTML.Contains("99"))
                {
                    File.AppendAllText(outfileHTML, team.teamLacpTimerHTML + htmlBreak + "\r\n");
                }
                File.AppendAllText(outfileHTML, team.teamStatusHTML + htmlBreak + "\r\n");
                File.AppendAllText(outfileHTML, pEnd + "\r\n");

                if (!inputOnShare)
                {
                    File.AppendAllText(inTextFile, "\r\n" + team.teamName + "\r\n");
                    File.AppendAllText(inTextFile, team.teamIPAddress + "\r\n");
                    File.AppendAllText(inTextFile, team.teamMode + "\r\n");
                    File.AppendAllText(inTextFile, team.teamLoadBalanceMode + "\r\n");
                    if (!team.teamLacpTimer.Contains("99"))
                    {
                        File.AppendAllText(inTextFile, team.teamLacpTimer + "\r\n");
                    }
                    File.AppendAllText(inTextFile, team.teamStatus + "\r\n" + "\r\n");
                }

                // A member is matched by its bracketed part, brackets included, so the member line
                // must contain '[' and ']' or Substring throws. Adapters are scanned in sorted
                // order. Every adapter whose caption contains that text is written, then set to 99
                // so later members and the unteamed pass skip it. 99 cannot clash with a real
                // index, which is below 25.
                foreach (string member in team.teamMembers)
                {
                    int indexStart = member.IndexOf('[');
                    int indexEnd = member.IndexOf(']');
                    string memberConnection = member.Substring(indexStart, indexEnd - indexStart + 1);

                    for (int i = 0; i < nicSort.Length; i++)
                    {
                        int tempIndex = nicIndex[i];
                        if (tempIndex == 99)
                            continue;
                        if (NICArrayHTML[tempIndex][1].Contains(memberConnection))
                        {
                            nicIndex[i] = 99;
                            int j = 0, k = 0;
                            // Writes the adapter's HTML lines up to the first null, then closes
                            // the paragraph, inner div and panel div opened with its caption.
                            while (NICArrayHTML[tempIndex][j] != null)
                            {
                                File.AppendAllText(outfileHTML, NICArrayHTML[tempIndex][j++]);
                            }
                            File.AppendAllText(outfileHTML, "\t\t\t" + pEnd + "\n");
                            File.AppendAllText(outfileHTML, "\t\t" + divEnd + "\n");
                            File.AppendAllText(outfileHTML, "\t" + divEnd + "\n");

                            if (!inputOnShare)
                            {
                                while (NICArrayTEXT[tempIndex][k] != null)
                                {
                                    File.AppendAllText(inTextFile, NICArrayTEXT[tempIndex][k++] + "\r\n");
                                }
                            }
                        }
                    }
                }


                // A line break separates one team's output from the next.
                File.AppendAllText(outfileHTML, htmlBreak);
            }

            // The unteamed pass writes adapters not set to 99, in key order. The banner appears
            // once, before the first such adapter, and only when teams exist; with no teams, every
            // adapter appears here without a banner.
            bool bannerUnteamed = true;
            for (int i = 0; i < nicArrayIndex; i++)
            {
                int j = 0, k = 0;
                if (nicIndex[i] == 99)
                    continue;
                if (bannerUnteamed && masterTeamList.Count > 0)
                {
                    bannerUnteamed = false;
                    File.AppendAllText(outfileHTML, htmlBreak + "-------------------------------- UnTeamed NICs --------------------------------" + htmlBreak);
                    if (!inputOnShare)
                        File.AppendAllText(inTextFile, "\r\n-------------------------------- UnTeamed NICs --------------------------------\r\n\r\n");
                }
                while (NICArrayHTML[nicIndex[i]][j] != null)
                {                    
                    File.AppendAllText(outfileHTML, NICArrayHTML[nicIndex[i]][j++]);
                }
                File.AppendAllText(outfileHTML, "\t\t\t" + pEnd + "\n");
                File.AppendAllText(outfileHTML, "\t\t" + divEnd + "\n");
                File.AppendAllText(outfileHTML, "\t" + divEnd + "\n");
                
                if (!inputOnShare)
                {
                    while (NICArrayTEXT[nicIndex[i]][k] != null)
                    {
                        File.AppendAllText(inTextFile, NICArrayTEXT[nicIndex[i]][k++] + "\r\n");
                    }

                }

            }
            // The IP configuration panel comes last, then htmlEnd closes the page with the
            // accordion script, placed after every button it binds.
            File.AppendAllText(outfileHTML, "-------------------------------- IP Config Output --------------------------------");
            if (!inputOnShare)
                File.AppendAllText(inTextFile, "\r\n-------------------------------- IP Config Output --------------------------------\r\n\r\n");

            for (int i = 0; i < winipOutputIndex; i++)
            {
                File.AppendAllText(outfileHTML, winipOutput[i]);
            }
            if (!inputOnShare)
            {
                for (int i = 0; i < verboseWinPageTextIndex; i++)
                {
                    File.AppendAllText(inTextFile, WinipPageText[i] + "\r\n");
                }

            }


            File.AppendAllText(outfileHTML, "\t\t\t" + htmlEnd);


            // Prints the elapsed wall-clock time for the whole conversion.
            DateTime endTime = DateTime.Now;

            TimeSpan timeTaken = endTime - startTime;
            Console.WriteLine("Total Elapsed Time : " + timeTaken.ToString());
            Console.WriteLine("");

        }
    }
}
