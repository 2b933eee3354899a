/*
 * Prints one adapter's settings from its registry key, then live details from the adapter itself,
 * all to the console. Output_Mellanox_Registry reads a fixed sequence of named values from
 * instanceKey. It turns many numeric codes into labelled text and prints each value that is
 * present through fmtString40 into the shared paramName member. Each printed name is struck off a
 * working copy of valueNames, so ExtraParameters can show whatever was not handled. DriverVersion
 * and InfPath are also saved in class members; InfPath later locates the INF file that is scanned
 * for a driver file name. The method ends with NDIS.MiniportDriver queries and a firmware lookup,
 * all keyed by the NetCfgInstanceId member.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace QuadaZo
{   
    partial class Program
    {
        /// <summary>
        /// valueNames is treated as the list of names under instanceKey: whatever is still in it
        /// after the reads below goes to ExtraParameters. Output order follows the order of the
        /// reads in this method, not the order of valueNames. Nothing is returned. As side effects,
        /// driverVersion and InfPath are overwritten with this key's values (or the "-" sentinel),
        /// so code reading them afterwards sees this adapter.
        /// </summary>
        static void Output_Mellanox_Registry(Microsoft.Win32.RegistryKey instanceKey, String[] valueNames)
        {
            // A copy, so striking names off never alters the caller's array. List.Remove compares
            // with ordinal, case-sensitive equality and drops only the first match. A name that
            // differs from a literal below only in letter case, or that appears twice in
            // valueNames, therefore stays in the list and is printed again by ExtraParameters.
            List<string> remainingValues = new List<string>(valueNames);

            // Every read below uses "-" as the default for an absent value, and the same string is
            // the "not present" test after each switch, so a value stored as exactly "-" is
            // skipped as if missing. DoNotExpandEnvironmentNames returns expandable strings with
            // their %name% references left in. ToString turns a DWORD into its decimal text, which
            // is what the case labels compare against.
            string regValue = instanceKey.GetValue("*EncapsulatedPacketTaskOffload", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // This switch shape repeats throughout. Known codes become "(code) - label". The "-"
            // case leaves the sentinel alone so nothing is printed. Any other text is kept but
            // given the invalid prefix, so an unexpected setting still shows. For example, "1"
            // prints as (1) - Enabled, while "7" prints as *** INVALID VALUE --> 7.
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            // Printing and removing happen together and only for a value that was read. The Remove
            // is what keeps ExtraParameters from listing this name a second time, so a new block
            // must do both or the name shows twice.
            if (regValue != "-")
            {
                remainingValues.Remove("*EncapsulatedPacketTaskOffload");
                // paramName is a member that every block overwrites. It only carries the formatted
                // line to the WriteLine that follows and holds nothing between blocks.
                paramName = string.Format(fmtString40, "*EncapsulatedPacketTaskOffload", regValue);
                Console.WriteLine(paramName);
            }

            // Same two-state table as the block above; a stored 2 here is not a valid code and
            // prints with the invalid prefix rather than being dropped.
            regValue = instanceKey.GetValue("*EncapsulatedPacketTaskOffloadNvgre", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*EncapsulatedPacketTaskOffloadNvgre");
                paramName = string.Format(fmtString40, "*EncapsulatedPacketTaskOffloadNvgre", regValue);
                Console.WriteLine(paramName);
            }

            // The Vxlan variant is read and removed under its own exact name; all three
            // encapsulated-offload names must match the list entries character for character, case
            // included.
            regValue = instanceKey.GetValue("*EncapsulatedPacketTaskOffloadVxlan", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*EncapsulatedPacketTaskOffloadVxlan");
                paramName = string.Format(fmtString40, "*EncapsulatedPacketTaskOffloadVxlan", regValue);
                Console.WriteLine(paramName);
            }

            // Four-state code: 1 and 2 each enable one direction and 3 enables both, so 3 is the
            // union of 1 and 2. The same table is reused by the IP, TCP/UDP and UDP checksum
            // blocks further down, so a label change here should be made in all of them.
            regValue = instanceKey.GetValue("*FlowControl", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Tx Enabled";
                    break;
                case ("2"):
                    regValue = "(2) - Rx Enabled";
                    break;
                case ("3"):
                    regValue = "(3) - Rx & Tx Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*FlowControl");
                paramName = string.Format(fmtString40, "*FlowControl", regValue);
                Console.WriteLine(paramName);
            }

            // Plain two-state table; a missing value produces no line at all, not a "Disabled"
            // line, because the sentinel case skips printing.
            regValue = instanceKey.GetValue("*HeaderDataSplit", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*HeaderDataSplit");
                paramName = string.Format(fmtString40, "*HeaderDataSplit", regValue);
                Console.WriteLine(paramName);
            }

            // Unlike most names read above, this one has no leading asterisk. The literal must
            // match the stored name exactly, case included, for Remove to take it off the list.
            regValue = instanceKey.GetValue("IgnoreFCS", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("IgnoreFCS");
                paramName = string.Format(fmtString40, "IgnoreFCS", regValue);
                Console.WriteLine(paramName);
            }

            // Printed raw: with no switch, any number passes through as it is and nothing can be
            // flagged with the invalid prefix.
            regValue = instanceKey.GetValue("*IfType", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*IfType");
                paramName = string.Format(fmtString40, "*IfType", regValue);
                Console.WriteLine(paramName);
            }

            // Two-state table; a value such as 2 gets the invalid prefix even if a driver accepts
            // it, since only 0 and 1 are listed.
            regValue = instanceKey.GetValue("*InterruptModeration", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*InterruptModeration");
                paramName = string.Format(fmtString40, "*InterruptModeration", regValue);
                Console.WriteLine(paramName);
            }

            // Four-state Tx/Rx table; for example, a stored 2 prints as (2) - Rx Enabled, and 4
            // prints as *** INVALID VALUE --> 4.
            regValue = instanceKey.GetValue("*IPChecksumOffloadIPv4", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Tx Enabled";
                    break;
                case ("2"):
                    regValue = "(2) - Rx Enabled";
                    break;
                case ("3"):
                    regValue = "(3) - Rx & Tx Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*IPChecksumOffloadIPv4");
                paramName = string.Format(fmtString40, "*IPChecksumOffloadIPv4", regValue);
                Console.WriteLine(paramName);
            }

            // The printed label here is "*Jumbo Packet", with a space, while the name read and
            // removed stays "*JumboPacket"; searching the output for the registry name must allow
            // for this.
            regValue = instanceKey.GetValue("*JumboPacket", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*JumboPacket");
                paramName = string.Format(fmtString40, "*Jumbo Packet", regValue);
                Console.WriteLine(paramName);
            }

            // The three large-send values (*LsoV1IPv4, *LsoV2IPv4, *LsoV2IPv6) use identical
            // two-state tables and are independent reads; one may print while the others are
            // absent.
            regValue = instanceKey.GetValue("*LsoV1IPv4", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*LsoV1IPv4");
                paramName = string.Format(fmtString40, "*LsoV1IPv4", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("*LsoV2IPv4", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*LsoV2IPv4");
                paramName = string.Format(fmtString40, "*LsoV2IPv4", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("*LsoV2IPv6", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*LsoV2IPv6");
                paramName = string.Format(fmtString40, "*LsoV2IPv6", regValue);
                Console.WriteLine(paramName);
            }

            // The printed label is "*MaxRSSProcessors", cased differently from the name read. The
            // Remove literal keeps the registry spelling, and that is the one that must match the
            // list entry.
            regValue = instanceKey.GetValue("*MaxRssProcessors", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*MaxRssProcessors");
                paramName = string.Format(fmtString40, "*MaxRSSProcessors", regValue);
                Console.WriteLine(paramName);
            }

            // Shown as the raw number with no label table, as is *PhysicalMediaType below.
            regValue = instanceKey.GetValue("*MediaType", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*MediaType");
                paramName = string.Format(fmtString40, "*MediaType", regValue);
                Console.WriteLine(paramName);
            }

            // Two-state table; only 0 and 1 are accepted.
            regValue = instanceKey.GetValue("*NetworkDirect", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*NetworkDirect");
                paramName = string.Format(fmtString40, "*NetworkDirect", regValue);
                Console.WriteLine(paramName);
            }

            // Node ids 0 to 7 get a label. Any other number, for example 8, falls to default and
            // appears as *** INVALID VALUE --> 8.
            regValue = instanceKey.GetValue("*NumaNodeId", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Node 0";
                    break;
                case ("1"):
                    regValue = "(1) - Node 1";
                    break;
                case ("2"):
                    regValue = "(2) - Node 2";
                    break;
                case ("3"):
                    regValue = "(3) - Node 3";
                    break;
                case ("4"):
                    regValue = "(4) - Node 4";
                    break;
                case ("5"):
                    regValue = "(5) - Node 5";
                    break;
                case ("6"):
                    regValue = "(6) - Node 6";
                    break;
                case ("7"):
                    regValue = "(7) - Node 7";
                    break;
                // 65535 is accepted as valid but printed as the bare number, with neither a label
                // nor the invalid prefix. Listing it here is what keeps it out of the default
                // branch.
                case ("65535"):
                    regValue = "65535";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*NumaNodeId");
                paramName = string.Format(fmtString40, "*NumaNodeId", regValue);
                Console.WriteLine(paramName);
            }

            // Counts like this are printed raw; zero or a very large count appears without any
            // range check.
            regValue = instanceKey.GetValue("*NumRSSQueues", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*NumRSSQueues");
                paramName = string.Format(fmtString40, "*NumRSSQueues", regValue);
                Console.WriteLine(paramName);
            }

            // Two-state table; an absent value prints nothing and leaves no gap in the output.
            regValue = instanceKey.GetValue("*PacketDirect", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*PacketDirect");
                paramName = string.Format(fmtString40, "*PacketDirect", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("*PhysicalMediaType", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*PhysicalMediaType");
                paramName = string.Format(fmtString40, "*PhysicalMediaType", regValue);
                Console.WriteLine(paramName);
            }

            // Four-state code built from two features: 0 disables both, 1 and 2 enable one each,
            // and 3 enables both.
            regValue = instanceKey.GetValue("*PriorityVLANTag", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Packet Priority & VLAN Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Packet Priority Enabled";
                    break;
                case ("2"):
                    regValue = "(2) - VLAN Enabled";
                    break;
                case ("3"):
                    regValue = "(3) - Packet Priority & VLAN Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*PriorityVLANTag");
                paramName = string.Format(fmtString40, "*PriorityVLANTag", regValue);
                Console.WriteLine(paramName);
            }

            // Two-state table, read under the all-caps name "*QOS"; the Remove literal must keep
            // that casing to match the list entry.
            regValue = instanceKey.GetValue("*QOS", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*QOS");
                paramName = string.Format(fmtString40, "*QOS", regValue);
                Console.WriteLine(paramName);
            }

            // Buffer counts are printed raw, so their range is not checked here; the same holds
            // for *TransmitBuffers further down.
            regValue = instanceKey.GetValue("*ReceiveBuffers", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*ReceiveBuffers");
                paramName = string.Format(fmtString40, "*ReceiveBuffers", regValue);
                Console.WriteLine(paramName);
            }

            // *RscIPv4 and *RscIPv6 are separate names with identical two-state tables; each is
            // printed only if stored.
            regValue = instanceKey.GetValue("*RscIPv4", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*RscIPv4");
                paramName = string.Format(fmtString40, "*RscIPv4", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("*RscIPv6", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*RscIPv6");
                paramName = string.Format(fmtString40, "*RscIPv6", regValue);
                Console.WriteLine(paramName);
            }

            // Two-state table for *RSS. The processor-placement values that follow are printed
            // whether this is enabled or not.
            regValue = instanceKey.GetValue("*RSS", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*RSS");
                paramName = string.Format(fmtString40, "*RSS", regValue);
                Console.WriteLine(paramName);
            }

            // *RssBaseProcGroup, *RssBaseProcNumber and *RssMaxProcNumber are each printed raw and
            // on their own, with no cross-check between them.
            regValue = instanceKey.GetValue("*RssBaseProcGroup", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*RssBaseProcGroup");
                paramName = string.Format(fmtString40, "*RssBaseProcGroup", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("*RssBaseProcNumber", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*RssBaseProcNumber");
                paramName = string.Format(fmtString40, "*RssBaseProcNumber", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("*RssMaxProcNumber", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*RssMaxProcNumber");
                paramName = string.Format(fmtString40, "*RssMaxProcNumber", regValue);
                Console.WriteLine(paramName);
            }

            // Two-state table, read independently of *RSS and *VMQ.
            regValue = instanceKey.GetValue("*RssOnHostVPorts", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*RssOnHostVPorts");
                paramName = string.Format(fmtString40, "*RssOnHostVPorts", regValue);
                Console.WriteLine(paramName);
            }

            // This table has no entry for 0; it starts at 1. Trace: "3" becomes (3) - NUMA
            // Scaling, while "0" becomes *** INVALID VALUE --> 0.
            regValue = instanceKey.GetValue("*RSSProfile", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("1"):
                    regValue = "(1) - Closest Processor";
                    break;
                case ("2"):
                    regValue = "(2) - Closest Processor Static";
                    break;
                case ("3"):
                    regValue = "(3) - NUMA Scaling";
                    break;
                case ("4"):
                    regValue = "(4) - NUMA Scaling Static";
                    break;
                case ("5"):
                    regValue = "(5) - Conservative Scaling";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*RSSProfile");
                paramName = string.Format(fmtString40, "*RSSProfile", regValue);
                Console.WriteLine(paramName);
            }

            // Two-state table; only 0 and 1 pass.
            regValue = instanceKey.GetValue("*SRIOV", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*SRIOV");
                paramName = string.Format(fmtString40, "*SRIOV", regValue);
                Console.WriteLine(paramName);
            }

            // The IPv4 and IPv6 TCP/UDP checksum blocks reuse the Tx/Rx table. Keep the two blocks
            // in step if the labels change.
            regValue = instanceKey.GetValue("*TCPUDPChecksumOffloadIPv4", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Tx Enabled";
                    break;
                case ("2"):
                    regValue = "(2) - Rx Enabled";
                    break;
                case ("3"):
                    regValue = "(3) - Rx & Tx Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*TCPUDPChecksumOffloadIPv4");
                paramName = string.Format(fmtString40, "*TCPUDPChecksumOffloadIPv4", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("*TCPUDPChecksumOffloadIPv6", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Tx Enabled";
                    break;
                case ("2"):
                    regValue = "(2) - Rx Enabled";
                    break;
                case ("3"):
                    regValue = "(3) - Rx & Tx Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*TCPUDPChecksumOffloadIPv6");
                paramName = string.Format(fmtString40, "*TCPUDPChecksumOffloadIPv6", regValue);
                Console.WriteLine(paramName);
            }

            // Only the IPv4 name is read here. Any other connection-offload name present under the
            // key stays in remainingValues and surfaces through ExtraParameters.
            regValue = instanceKey.GetValue("*TCPConnectionOffloadIPv4", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*TCPConnectionOffloadIPv4");
                paramName = string.Format(fmtString40, "*TCPConnectionOffloadIPv4", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("*TransmitBuffers", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*TransmitBuffers");
                paramName = string.Format(fmtString40, "*TransmitBuffers", regValue);
                Console.WriteLine(paramName);
            }

            // The UDP checksum blocks for IPv4 and IPv6 repeat the same Tx/Rx table as the TCP/UDP
            // ones above.
            regValue = instanceKey.GetValue("*UDPChecksumOffloadIPv4", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Tx Enabled";
                    break;
                case ("2"):
                    regValue = "(2) - Rx Enabled";
                    break;
                case ("3"):
                    regValue = "(3) - Rx & Tx Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*UDPChecksumOffloadIPv4");
                paramName = string.Format(fmtString40, "*UDPChecksumOffloadIPv4", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("*UDPChecksumOffloadIPv6", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Tx Enabled";
                    break;
                case ("2"):
                    regValue = "(2) - Rx Enabled";
                    break;
                case ("3"):
                    regValue = "(3) - Rx & Tx Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*UDPChecksumOffloadIPv6");
                paramName = string.Format(fmtString40, "*UDPChecksumOffloadIPv6", regValue);
                Console.WriteLine(paramName);
            }

            // *VMQ and *VMQVlanFiltering are independent reads; each is printed whether or not the
            // other is present.
            regValue = instanceKey.GetValue("*VMQ", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*VMQ");
                paramName = string.Format(fmtString40, "*VMQ", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("*VMQVlanFiltering", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*VMQVlanFiltering");
                paramName = string.Format(fmtString40, "*VMQVlanFiltering", regValue);
                Console.WriteLine(paramName);
            }

            // This two-state block closes the run of switch-mapped starred values. The next
            // section reads driver identity values, with *NumTcb the one starred name placed among
            // them.
            regValue = instanceKey.GetValue("*WakeOnMagicPacket", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Disabled";
                    break;
                case ("1"):
                    regValue = "(1) - Enabled";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("*WakeOnMagicPacket");
                paramName = string.Format(fmtString40, "*WakeOnMagicPacket", regValue);
                Console.WriteLine(paramName);
            }

            // driver registry keys
            regValue = instanceKey.GetValue("BusType", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Values from here on are mostly identification text and are printed raw, so the
            // invalid prefix never appears for them.
            if (regValue != "-")
            {
                remainingValues.Remove("BusType");
                paramName = string.Format(fmtString40, "BusType", regValue);
                Console.WriteLine(paramName);
            }

            // Printed as the decimal text of the stored number; no bit decoding is done.
            regValue = instanceKey.GetValue("Characteristics", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("Characteristics");
                paramName = string.Format(fmtString40, "Characteristics", regValue);
                Console.WriteLine(paramName);
            }

            // ComponentId, like MatchingDeviceId below, is printed exactly as stored.
            regValue = instanceKey.GetValue("ComponentId", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("ComponentId");
                paramName = string.Format(fmtString40, "ComponentId", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("DeviceInstanceID", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("DeviceInstanceID");
                paramName = string.Format(fmtString40, "DeviceInstanceID", regValue);
                Console.WriteLine(paramName);
            }

            // Printed as stored text; no date parsing is done, so any format passes through.
            regValue = instanceKey.GetValue("DriverDate", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("DriverDate");
                paramName = string.Format(fmtString40, "DriverDate", regValue);
                Console.WriteLine(paramName);
            }

            // DriverDesc is printed only in this registry pass; the later driver lines use the INF
            // scan and driverVersion, not this description.
            regValue = instanceKey.GetValue("DriverDesc", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("DriverDesc");
                paramName = string.Format(fmtString40, "DriverDesc", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("DriverVersion", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Saved even when it is the "-" sentinel. The reprint after DriverName tests for that
            // sentinel, so a missing version is never shown there.
            driverVersion = regValue;
            if (regValue != "-")
            {
                remainingValues.Remove("DriverVersion");
                paramName = string.Format(fmtString40, "DriverVersion", regValue);
                Console.WriteLine(paramName);
            }

            // Printed raw; it is read separately from *IfType and neither is checked against the
            // other.
            regValue = instanceKey.GetValue("IfTypePreStart", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("IfTypePreStart");
                paramName = string.Format(fmtString40, "IfTypePreStart", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("InfPath", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // When the value is missing, InfPath keeps the "-" sentinel, and the INF read below
            // then builds a path to a file named "-" in the Inf folder. If that cannot be read,
            // the catch reports it and the driver name stays empty.
            InfPath = regValue;
            if (regValue != "-")
            {
                remainingValues.Remove("InfPath");
                paramName = string.Format(fmtString40, "InfPath", regValue);
                Console.WriteLine(paramName);
            }

            // InfSection and InfSectionExt are printed only; the INF scan below does not use them
            // to pick a section.
            regValue = instanceKey.GetValue("InfSection", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("InfSection");
                paramName = string.Format(fmtString40, "InfSection", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("InfSectionExt", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("InfSectionExt");
                paramName = string.Format(fmtString40, "InfSectionExt", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("InterruptModerationLevel", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("InterruptModerationLevel");
                paramName = string.Format(fmtString40, "InterruptModerationLevel", regValue);
                Console.WriteLine(paramName);
            }

            // Printed raw; it is not used by the INF scan.
            regValue = instanceKey.GetValue("MatchingDeviceId", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("MatchingDeviceId");
                paramName = string.Format(fmtString40, "MatchingDeviceId", regValue);
                Console.WriteLine(paramName);
            }

            // The value read here is only printed. The miniport queries below are passed the
            // NetCfgInstanceId member, not this local text.
            regValue = instanceKey.GetValue("NetCfgInstanceId", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("NetCfgInstanceId");
                paramName = string.Format(fmtString40, "NetCfgInstanceId", regValue);
                Console.WriteLine(paramName);
            }

            // Printed as the decimal text of the stored number.
            regValue = instanceKey.GetValue("NetLuidIndex", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("NetLuidIndex");
                paramName = string.Format(fmtString40, "NetLuidIndex", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("*NumTcb", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("*NumTcb");
                paramName = string.Format(fmtString40, "*NumTcb", regValue);
                Console.WriteLine(paramName);
            }

            // Printed as stored; DoNotExpandEnvironmentNames leaves any %name% references in it
            // unexpanded.
            regValue = instanceKey.GetValue("ParentBusRegPath", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("ParentBusRegPath");
                paramName = string.Format(fmtString40, "ParentBusRegPath", regValue);
                Console.WriteLine(paramName);
            }

            // Printed raw, as the last of the plain identification values before the mapped driver
            // settings.
            regValue = instanceKey.GetValue("ProviderName", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("ProviderName");
                paramName = string.Format(fmtString40, "ProviderName", regValue);
                Console.WriteLine(paramName);
            }

            // Two-mode code: a stored 1 prints as (1) - Adaptive, and anything outside 0 and 1
            // gets the invalid prefix.
            regValue = instanceKey.GetValue("RecvCompletionMethod", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Polling";
                    break;
                case ("1"):
                    regValue = "(1) - Adaptive";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("RecvCompletionMethod");
                paramName = string.Format(fmtString40, "RecvCompletionMethod", regValue);
                Console.WriteLine(paramName);
            }

            // Valid sizes are matched as exact strings, so only these five texts pass, in any case
            // order. For example, "1024" prints as (1024) - 1024, while "4096" or " 1024" with a
            // space is flagged invalid.
            regValue = instanceKey.GetValue("RoceMaxFrameSize", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Auto";
                    break;
                case ("1024"):
                    regValue = "(1024) - 1024";
                    break;
                case ("2056"):
                    regValue = "(2056) - 2056";
                    break;
                case ("256"):
                    regValue = "(256) - 256";
                    break;
                case ("512"):
                    regValue = "(512) - 512";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("RoceMaxFrameSize");
                paramName = string.Format(fmtString40, "RoceMaxFrameSize", regValue);
                Console.WriteLine(paramName);
            }

            // This table starts at 1, so a stored 0 is flagged as invalid.
            regValue = instanceKey.GetValue("RxIntModeration", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("1"):
                    regValue = "(1) - Static";
                    break;
                case ("2"):
                    regValue = "(2) - Adaptive";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("RxIntModeration");
                paramName = string.Format(fmtString40, "RxIntModeration", regValue);
                Console.WriteLine(paramName);
            }

            // The receive profile shares its three-level table with the transmit profile below;
            // labels are identical text in both blocks.
            regValue = instanceKey.GetValue("RxIntModerationProfile", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Low Latency";
                    break;
                case ("1"):
                    regValue = "(1) - Moderate";
                    break;
                case ("2"):
                    regValue = "(2) - Aggresive";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("RxIntModerationProfile");
                paramName = string.Format(fmtString40, "RxIntModerationProfile", regValue);
                Console.WriteLine(paramName);
            }

            // Two-state table; the label text is the only interpretation applied.
            regValue = instanceKey.GetValue("TxBwPrecedence", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Best Effort";
                    break;
                case ("1"):
                    regValue = "(1) - Guaranteed";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("TxBwPrecedence");
                paramName = string.Format(fmtString40, "TxBwPrecedence", regValue);
                Console.WriteLine(paramName);
            }

            // Same three-level table as the receive profile; only 0, 1 and 2 are accepted.
            regValue = instanceKey.GetValue("TxIntModerationProfile", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (regValue)
            {
                case ("0"):
                    regValue = "(0) - Low Latency";
                    break;
                case ("1"):
                    regValue = "(1) - Moderate";
                    break;
                case ("2"):
                    regValue = "(2) - Aggresive";
                    break;
                case ("-"):
                    break;
                default:
                    regValue = "*** INVALID VALUE --> " + regValue;
                    break;
            }
            if (regValue != "-")
            {
                remainingValues.Remove("TxIntModerationProfile");
                paramName = string.Format(fmtString40, "TxIntModerationProfile", regValue);
                Console.WriteLine(paramName);
            }

            // RssCpuRebalance and RxJumboRingSize are printed raw, as the last named reads before
            // the address.
            regValue = instanceKey.GetValue("RssCpuRebalance", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("RssCpuRebalance");
                paramName = string.Format(fmtString40, "RssCpuRebalance", regValue);
                Console.WriteLine(paramName);
            }

            regValue = instanceKey.GetValue("RxJumboRingSize", "-", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (regValue != "-")
            {
                remainingValues.Remove("RxJumboRingSize");
                paramName = string.Format(fmtString40, "RxJumboRingSize", regValue);
                Console.WriteLine(paramName);
            }

            // Unlike every other read, this one defaults to an empty string, so here empty, not
            // "-", means absent. A stored empty string is skipped in the same way.
            string networkAddress = instanceKey.GetValue("NetworkAddress", string.Empty, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (networkAddress != string.Empty)
            {
                // Each Insert shifts the later characters right by one, which is why the indexes
                // step by 3. A 12-character value abcdefghijkl becomes ab-cd-ef-gh-ij-kl. The last
                // Insert at 14 needs at least 10 characters in the stored value; a shorter one
                // makes Insert throw ArgumentOutOfRangeException, which is not caught in this
                // method.
                string formattedAddress = networkAddress.Insert(2, "-").Insert(5, "-").Insert(8, "-").Insert(11, "-").Insert(14, "-");
                // Printed under a descriptive label instead of the name NetworkAddress, though the
                // Remove below still uses the registry name.
                paramName = string.Format(fmtString40, "Locally Administered Address", formattedAddress);
                remainingValues.Remove("NetworkAddress");
                Console.WriteLine(paramName);
            }

            // show unhandled registry values
            ExtraParameters(instanceKey, remainingValues);

            // By this point ExtraParameters has listed only names that no block removed, so any
            // new registry block must stay above that call. This blank line separates the registry
            // listing from the live queries.
            Console.WriteLine("");

            // One instance serves all the queries below. Each is passed the NetCfgInstanceId
            // member and they run in a fixed order, interleaved with this method's blank lines and
            // driver-name output.
            var mpAdapter = new NDIS.MiniportDriver();

            // Miniport - NDIS_LINK_STATE - query the link state
            mpAdapter.GetLinkState(NetCfgInstanceId);

            // Miniport
            mpAdapter.GetCurrentMAC(NetCfgInstanceId);

            // Miniport 
            mpAdapter.GetPermanentMAC(NetCfgInstanceId);

            // Backslash is a delimiter, so path pieces in the INF text become separate tokens. Tab
            // is not, so text separated only by tabs stays in one token.
            var delimiters = new char[] { ' ', '\n', '\r', '\\' };
            // Starts empty so that, if the read fails, the split below yields no tokens and both
            // search loops end with an empty driver name.
            var infText = string.Empty;
            try
            {
                // The file name comes from InfPath, saved in the registry pass, so that read must
                // run first. If windir is not set, GetEnvironmentVariable returns null and the
                // path begins at \Inf on the current drive.
                string windir = Environment.GetEnvironmentVariable("windir");
                infText = System.IO.File.ReadAllText($"{windir}\\Inf\\{InfPath}");
            }
            catch (Exception e)
            {
                // Any failure, such as a missing file or denied access, is reported and swallowed.
                // The method then carries on with the driver-name scan and the remaining queries
                // instead of stopping.
                Console.WriteLine("ERROR: " + e.Message);
                Console.WriteLine(" ");
            }

            // RemoveEmptyEntries drops the empty strings that runs of delimiters, such as a CR LF
            // pair or indentation spaces, would otherwise produce.
            string[] list = infText.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            // i mirrors the foreach position. It is incremented inside the test, so after the test
            // list[i - 1] is the current token, the same one keyword holds.
            int i = 0;
            string driverName = string.Empty;
            foreach (var keyword in list)
            {
                // Matching is case-insensitive through ToLower, and the loop never breaks, so the
                // last token in the file containing .cat decides the name.
                if (list[i++].ToLower().Contains(".cat"))
                {
                    driverName = list[i - 1];
                    // The Regex ignores case too, so .CAT and .Cat are replaced as well. Example:
                    // the token CatalogFile=mydrv.cat becomes CatalogFile=mydrv.sys here, then
                    // mydrv.sys after the = step below.
                    driverName = Regex.Replace(driverName, @"\.cat", ".sys", RegexOptions.IgnoreCase);
                }

                // This check runs on every token, not only on a match. A name holding several =
                // signs loses one prefix per later token: a=b=c.cat becomes b=c.sys on the
                // matching token and c.sys on the next one, if there is one.
                if (driverName.Contains("="))
                {
                    int index = driverName.IndexOf('=');
                    // Keeps only what follows the first =; an = at the very end leaves an empty
                    // string.
                    driverName = driverName.Substring(index + 1);
                }
            }

            // Fallback for when no .cat token produced a name, including when the INF could not be
            // read and the list is empty.
            if (driverName == string.Empty)
            {
                i = 0;
                foreach (var keyword in list)
                {
                    // Unlike the first loop, this one stops at the first hit and does not strip
                    // text before an =, so a token such as key=x.sys is printed whole.
                    if (list[i++].ToLower().Contains(".sys"))
                    {
                        driverName = list[i - 1];
                        break;
                    }
                }
            }

            // Printed even when both searches found nothing, in which case the value column is
            // empty.
            paramName = string.Format(fmtString40, "DriverName", driverName);
            Console.WriteLine(paramName);
            // driverVersion was captured in the registry pass. It is repeated here so the driver
            // name and version appear together, and skipped when the registry had no
            // DriverVersion.
            if (driverVersion != "-")
            {
                paramName = string.Format(fmtString40, "DriverVersion", driverVersion);
                Console.WriteLine(paramName);
            }

            // Called with the literal command name shown. It is the only step here that is not
            // passed NetCfgInstanceId, and it runs after the driver lines and before the
            // statistics query.
            GetMellanoxFirmware("Get-MlnxFirmwareIdentity");

            // Miniport - NDIS_STATISTICS
            mpAdapter.GetStatistics(NetCfgInstanceId);
            // Each blank line after a query separates its output from the next query's.
            Console.WriteLine("");

            // shows NDIS_RECEIVE_SCALE_CAPABILITIES (if available)
            mpAdapter.GetReceiveScaleCapabilities(NetCfgInstanceId);
            Console.WriteLine("");

            // shows NDIS_RECEIVE_SCALE_PARAMETERS_V2 (if available)
            mpAdapter.GetReceiveScaleParameters(NetCfgInstanceId);
            Console.WriteLine("");

            // NDIS_MAXIMUM_MULTICAST_ADDRESSES
            mpAdapter.GetMulticastTable(NetCfgInstanceId);

            // Miniport
            mpAdapter.GetPacketFilter(NetCfgInstanceId);
            // Leaves a blank line after the packet filter output, the last thing this method
            // prints.
            Console.WriteLine("");
        }
    }
}
