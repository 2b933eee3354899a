/*
 * Surveys the local machine's network adapters and prints a plain-text console report. Main checks
 * the OS product name, prints system, BIOS, host name and uptime, then handles adapter teams in a
 * fixed order: GetTeamInfo builds the shared masterList, GetTeamDetail fills in each team, and
 * PrintTeamDetails prints them. It then walks the network-class registry subkeys and matches each
 * one to a physical adapter by instance id. For each match it prints connection and IP details
 * parsed from PowerShell text output, then passes the registry key to a registry dump method
 * chosen by PCI vendor id. The static fields carry scratch text and the current adapter's ids
 * between these steps.
 */
namespace QuadaZo
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Management.Automation;
    using Microsoft.Win32;

    partial class Program
    {
        /// <summary>
        /// Scratch buffer for the most recently formatted report line. Several methods overwrite it
        /// before each Console.WriteLine, so its value only matters between those two calls.
        /// </summary>
        public static string paramName = string.Empty;
        /// <summary>
        /// Set in Main from the current class subkey's NetCfgInstanceId value. It is then compared
        /// with each adapter's InstanceID to find the matching connection.
        /// </summary>
        public static string NetCfgInstanceId = "";
        /// <summary>
        /// Set in Main from the current class subkey's DeviceInstanceID value. Main reads the PCI
        /// vendor id from its "VEN_" segment, and it is also passed on to one of the registry dump
        /// methods.
        /// </summary>
        public static string DeviceInstanceID = "";
        public static string driverVersion = string.Empty;
        public static string InfPath = string.Empty;

        //*********************************************************
        //*********************************************************
        static void ExtraParameters (RegistryKey instanceKey, List<string> valueNames)
        {
            // Prints every named value of instanceKey, with the name left-aligned in a
            // 40-character column. The loop variable hides the static paramName field, so this
            // method never changes that field. Each value's registry kind picks the print format,
            // so a name missing from the key makes GetValueKind throw before anything is printed
            // for it.
            foreach (string paramName in valueNames)
            {
                var kind = instanceKey.GetValueKind(paramName);

                string[] strValue;
                byte[] byteValue;

                switch (kind)
                {
                    case RegistryValueKind.MultiString:
                        // A multi-string value is printed as quoted items separated by commas. For
                        // example, {"a","b"} prints as: "a", "b".
                        strValue = (string[])instanceKey.GetValue(paramName);
                        Console.Write("{0, -40}", paramName);
                        for (int i = 0; i < strValue.Length; i++)
                        {
                            // The comma comes before every item except the first, so there is no
                            // trailing comma and a single item prints with no comma at all.
                            if (i != 0) Console.Write(",");
                            Console.Write(" \"{0}\"", strValue[i]);
                        }

                        Console.WriteLine();
                        break;

                    case RegistryValueKind.Binary:
                        // A binary value is printed as space-separated two-digit uppercase hex
                        // bytes. For example, the bytes 0x01 and 0xAB print as " 01 AB".
                        byteValue = (byte[])instanceKey.GetValue(paramName);
                        Console.Write("{0, -40}", paramName);
                        for (int i = 0; i < byteValue.Length; i++)
                        {
                            Console.Write(" {0:X2}", byteValue[i]);
                        }

                        Console.WriteLine();
                        break;

                    default:
                        // Other kinds, such as strings and DWORDs, are printed through their
                        // default ToString formatting.
                        Console.WriteLine("{0, -40} {1}", paramName, instanceKey.GetValue(paramName));
                        break;
                }
            }
        }
        //*********************************************************
        //*********************************************************
        private static void DoIPConfig ()
        {
            try
            {
                // Runs "ipconfig /all" as a child process. With UseShellExecute false and no
                // output redirection, its output goes straight to this program's console, in line
                // with the rest of the report.
                Process ipConfigProcess = new Process();

                ipConfigProcess.StartInfo.FileName = "ipconfig.exe";
                ipConfigProcess.StartInfo.Arguments = "/all";
                ipConfigProcess.StartInfo.CreateNoWindow = false;
                ipConfigProcess.StartInfo.UseShellExecute = false;

                // WaitForExit blocks until ipconfig ends, so its output finishes before the caller
                // prints anything further.
                ipConfigProcess.Start();

                //  This code assumes the process you are starting will terminate itself.

                ipConfigProcess.WaitForExit();
            }
            catch (Exception e)
            {
                // Failures such as the executable not being found are reported as an error line,
                // and the report carries on.
                Console.WriteLine("ERROR: " + e.Message);
                Console.WriteLine(" ");
            }
        }
        //**********************************************************
        //**********************************************************
        private static void GetMellanoxFirmware (string cmdlet)
        {
            // Runs the given cmdlet with no parameters and prints a FirmwareVersion line for each
            // non-null result, using that result's VersionString property.
            using (PowerShell ps = PowerShell.Create())
            {
                ps.AddCommand(cmdlet);

                // execute the script
                try
                {
                    Collection<PSObject> PSOutput = ps.Invoke();

                    foreach (PSObject outputItem in PSOutput)
                    {
                        if (outputItem != null)
                        {
                            // Dereferencing Members["VersionString"].Value throws if the property
                            // is absent. The catch below then ends the method silently.
                            paramName = string.Format(fmtString40, "FirmwareVersion", outputItem.Members["VersionString"].Value.ToString());
                            Console.WriteLine(paramName);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure, from the cmdlet itself or from reading a result, ends the
                    // method with nothing more printed and no error shown.
                    return;
                }
            }
        }
        //*********************************************************
        //*********************************************************
        public class TeamInstance
        {
            /// <summary>
            /// Holds one adapter team. The mode, algorithm, status and LacpTimer fields keep the
            /// cmdlet's values as text, and PrintTeamDetails maps that text to labels.
            /// </summary>
            public string teamName;
            public string teamingMode;
            public string loadBalancingAlgorithm;
            public string status;
            public string LacpTimer;
            public string ipAddress;

            /// <summary>
            /// memberNICs and memberDescriptions are always appended together in GetTeamInfo, so
            /// their counts match. PrintTeamDetails prints the count from the first list and the
            /// lines from the second.
            /// </summary>
            public List<string> memberNICs = new List<string>();
            public List<string> memberDescriptions = new List<string>();
        }

        //********************************************************
        //********************************************************
        public static List<TeamInstance> masterList = new List<TeamInstance>();

        //********************************************************
        //********************************************************
        private static void PrintTeamDetails ()
        {
            // Sorts teams by name before printing, so the order of the report does not depend on
            // the order in which members came back.
            masterList.Sort((x, y) => x.teamName.CompareTo(y.teamName));

            foreach (TeamInstance team in masterList)
            {

                // Each field is printed through fmtString40, so labels line up with the other
                // report lines. This method relies on GetTeamDetail having filled teamingMode,
                // loadBalancingAlgorithm and status; if those are still null, the ToString calls
                // below throw.
                string paramName = string.Format(fmtString40, "Team Name", team.teamName);
                Console.WriteLine(paramName);

                paramName = string.Format(fmtString40, "Team IP Address", team.ipAddress);
                Console.WriteLine(paramName);

                /*
                * TeamingMode            : 0 - Static
                *                          1 - Switch Independent
                *                          2 - Lacp
                * 
                */
                string teamMode = team.teamingMode.ToString();
                // The mode text is compared as a string. For example, "1" becomes "(1) - Switch
                // Independent", and any other text is kept but marked with an UNKNOWN prefix.
                switch (teamMode)
                {
                    case "0" :
                        teamMode = "(0) - Static";
                        break;
                  
                    case "1" :
                        teamMode = "(1) - Switch Independent";
                        break;

                    case "2" :
                        teamMode = "(2) - LACP";
                        break;
                      
                    default:
                        teamMode = "*** UNKNOWN VALUE --> " + teamMode;
                        break;
                }
                paramName = string.Format(fmtString40, "Teaming Mode", teamMode);
                Console.WriteLine(paramName);

                /*
                 * LoadBalancingAlgorithm : 0 - TransportPorts
                 *                          2 - IPAddresses
                 *                          3 - MacAddresses
                 *                          4 - HyperVPort
                 *                          5 - Dynamic
                 */
                string loadBalance = team.loadBalancingAlgorithm.ToString();
                // There is no case for "1", so that text falls to the default and prints as "***
                // UNKNOWN VALUE --> 1".
                switch (loadBalance)
                {
                    case "0" :
                        loadBalance = "(0) - TransportPorts";
                        break;

                    case "2" :
                        loadBalance = "(2) - IPAddresses";
                        break;

                    case "3" :
                        loadBalance = "(3) - MacAddresses";
                        break;

                    case "4" :
                        loadBalance = "(4) - HyperVPort";
                        break;

                    case "5":
                        loadBalance = "(5) - Dynamic";
                        break;

                    default:
                        loadBalance = "*** UNKNOWN VALUE --> " + loadBalance;
                        break;
                }
                paramName = string.Format(fmtString40, "Load Balancing Algorithm", loadBalance);
                Console.WriteLine(paramName);

                /*
                 * Status                 : 0 - Up
                 *                          1 - Down
                 *                          2 - Degraded
                 */

                string teamStatus = team.status.ToString();
                // Status codes are mapped the same way as the mode: 0, 1 and 2 get labels, and
                // anything else is flagged as unknown.
                switch (teamStatus)
                {
                    case "0" :
                        teamStatus = "(0) - Up";
                        break;

                    case "1" :
                        teamStatus = "(1) - Down";
                        break;

                    case "2":
                        teamStatus = "(2) - Degraded";
                        break;

                    default:
                        teamStatus = "*** UNKNOWN VALUE --> " + teamStatus;
                        break;
                }
                paramName = string.Format(fmtString40, "Status", teamStatus);
                Console.WriteLine(paramName);

                /*
                 * LacpTimer              : 99 - if teammode NON-LACP
                 *                          0 - Slow
                 *                          1 - Fast
                 */
                if (team.LacpTimer == null)
                {
                    // A null LacpTimer prints as "99", the same text as an explicit 99 value,
                    // which the comment above describes as the non-LACP case.
                    paramName = string.Format(fmtString40, "Lacp Timer", "99");
                    Console.WriteLine(paramName);
                }
                else
                {
                    string lacpTimer = team.LacpTimer;
                    // GetTeamDetail stores "99" when the property read fails, so "99" is passed
                    // through here unchanged rather than flagged as unknown.
                    switch (lacpTimer)
                    {
                        case "0" :
                            lacpTimer = "(0) - Slow";
                            break;

                        case "1" :
                            lacpTimer = "(1) - Fast";
                            break;

                        case "99":
                            lacpTimer = "99";
                            break;

                        default:
                            lacpTimer = "*** UNKNOWN VALUE --> " + lacpTimer;
                            break;
                    }
                    paramName = string.Format(fmtString40, "Lacp Timer", lacpTimer);
                    Console.WriteLine(paramName);
                }

                // Prints the member count in parentheses, for example "(2)". It is followed by one
                // "[name] description" line per member, as built in GetTeamInfo.
                paramName = string.Format(fmtString40, "Team Members", "(" + team.memberNICs.Count.ToString() + ")");
                Console.WriteLine(paramName);
                foreach (string s in team.memberDescriptions)
                {
                    Console.WriteLine(s);
                }

                Console.WriteLine("");
            }

        }
        //*********************************************************
        //*********************************************************
        private static bool GetTeamDetail ()
        {
            // For each team already in masterList, one PowerShell pipeline reads the team's
            // settings and a second reads its IP address. This method must run after GetTeamInfo,
            // and PrintTeamDetails needs it to have returned true.
            foreach (TeamInstance team in masterList)
            {
                using (PowerShell ps = PowerShell.Create())
                {
                    ps.AddCommand("Get-NetLbfoTeam");
                    // The team name is passed as the cmdlet's name filter, so only that team's
                    // record should come back.
                    ps.AddParameter("-Name", team.teamName);
                    Collection<PSObject> output = ps.Invoke();

                    foreach (PSObject outputItem in output)
                    {
                        try
                        {
                            // These three properties are required. If any of them cannot be read,
                            // the method prints an error and returns false at once, leaving later
                            // teams unfilled and skipping PrintTeamDetails.
                            team.teamingMode = outputItem.Members["TeamingMode"].Value.ToString();
                            team.loadBalancingAlgorithm = outputItem.Members["LoadBalancingAlgorithm"].Value.ToString();
                            team.status = outputItem.Members["Status"].Value.ToString();
                        }
                        catch (Exception)
                        {
                            Console.WriteLine("ERROR Generated: Get-NetlbfoTeam -Name " + team.teamName);
                            Console.WriteLine("");
                            return false;
                        }

                        try
                        {
                            // LacpTimer is read separately. When Value is null, ToString throws
                            // NullReferenceException, and the timer is recorded as "99" instead of
                            // failing the team.
                            team.LacpTimer = outputItem.Members["LacpTimer"].Value.ToString();
                        }
                        catch (NullReferenceException)
                        {
                            team.LacpTimer = "99";
                        }
                    }
                }

                using (PowerShell ps2 = PowerShell.Create())
                {
                    ps2.AddCommand("Get-NetIPAddress");
                    // The team name is used as the interface alias, which assumes the team
                    // interface carries the same name as the team.
                    ps2.AddParameter("-InterfaceAlias", team.teamName);
                    Collection<PSObject> output2 = ps2.Invoke();

                    foreach (PSObject outputItem in output2)
                    {
                        try
                        {
                            // Each returned address overwrites the previous one, so when the
                            // interface has several addresses, the last one returned is the one
                            // kept.
                            team.ipAddress = outputItem.Members["IPAddress"].Value.ToString();
                        }
                        catch (Exception)
                        {
                            // A failure here prints a message but does not abort. The team keeps
                            // whatever ipAddress it already had, which may be null.
                            Console.WriteLine("Exception getting Team IP Address");
                        }
                    }
                }
            }
            return true;
        }
        //**********************************************************
        //**********************************************************
        private static void GetTeamInfo ()
        {
            // Builds masterList from team members alone. Each member record names its team, so
            // teams are found by grouping members on that name.
            using (PowerShell ps = PowerShell.Create())
            {
                ps.AddCommand("Get-NetLbfoTeamMember");
                Collection<PSObject> psOutput = ps.Invoke();

                foreach (PSObject outputItem in psOutput)
                {
                    if (outputItem != null)
                    {
                        string teamName = outputItem.Members["Team"].Value.ToString();

                        // Looks for an existing team with this name. The first member seen for a
                        // team creates the TeamInstance, and later members for that name are
                        // appended to it.
                        TeamInstance foundTeam = masterList.FirstOrDefault(team => team.teamName == teamName);

                        if (foundTeam == null)
                        {
                            TeamInstance newTeam = new TeamInstance();

                            newTeam.teamName = teamName;
                            masterList.Add(newTeam);

                            newTeam.memberNICs.Add(outputItem.Members["Name"].Value.ToString());
                            // Each description line has the form "[member name] interface
                            // description", for example "[NIC1] Some Adapter".
                            newTeam.memberDescriptions.Add("[" + outputItem.Members["Name"].Value.ToString() + "] " + outputItem.Members["InterfaceDescription"].Value.ToString());
                        }
                        else
                        {
                            foundTeam.memberNICs.Add(outputItem.Members["Name"].Value.ToString());
                            foundTeam.memberDescriptions.Add("[" + outputItem.Members["Name"].Value.ToString() + "] " + outputItem.Members["InterfaceDescription"].Value.ToString());
                        }

                    }
                }
            }
        }

        //*********************************************************
        //*********************************************************
        private static List<string> GetInterfaces(string cmdlet, string parameter)
        {
            // Runs a cmdlet with one switch parameter (AddParameter with no value) and returns the
            // Name property of each non-null result, in the order returned. Main calls it as
            // Get-NetAdapter -Physical to list physical adapters.
            List<string> retval = new List<string>();

            using (PowerShell ps = PowerShell.Create())
            {
                ps.AddCommand(cmdlet);
                ps.AddParameter(parameter);

                // execute the script
                Collection<PSObject> PSOutput = ps.Invoke();

                foreach (PSObject outputItem in PSOutput)
                {
                    if (outputItem != null)
                    {
                        retval.Add(outputItem.Members["Name"].Value.ToString());
                    }
                }
            }

            return retval;
        }
        //*********************************************************
        //*********************************************************
        private static string GetInstanceID(string nic)
        {
            // Pipes Get-NetAdapter for one adapter into Format-List and Out-String, so the result
            // is display text of the form "InstanceID : {...}" rather than an object. If the
            // pipeline returns several items, the last one wins.
            string retval = string.Empty;

            using (PowerShell ps = PowerShell.Create())
            {
                ps.AddCommand("Get-NetAdapter").AddParameter("Name", nic);
                ps.AddCommand("Format-List").AddParameter("Property", "InstanceID");
                ps.AddCommand("Out-String");

                // execute the script
                Collection<PSObject> PSOutput = ps.Invoke();

                foreach (PSObject outputItem in PSOutput)
                {
                    // The caller cuts this text at its first colon and trims the rest. For
                    // example, "\r\nInstanceID : {ABC}\r\n" yields "{ABC}". If there is no colon,
                    // IndexOf returns -1 and the whole text is trimmed instead.
                    retval = outputItem.ToString();
                }
            }

            return retval;
        }
        //*********************************************************
        //*********************************************************
        private static string GetInterfaceDescription(string nic)
        {
            // Uses the same text pipeline as GetInstanceID, but selects InterfaceDescription. Main
            // again keeps only the trimmed text after the first colon.
            string retval = string.Empty;

            using (PowerShell ps = PowerShell.Create())
            {
                ps.AddCommand("Get-NetAdapter").AddParameter("Name", nic);
                ps.AddCommand("Format-List").AddParameter("Property", "InterfaceDescription");
                ps.AddCommand("Out-String");

                // execute the script
                Collection<PSObject> PSOutput = ps.Invoke();

                foreach (PSObject outputItem in PSOutput)
                {
                    retval = outputItem.ToString();
                }
            }

            return retval;
        }
        //*********************************************************
        //*********************************************************
        private static string GetNetAdapterSRIOV(string nic)
        {
            // Runs Get-NetAdapterSriov for one adapter and returns the display string of the last
            // result, or an empty string if there are none.
            string retval = string.Empty;

            using (PowerShell ps = PowerShell.Create())
            {
                ps.AddCommand("Get-NetAdaptersriov").AddParameter("Name", nic);

                // execute the script
                Collection<PSObject> PSOutput = ps.Invoke();

                foreach (PSObject outputItem in PSOutput)
                {
                    retval = outputItem.ToString();

                    // If a result has no NumVFs property, this dereference throws, and the
                    // exception propagates out of the method.
                    string numVFs = outputItem.Members["NumVFs"].Value.ToString();

                }
            }

            return retval;
        }

        //*********************************************************
        //*********************************************************
        private static string GetIPConfiguration(string nic)
        {
            // Returns the detailed IP configuration of one interface as display text. The
            // Out-String pieces are concatenated, so Main can split the whole block into lines.
            string retval = string.Empty;

            using (PowerShell ps = PowerShell.Create())
            {
                ps.AddCommand("Get-NetIPConfiguration").AddParameter("InterfaceAlias", nic).AddParameter("Detailed");
                ps.AddCommand("Out-String");

                // execute the script
                Collection<PSObject> PSOutput = ps.Invoke();

                foreach (PSObject outputItem in PSOutput)
                {
                    retval += outputItem.ToString();
                }
            }

            return retval;
        }
        //*********************************************************
        //*********************************************************
        private static void OutputTitleHeader (char charToUse, int count)
        {
            // Prints a rule of repeated characters that is at least 80 wide. For example, with a
            // 50-character description and a 10-character connection name, Main asks for 68, and
            // 80 characters are printed.
            if (count < 80)
                count = 80;

            for (int i = 0; i < count; i++)
            {
                Console.Write(charToUse);
            }

            Console.Write("\n");
        }
        static void Main (string[] args)
        {
            // Every registry path below is opened relative to HKEY_LOCAL_MACHINE.
            RegistryKey localMachine = Registry.LocalMachine;
            int pos = 0;

            // Do startup time stuff...
            Console.WriteLine("");
            Console.WriteLine("PrivoTo 11.00.21.0 DRARORO ProLiant NIC Survey Utility");
            Console.WriteLine("Feedback to feedback@survey-tools.example");
            Console.WriteLine("");

            // Taken before any work starts, so the total elapsed time printed at the end covers
            // the whole survey.
            DateTime start = DateTime.Now;

            Console.WriteLine(start.ToString("F"));
            Console.WriteLine("");
            Console.WriteLine("");

            string osInfoPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows NT\CurrentVersion";
            RegistryKey osInfoKey = localMachine.OpenSubKey(osInfoPath);

            // The OS product name read here decides which branch below runs. Only the last branch
            // performs the survey.
            string osVersion = (string)osInfoKey.GetValue("ProductName");

            paramName = string.Format(fmtString40, "Operating System:", osVersion);
            Console.WriteLine(paramName);
            Console.WriteLine("");

            // "2008" is tested first, so a product name containing it is rejected even if it also
            // contains one of the accepted numbers.
            if (osVersion.Contains("2008"))
            {
                Console.WriteLine("*** This version of SolteZo is ONLY for Windows 2012/2016/2019 ***");
                Console.WriteLine("");
            }
            else if (!osVersion.Contains("2012") && !osVersion.Contains("2016") && !osVersion.Contains("2019") && !osVersion.Contains("Windows 10"))
            {
                Console.WriteLine("*** This version of SolteZo is ONLY for Windows 2012/2016/2019 ***");
                Console.WriteLine("");
                Console.WriteLine("osVersion = " + osVersion);
                Console.WriteLine("");
            }
            else
            {
                /*
                 * Windows Section
                 */

                // Registry operations
                try
                {
                    // The system and BIOS details come from one registry key. A missing key or
                    // value throws and is caught below, which prints one error line and lets the
                    // survey continue.
                    RegistryKey systemInfoKey = localMachine.OpenSubKey(@"System\CurrentControlSet\Control\SystemInformation");

                    string systemProductName = systemInfoKey.GetValue("SystemProductName").ToString();
                    string systemManufacturer = systemInfoKey.GetValue("SystemManufacturer").ToString();
                    string biosReleaseDate = systemInfoKey.GetValue("BIOSReleaseDate").ToString();
                    string biosVersion = systemInfoKey.GetValue("BIOSVersion").ToString();

                    paramName = string.Format(fmtString40, "System Description", systemManufacturer + " " + systemProductName);
                    Console.WriteLine(paramName);
                    Console.WriteLine("");

                    paramName = string.Format(fmtString40, "BIOS Information:", biosVersion + " " + biosReleaseDate);
                    Console.WriteLine(paramName);
                    Console.WriteLine("");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("ERROR - Trying to retrieve BIOS information: " + ex.Message);
                    Console.WriteLine("");
                }


                // Get Computer name
                string hostName = Environment.MachineName;

                // Print Computer Information

                paramName = string.Format(fmtString40, "Computer Name:", hostName);
                Console.WriteLine(paramName);
                Console.WriteLine("");

                // Get all the interfaces
                List<string> interfaceList = GetInterfaces("Get-NetAdapter", "-Physical");

                // interfaceNames and instanceIDs are parallel arrays: slot i holds an adapter's
                // name and its trimmed InstanceID. Slots never filled stay null.
                int i = 0;
                string[] interfaceNames = new String[64];
                string[] instanceIDs = new String[64];

                // Splitting on '\n' only leaves a '\r' at the end of each line. The Trim calls on
                // extracted values remove it.
                char[] delimiterChars = { '\n' };

                foreach (string nic in interfaceList)
                {
                    interfaceNames[i] = nic;
                    string instanceID = GetInstanceID(nic);
                    pos = instanceID.IndexOf(":");
                    // Keeps only the text after the first colon of the Format-List output, which
                    // is the bare instance id later compared with NetCfgInstanceId.
                    instanceIDs[i] = instanceID.Substring(pos + 1).Trim();

                    i++;
                }

                // GUID for Network CLASS
                RegistryKey localMachineClassNetwork = localMachine.OpenSubKey(@"System\CurrentControlSet\Control\Class\{4D36E972-E325-11CE-BFC1-08002bE10318}");
                // Subkey names are read once. Each one is reopened below by its full path.
                string[] classNetworkKeys = localMachineClassNetwork.GetSubKeyNames();

                // The GetTickCount64 value is treated as milliseconds. For example, 90061000
                // prints as 1.01:01:01.
                TimeSpan t = TimeSpan.FromMilliseconds(GetTickCount64());
                paramName = string.Format(fmtString40, "System Uptime :", t.ToString());
                Console.WriteLine(paramName);
                Console.WriteLine("");

                GetTeamInfo();

                // Team details are printed only if every team's settings were read. A failure in
                // GetTeamDetail has already printed its own error.
                if (GetTeamDetail())
                {
                    PrintTeamDetails();
                }


                // iterate through subkeys for each ethernet interface
                foreach (string subKey in classNetworkKeys)
                {
                    int number = 0;
                    // Only numeric subkey names, such as "0000" and "0001", are adapter instances.
                    // Other names fail TryParse and are skipped.
                    bool parsed = int.TryParse(subKey, out number);

                    if (!parsed)
                    {
                        continue;
                    }

                    // Marks the start of this subkey's processing, so each adapter section ends
                    // with its own elapsed time.
                    DateTime nicStart = DateTime.Now;
                    RegistryKey currentKey = localMachine.OpenSubKey(@"System\CurrentControlSet\Control\Class\{4D36E972-E325-11CE-BFC1-08002bE10318}\" + subKey);
                    string[] currentValueNames = currentKey.GetValueNames();

                    string driverDesc = string.Empty;

                    try
                    {
                        // GetValue returns null when DriverDesc is absent, so ToString throws, and
                        // the catch skips the subkey. Only keys with a driver description go on.
                        driverDesc = currentKey.GetValue("DriverDesc").ToString();
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    NetCfgInstanceId = currentKey.GetValue("NetCfgInstanceId").ToString();
                    DeviceInstanceID = currentKey.GetValue("DeviceInstanceID").ToString();
                    string providerName = currentKey.GetValue("ProviderName").ToString();

                    // The counter i is reused from the earlier fill loop, so it must be reset
                    // before walking the parallel arrays again.
                    i = 0;
                    foreach (string connection in interfaceNames)
                    {
                        // Only the adapter slot whose instance id equals this subkey's
                        // NetCfgInstanceId gets a report section. Null slots never match the
                        // string read from the registry, so they are skipped.
                        if (instanceIDs[i++] != NetCfgInstanceId)
                        {
                            continue;
                        }
                        string VendorID = string.Empty;

                        // The vendor id is the four characters after "VEN_". For example,
                        // "PCI\VEN_ABCD&DEV_1234" gives "ABCD". The checks run in order, so a
                        // later match overrides this value.
                        if (DeviceInstanceID.ToUpper().Contains("VEN_"))
                        {
                            int venPos = DeviceInstanceID.IndexOf("VEN_");
                            VendorID = (DeviceInstanceID.Substring(venPos + 4, 4)).ToUpper();
                        }

                        // A device instance id containing "BDRV" gets a fixed vendor id in place
                        // of any value read from "VEN_".
                        if (DeviceInstanceID.ToUpper().Contains("BDRV"))
                        {
                            VendorID = "14E4";
                        }

                        // A match on the provider name or the driver description sets a fixed
                        // vendor id last. This overrides both earlier checks.
                        if (providerName.Contains("Mellanox") || driverDesc.Contains("Mellanox"))
                        {
                            VendorID = "15B3";
                        }

                        string desc = GetInterfaceDescription(connection);

                        pos = desc.IndexOf(":");
                        // Keeps the trimmed text after the first colon, so a description that
                        // contains a colon of its own keeps everything after the label.
                        String adapterDescription = desc.Substring(pos + 1).Trim();

                        //*****************************************************
                        // Interface Information
                        //*****************************************************

                        Console.WriteLine("");
                        // The header width is the description plus the bracketed connection name
                        // plus padding. OutputTitleHeader raises it to at least 80.
                        OutputTitleHeader('*', adapterDescription.Length + connection.Length + 8);
                        Console.WriteLine("");
                        Console.WriteLine("[" + connection + "]   " + adapterDescription);
                        OutputTitleHeader('*', adapterDescription.Length + connection.Length + 8);
                        Console.WriteLine("");

                        // Connection Name and Full NIC Name
                        Console.WriteLine("++++++++++++++++++++++ Adapter Connection Information +++++++++++++++++++++++++++++++++");
                        Console.WriteLine("");
                        paramName = string.Format(fmtString40, "Connection Name", connection);
                        Console.WriteLine(paramName);

                        paramName = string.Format(fmtString40, "Description", adapterDescription);
                        Console.WriteLine(paramName);

                        desc = GetIPConfiguration(connection);

                        // The detailed configuration text becomes one entry per non-empty line,
                        // each of the form "Property : value".
                        var lines = desc.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

                        GetNetAdapterSRIOV(connection);

                        // Holders for parsing IPConfiguration strings
                        string ipv4 = string.Empty;
                        string ipv4Address = string.Empty;
                        string ipv6 = string.Empty;
                        string ipv6Address = string.Empty;
                        string dhcpInfo = string.Empty;
                        string gatewayAddress = string.Empty;
                        string gatewayInfo = string.Empty;
                        string mtuInfo = string.Empty;

                        // Each wanted property is found by substring and takes the trimmed text
                        // after the first colon. If a property appears on several lines, the last
                        // one wins. Because the first colon is the label separator,
                        // "IPv6LinkLocalAddress : fe80::1%5" keeps "fe80::1%5" intact.
                        foreach (string strVal in lines)
                        {

                            pos = strVal.IndexOf(":");

                            if (strVal.Contains("IPv4Address"))
                            {
                                ipv4Address = strVal.Substring(pos + 1).Trim();
                            }

                            if (strVal.Contains("IPv4DefaultGateway"))
                            {
                                gatewayAddress = strVal.Substring(pos + 1).Trim();
                            }

                            if (strVal.Contains("NetIPv4Interface.DHCP"))
                            {
                                dhcpInfo = strVal.Substring(pos + 1).Trim();
                            }

                            if (strVal.Contains("NetIPv4Interface.NlMTU"))
                            {
                                mtuInfo = strVal.Substring(pos + 1).Trim();
                            }

                            if (strVal.Contains("IPv6LinkLocalAddress"))
                            {
                                ipv6Address = strVal.Substring(pos + 1).Trim();
                            }
                        }


                        // Missing properties stay empty, so their labels still print with a blank
                        // value.
                        dhcpInfo = string.Format(fmtString40, "DHCP", dhcpInfo);
                        Console.WriteLine(dhcpInfo);

                        ipv4 = string.Format(fmtString40, "IPv4 Address", ipv4Address);
                        Console.WriteLine(ipv4);

                        ipv6 = string.Format(fmtString40, "IPv6 Address", ipv6Address);
                        Console.WriteLine(ipv6);

                        gatewayInfo = string.Format(fmtString40, "IPv4 Gateway", gatewayAddress);
                        Console.WriteLine(gatewayInfo);

                        mtuInfo = string.Format(fmtString40, "MTU", mtuInfo);
                        Console.WriteLine(mtuInfo);

                        // Get Registry Keys for each NIC.  This allows us to dump any found details in the registry
                        Console.WriteLine("");
                        Console.WriteLine("++++++++++++++++++++++++++ Adapter Registry Values ++++++++++++++++++++++++++++++++++++");
                        Console.WriteLine("");

                        // The vendor id picks which registry dump method receives this adapter's
                        // key and value names. An id matching none of these branches prints the
                        // heading with no registry values.
                        if (VendorID == "8086")
                        {
                            Output_Intel_Registry(currentKey, currentValueNames);
                        }
                        else if (VendorID == "14E4")
                        {
                            Output_Broadcom_Registry(currentKey, currentValueNames, adapterDescription, DeviceInstanceID);
                        }
                        else if (VendorID == "1077")
                        {
                            Output_QLogic_Registry(currentKey, currentValueNames);
                        }
                        else if (VendorID == "19A2" || VendorID == "10DF")
                        { 
                            Output_Emulex_Registry(currentKey, currentValueNames);
                        }
                        else if (VendorID == "15B3")
                        { 
                            Output_Mellanox_Registry(currentKey, currentValueNames);
                        }


                        // The elapsed time is measured from nicStart. Because it is taken once per
                        // matched adapter, it covers the subkey lookup as well as that adapter's
                        // queries and output.
                        DateTime nicFinish = DateTime.Now;
                        TimeSpan nicDelta = nicFinish - nicStart;
                        Console.WriteLine("NIC Elapsed Time : " + nicDelta.ToString());
                    }
                }
                // The full ipconfig listing is appended after every adapter section, and before
                // the total elapsed time.
                DoIPConfig();

                DateTime finish = DateTime.Now;
                TimeSpan delta = finish - start;
                Console.WriteLine("");
                Console.WriteLine("Total Elapsed Time : " + delta.ToString());
            }
        }
    }
}
