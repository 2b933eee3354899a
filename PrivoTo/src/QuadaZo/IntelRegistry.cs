/*
 * Prints one network adapter's driver settings from its registry key to the console, then reads
 * the INF file for a driver name and queries the adapter through an NDIS.MiniportDriver object.
 * Output_Intel_Registry reads a fixed list of value names and turns coded values into "(code) -
 * label" text. It prints each value that is present and removes its name from a working copy of
 * valueNames. Names left over go to ExtraParameters, so that call must follow the registry pass.
 * InfPath and driverVersion, set during the pass, are reused later to find the INF file and repeat
 * the version line.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace QuadaZo
{
    partial class Program
    {
        /// <summary>
        /// Takes an open adapter registry key and the names of every value under it. Each known
        /// value is read with "-" as the default for a missing value. Most checks follow the same
        /// steps: read, translate through a switch, and only if the result is not "-", remove the
        /// name from remainingValues and print it. Values with no switch are printed as read. The
        /// output order is the order of the blocks below, not the order of valueNames.
        /// </summary>
        static void Output_Intel_Registry(RegistryKey instanceKey, string[] valueNames)
        {
            // The List constructor copies the array, so the Remove calls below change only this
            // local list and never the caller's valueNames.
            List<string> remainingValues = new List<string>(valueNames);
            string tempValue;
            string driverName;
            // Declared here but created only after ExtraParameters has run, so every NDIS query
            // comes after all registry output.
            NDIS.MiniportDriver ndisDriver;

            // GetValue returns the "-" default when the value is missing. ToString turns a DWORD
            // (an Int32) into decimal text, so 1 becomes "1". A multi-string or binary value
            // prints as its array type name. DoNotExpandEnvironmentNames keeps %VAR% references as
            // stored. The name "EnablelPME" is used exactly as written.
            tempValue = instanceKey.GetValue("EnablelPME", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The translation pattern used in every switch. A known code becomes "(code) - label",
            // e.g. "1" becomes "(1) - Enabled". The "-" case leaves the missing marker alone. Any
            // other text becomes "*** INVALID VALUE --> " plus the raw value, so "5" prints as
            // "*** INVALID VALUE --> 5".
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            // Only "-" counts as missing, and invalid values still pass this test. A value that
            // really holds the string "-" is therefore skipped, and its name stays in
            // remainingValues for ExtraParameters.
            if (tempValue != "-")
            {
                // List.Remove uses an ordinal, case-sensitive match and returns false with no
                // error if the name is absent. The registry lookup above ignores case, so a value
                // stored under different casing is printed here and also stays in the leftover
                // list.
                remainingValues.Remove("EnablelPME");
                // paramName is a class-level field that every block overwrites. fmtString40 gets
                // two arguments: the display name and the translated value.
                paramName = String.Format(fmtString40, "EnablelPME", tempValue);
                Console.WriteLine(paramName);
            }
            // No switch here: any value is printed as read, with no range check.
            tempValue = instanceKey.GetValue("*EncapOverhead", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("*EncapOverhead");
                paramName = String.Format(fmtString40, "*EncapOverhead", tempValue);
                Console.WriteLine(paramName);
            }
            // Codes 0 to 4 are known. 1 and 2 cover one direction each and 3 covers both, so "3"
            // prints "(3) - Rx & Tx Enabled". 5 and above are flagged invalid.
            tempValue = instanceKey.GetValue("*FlowControl", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Tx Enabled";
                    break;
                case "2":
                    tempValue = "(2) - Rx Enabled";
                    break;
                case "3":
                    tempValue = "(3) - Rx & Tx Enabled";
                    break;
                case "4":
                    tempValue = "(4) - Auto Negotiation";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*FlowControl");
                paramName = String.Format(fmtString40, "*FlowControl", tempValue);
                Console.WriteLine(paramName);
            }
            // Codes 1 to 9 are known. Zero is not a case, so a stored 0 prints "*** INVALID VALUE
            // --> 0", and so do 10 and above.
            tempValue = instanceKey.GetValue("*IfType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "1":
                    tempValue = "(1) - Other";
                    break;
                case "2":
                    tempValue = "(2) - IF_TYPE_REGULAR_1822";
                    break;
                case "3":
                    tempValue = "(3) - IF_TYPE_HDH_1822";
                    break;
                case "4":
                    tempValue = "(4) - IF_TYPE_DDN_X25";
                    break;
                case "5":
                    tempValue = "(5) - IF_TYPE_RFC877_X25";
                    break;
                case "6":
                    tempValue = "(6) - IF_TYPE_ETHERNET_CSMACD";
                    break;
                case "7":
                    tempValue = "(7) - IF_TYPE_IS088023_CSMACD";
                    break;
                case "8":
                    tempValue = "(8) - IF_TYPE_ISO88024_TOKENBUS";
                    break;
                case "9":
                    tempValue = "(9) - IF_TYPE_ISO88025_TOKENRING";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*IfType");
                paramName = String.Format(fmtString40, "*IfType", tempValue);
                Console.WriteLine(paramName);
            }

            // A plain on/off switch: only "0" and "1" are known. Any other number, even 2, is
            // flagged invalid.
            tempValue = instanceKey.GetValue("*InterruptModeration", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*InterruptModeration");
                paramName = String.Format(fmtString40, "*InterruptModeration", tempValue);
                Console.WriteLine(paramName);
            }
            // Uses the same four-code Tx/Rx table as *FlowControl minus code 4. A stored 4 is
            // invalid here, though it is valid for *FlowControl.
            tempValue = instanceKey.GetValue("*IPChecksumOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Tx Enabled";
                    break;
                case "2":
                    tempValue = "(2) - Rx Enabled";
                    break;
                case "3":
                    tempValue = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*IPChecksumOffloadIPv4");
                paramName = String.Format(fmtString40, "*IPChecksumOffloadIPv4", tempValue);
                Console.WriteLine(paramName);
            }
            // Printed raw with no switch. The name removed from the list is "*JumboPacket" with no
            // space, while the label printed is "*Jumbo Packet".
            tempValue = instanceKey.GetValue("*JumboPacket", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("*JumboPacket");
                paramName = String.Format(fmtString40, "*Jumbo Packet", tempValue);
                Console.WriteLine(paramName);
            }
            // The two LSO v2 blocks below repeat this plain 0/1 switch, each for a separate value
            // name.
            tempValue = instanceKey.GetValue("*LsoV1IPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*LsoV1IPv4");
                paramName = String.Format(fmtString40, "*LsoV1IPv4", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("*LsoV2IPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*LsoV2IPv4");
                paramName = String.Format(fmtString40, "*LsoV2IPv4", tempValue);
                Console.WriteLine(paramName);
            }

            // Uses its own value name, so an adapter that stores only one of the IPv4 and IPv6
            // variants prints just that one.
            tempValue = instanceKey.GetValue("*LsoV2IPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*LsoV2IPv6");
                paramName = String.Format(fmtString40, "*LsoV2IPv6", tempValue);
                Console.WriteLine(paramName);
            }

            // Codes 0 to 9 map to medium names. Two-digit codes fall to the default, so "10"
            // prints as invalid.
            tempValue = instanceKey.GetValue("*MediaType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - NdisMedium802_3";
                    break;
                case "1":
                    tempValue = "(1) - NdisMedium802_5";
                    break;
                case "2":
                    tempValue = "(2) - NdisMediumFddi";
                    break;
                case "3":
                    tempValue = "(3) - NdisMediumWan";
                    break;
                case "4":
                    tempValue = "(4) - NdisMediumLocalTalk";
                    break;
                case "5":
                    tempValue = "(5) - NdisMediumDix";
                    break;
                case "6":
                    tempValue = "(6) - NdisMediumArcnetRaw";
                    break;
                case "7":
                    tempValue = "(7) - NdisMediumArcnet878_2";
                    break;
                case "8":
                    tempValue = "(8) - NdisMediumAtm";
                    break;
                case "9":
                    tempValue = "(9) - NdisMediumWirelessWan";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*MediaType");
                paramName = String.Format(fmtString40, "*MediaType", tempValue);
                Console.WriteLine(paramName);
            }
            // This block uses String.Empty instead of "-" as the missing marker. An empty stored
            // string is therefore treated as absent, while a stored "-" would go on to be
            // formatted.
            tempValue = instanceKey.GetValue("NetworkAddress", String.Empty, RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != String.Empty)
            {
                remainingValues.Remove("NetworkAddress");
                // Inserts a dash after every two characters. "001122334455" becomes
                // "00-1122334455", then "00-11-22334455", and so on, ending as
                // "00-11-22-33-44-55". The last Insert needs the string to be at least 14
                // characters by then, so any stored value shorter than 10 characters makes Insert
                // throw ArgumentOutOfRangeException, which this method does not catch.
                string formattedAddress = tempValue.Insert(2, "-").Insert(5, "-").Insert(8, "-").Insert(11, "-").Insert(14, "-");
                // The printed label differs from the registry name, but the name removed from the
                // list above is still "NetworkAddress".
                paramName = String.Format(fmtString40, "Locally Administered Address", formattedAddress);
                Console.WriteLine(paramName);
            }
            // Printed raw. The label uses different casing ("*MaxRSSProcessors") from the name
            // that is read and removed.
            tempValue = instanceKey.GetValue("*MaxRssProcessors", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("*MaxRssProcessors");
                paramName = String.Format(fmtString40, "*MaxRSSProcessors", tempValue);
                Console.WriteLine(paramName);
            }
            // Known codes are 0 to 7 and 65535. Any other number, such as 8, is flagged invalid.
            tempValue = instanceKey.GetValue("*NumaNodeId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Node 0";
                    break;
                case "1":
                    tempValue = "(1) - Node 1";
                    break;
                case "2":
                    tempValue = "(2) - Node 2";
                    break;
                case "3":
                    tempValue = "(3) - Node 3";
                    break;
                case "4":
                    tempValue = "(4) - Node 4";
                    break;
                case "5":
                    tempValue = "(5) - Node 5";
                    break;
                case "6":
                    tempValue = "(6) - Node 6";
                    break;
                case "7":
                    tempValue = "(7) - Node 7";
                    break;
                // Unlike the other known codes, 65535 prints as the bare number with no "(code) -
                // label" wrapper.
                case "65535":
                    tempValue = "65535";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*NumaNodeId");
                paramName = String.Format(fmtString40, "*NumaNodeId", tempValue);
                Console.WriteLine(paramName);
            }
            // Printed raw, under a label whose casing differs from the value name, as with
            // *MaxRssProcessors.
            tempValue = instanceKey.GetValue("*NumRssQueues", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("*NumRssQueues");
                paramName = String.Format(fmtString40, "*NumRSSQueues", tempValue);
                Console.WriteLine(paramName);
            }
            // Another plain 0/1 switch. This block and the two offload blocks below share the
            // Disabled/Enabled labels.
            tempValue = instanceKey.GetValue("*PacketDirect", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*PacketDirect");
                paramName = String.Format(fmtString40, "*PacketDirect", tempValue);
                Console.WriteLine(paramName);
            }
            // On/off switch; "1" prints "(1) - Enabled" and any other number is invalid.
            tempValue = instanceKey.GetValue("*PMARPOffload", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*PMARPOffload");
                paramName = String.Format(fmtString40, "*PMARPOffload", tempValue);
                Console.WriteLine(paramName);
            }
            // Same 0/1 table as *PMARPOffload, read and removed under its own name.
            tempValue = instanceKey.GetValue("*PMNSOffload", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*PMNSOffload");
                paramName = String.Format(fmtString40, "*PMNSOffload", tempValue);
                Console.WriteLine(paramName);
            }
            // Two feature bits in one code: 1 is priority only, 2 is VLAN only, 3 is both, 0 is
            // neither. So "2" prints "(2) - VLAN Enabled".
            tempValue = instanceKey.GetValue("*PriorityVLANTag", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Packet Priority & VLAN Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Packet Priority Enabled";
                    break;
                case "2":
                    tempValue = "(2) - VLAN Enabled";
                    break;
                case "3":
                    tempValue = "(3) - Packet Priority & VLAN Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*PriorityVLANTag");
                paramName = String.Format(fmtString40, "*PriorityVLANTag", tempValue);
                Console.WriteLine(paramName);
            }
            // Printed raw, with no range check on the count.
            tempValue = instanceKey.GetValue("*ReceiveBuffers", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("*ReceiveBuffers");
                paramName = String.Format(fmtString40, "*ReceiveBuffers", tempValue);
                Console.WriteLine(paramName);
            }
            // On/off switch. The later RSS blocks for base and max processor number are printed
            // raw.
            tempValue = instanceKey.GetValue("*RSS", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*RSS");
                paramName = String.Format(fmtString40, "*RSS", tempValue);
                Console.WriteLine(paramName);
            }
            // Raw value; no check against *RssMaxProcNumber.
            tempValue = instanceKey.GetValue("*RssBaseProcNumber", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("*RssBaseProcNumber");
                paramName = String.Format(fmtString40, "*RssBaseProcNumber", tempValue);
                Console.WriteLine(paramName);
            }
            // Raw value, printed right after the base number so the two read as a pair.
            tempValue = instanceKey.GetValue("*RssMaxProcNumber", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("*RssMaxProcNumber");
                paramName = String.Format(fmtString40, "*RssMaxProcNumber", tempValue);
                Console.WriteLine(paramName);
            }
            // Known codes start at 1 and end at 5. A stored 0 and anything above 5 are flagged
            // invalid.
            tempValue = instanceKey.GetValue("*RSSProfile", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "1":
                    tempValue = "(1) - Closest Processor";
                    break;
                case "2":
                    tempValue = "(2) - Closest Processor Static";
                    break;
                case "3":
                    tempValue = "(3) - NUMA Scaling";
                    break;
                case "4":
                    tempValue = "(4) - NUMA Scaling Static";
                    break;
                case "5":
                    tempValue = "(5) - Conservative Scaling";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*RSSProfile");
                paramName = String.Format(fmtString40, "*RSSProfile", tempValue);
                Console.WriteLine(paramName);
            }
            // Known codes are 0 to 4, 6 and 7. There is no case for 5, so "5" prints "*** INVALID
            // VALUE --> 5".
            tempValue = instanceKey.GetValue("*SpeedDuplex", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Auto/Auto";
                    break;
                case "1":
                    tempValue = "(1) - 10Mbps Half Duplex";
                    break;
                case "2":
                    tempValue = "(2) - 10Mbps Full Duplex";
                    break;
                case "3":
                    tempValue = "(3) - 100Mbps Half Duplex";
                    break;
                case "4":
                    tempValue = "(4) - 100Mbps Full Duplex";
                    break;
                case "6":
                    tempValue = "(6) - 1.0 Gbps Full Duplex";
                    break;
                case "7":
                    tempValue = "(7) - 10.0 Gbps Full Duplex";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*SpeedDuplex");
                paramName = String.Format(fmtString40, "*SpeedDuplex", tempValue);
                Console.WriteLine(paramName);
            }
            // Plain 0/1 switch. The removal below covers two spellings of the name.
            tempValue = instanceKey.GetValue("*SRIOV", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*SRIOV");
                // GetValue above finds the value whatever its casing, but List.Remove matches case
                // exactly. Removing "*Sriov" as well keeps that spelling out of the leftover list
                // passed to ExtraParameters.
                remainingValues.Remove("*Sriov");
                paramName = String.Format(fmtString40, "*SRIOV", tempValue);
                Console.WriteLine(paramName);
            }
            // Same four-code Tx/Rx table as the IPv4 checksum block. The IPv6 block that follows
            // repeats it under its own name.
            tempValue = instanceKey.GetValue("*TCPChecksumOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Tx Enabled";
                    break;
                case "2":
                    tempValue = "(2) - Rx Enabled";
                    break;
                case "3":
                    tempValue = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*TCPChecksumOffloadIPv4");
                paramName = String.Format(fmtString40, "*TCPChecksumOffloadIPv4", tempValue);
                Console.WriteLine(paramName);
            }
            // Separate read for IPv6; a value of 4 or more is flagged invalid as in the IPv4
            // block.
            tempValue = instanceKey.GetValue("*TCPChecksumOffloadIPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Tx Enabled";
                    break;
                case "2":
                    tempValue = "(2) - Rx Enabled";
                    break;
                case "3":
                    tempValue = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*TCPChecksumOffloadIPv6");
                paramName = String.Format(fmtString40, "*TCPChecksumOffloadIPv6", tempValue);
                Console.WriteLine(paramName);
            }
            // Printed raw, with no range check.
            tempValue = instanceKey.GetValue("*TransmitBuffers", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("*TransmitBuffers");
                paramName = String.Format(fmtString40, "*TransmitBuffers", tempValue);
                Console.WriteLine(paramName);
            }

            // Same Tx/Rx table as the TCP checksum blocks. The next block repeats it for IPv6.
            tempValue = instanceKey.GetValue("*UDPChecksumOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Tx Enabled";
                    break;
                case "2":
                    tempValue = "(2) - Rx Enabled";
                    break;
                case "3":
                    tempValue = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*UDPChecksumOffloadIPv4");
                paramName = String.Format(fmtString40, "*UDPChecksumOffloadIPv4", tempValue);
                Console.WriteLine(paramName);
            }
            // IPv6 counterpart of the block above; only codes 0 to 3 are known.
            tempValue = instanceKey.GetValue("*UDPChecksumOffloadIPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Tx Enabled";
                    break;
                case "2":
                    tempValue = "(2) - Rx Enabled";
                    break;
                case "3":
                    tempValue = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*UDPChecksumOffloadIPv6");
                paramName = String.Format(fmtString40, "*UDPChecksumOffloadIPv6", tempValue);
                Console.WriteLine(paramName);
            }
            // Plain 0/1 switch.
            tempValue = instanceKey.GetValue("*VMQ", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*VMQ");
                paramName = String.Format(fmtString40, "*VMQ", tempValue);
                Console.WriteLine(paramName);
            }
            // Plain 0/1 switch. *WakeOnPattern below uses the same table.
            tempValue = instanceKey.GetValue("*WakeOnMagicPacket", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*WakeOnMagicPacket");
                paramName = String.Format(fmtString40, "*WakeOnMagicPacket", tempValue);
                Console.WriteLine(paramName);
            }
            // Same on/off table; a value of 2 or more is flagged invalid.
            tempValue = instanceKey.GetValue("*WakeOnPattern", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*WakeOnPattern");
                paramName = String.Format(fmtString40, "*WakeOnPattern", tempValue);
                Console.WriteLine(paramName);
            }
            // From here to InfSection the values are mostly printed as read, so a DWORD shows as
            // plain decimal and a string shows as stored.
            tempValue = instanceKey.GetValue("BusNumber", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("BusNumber");
                paramName = String.Format(fmtString40, "BusNumber", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("BusType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("BusType");
                paramName = String.Format(fmtString40, "BusType", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("ComponentId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("ComponentId");
                paramName = String.Format(fmtString40, "ComponentId", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("DeviceInstanceID", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("DeviceInstanceID");
                paramName = String.Format(fmtString40, "DeviceInstanceID", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("DMACoalescing", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("DMACoalescing");
                paramName = String.Format(fmtString40, "DMACoalescing", tempValue);
                Console.WriteLine(paramName);
            }
            // Printed exactly as stored, with no date parsing or reformatting.
            tempValue = instanceKey.GetValue("DriverDate", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("DriverDate");
                paramName = String.Format(fmtString40, "DriverDate", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("DriverDesc", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("DriverDesc");
                paramName = String.Format(fmtString40, "DriverDesc", tempValue);
                Console.WriteLine(paramName);
            }
            // Stored in the class-level driverVersion field instead of tempValue, because it is
            // printed a second time after DriverName near the end.
            driverVersion = instanceKey.GetValue("DriverVersion", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (driverVersion != "-")
            {
                remainingValues.Remove("DriverVersion");
                paramName = String.Format(fmtString40, "DriverVersion", driverVersion);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("EEELinkAdvertisement", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("EEELinkAdvertisement");
                paramName = String.Format(fmtString40, "EEELinkAdvertisement", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("EnableDca", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("EnableDca");
                paramName = String.Format(fmtString40, "EnableDca", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("EnableLLI", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("EnableLLI");
                paramName = String.Format(fmtString40, "EnableLLI", tempValue);
                Console.WriteLine(paramName);
            }
            // Read separately from "EnablelPME" at the top, so a key holding both names prints
            // both lines.
            tempValue = instanceKey.GetValue("EnablePME", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("EnablePME");
                paramName = String.Format(fmtString40, "EnablePME", tempValue);
                Console.WriteLine(paramName);
            }
            // The name is looked up and printed with exactly this spelling; a value under another
            // spelling stays in the leftover list.
            tempValue = instanceKey.GetValue("EnableWakeOnManagmentOnTCO", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("EnableWakeOnManagmentOnTCO");
                paramName = String.Format(fmtString40, "EnableWakeOnManagmentOnTCO", tempValue);
                Console.WriteLine(paramName);
            }
            // Kept in the class-level InfPath field because it later becomes the file name under
            // %windir%\Inf. If the value is missing the field holds "-", the file read later
            // fails, and the error is printed.
            InfPath = instanceKey.GetValue("InfPath", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (InfPath != "-")
            {
                remainingValues.Remove("InfPath");
                paramName = String.Format(fmtString40, "InfPath", InfPath);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("InfSection", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("InfSection");
                paramName = String.Format(fmtString40, "InfSection", tempValue);
                Console.WriteLine(paramName);
            }
            // The known codes are not contiguous: 0, 200, 488, 950, 2000 and 65535. Any other
            // rate, such as 1000, is flagged invalid. The extra spaces inside some labels are
            // printed as they stand.
            tempValue = instanceKey.GetValue("ITR", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "65535":
                    tempValue = "(65535) - Adaptive";
                    break;
                case "2000":
                    tempValue = "(2000)  - Extreme";
                    break;
                case "950":
                    tempValue = "(950) -   High";
                    break;
                case "488":
                    tempValue = "(488) -   Medium";
                    break;
                case "200":
                    tempValue = "(200) -   Low";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("ITR");
                paramName = String.Format(fmtString40, "ITR", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("LogLinkStateEvent", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("LogLinkStateEvent");
                paramName = String.Format(fmtString40, "LogLinkStateEvent", tempValue);
                Console.WriteLine(paramName);
            }
            // Codes 0 to 2 are known; 3 and above are flagged invalid.
            tempValue = instanceKey.GetValue("MasterSlave", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Auto Detect";
                    break;
                case "1":
                    tempValue = "(1) - Forced Master Mode";
                    break;
                case "2":
                    tempValue = "(2) - Forced Slave Mode";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("MasterSlave");
                paramName = String.Format(fmtString40, "MasterSlave", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("MatchingDeviceId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("MatchingDeviceId");
                paramName = String.Format(fmtString40, "MatchingDeviceId", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("MulticastFilterType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("MulticastFilterType");
                paramName = String.Format(fmtString40, "MulticastFilterType", tempValue);
                Console.WriteLine(paramName);
            }
            // Read into tempValue only. The NDIS calls below use the class-level NetCfgInstanceId
            // field, which this block does not assign.
            tempValue = instanceKey.GetValue("NetCfgInstanceId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("NetCfgInstanceId");
                paramName = String.Format(fmtString40, "NetCfgInstanceId", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("PciScanMethod", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("PciScanMethod");
                paramName = String.Format(fmtString40, "PciScanMethod", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("ProviderName", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("ProviderName");
                paramName = String.Format(fmtString40, "ProviderName", tempValue);
                Console.WriteLine(paramName);
            }
            // Plain 0/1 switch.
            tempValue = instanceKey.GetValue("ReduceSpeedOnPowerDown", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("ReduceSpeedOnPowerDown");
                paramName = String.Format(fmtString40, "ReduceSpeedOnPowerDown", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("SlotNumber", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("SlotNumber");
                paramName = String.Format(fmtString40, "SlotNumber", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("TxIntDelay", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("TxIntDelay");
                paramName = String.Format(fmtString40, "TxIntDelay", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("VlanFiltering", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("VlanFiltering");
                paramName = String.Format(fmtString40, "VlanFiltering", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("VMQSupported", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("VMQSupported");
                paramName = String.Format(fmtString40, "VMQSupported", tempValue);
                Console.WriteLine(paramName);
            }
            // Three modes, 0 to 2, with 2 meaning auto detect; any other value is flagged invalid.
            tempValue = instanceKey.GetValue("WaitAutoNegComplete", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Off";
                    break;
                case "1":
                    tempValue = "(1) - On";
                    break;
                case "2":
                    tempValue = "(2) - Auto Detect";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("WaitAutoNegComplete");
                paramName = String.Format(fmtString40, "WaitAutoNegComplete", tempValue);
                Console.WriteLine(paramName);
            }
            // Only 0 and 2 are known. A stored 1 falls to the default and prints "*** INVALID
            // VALUE --> 1".
            tempValue = instanceKey.GetValue("WakeOnLink", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "2":
                    tempValue = "(2) - Forced";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("WakeOnLink");
                paramName = String.Format(fmtString40, "WakeOnLink", tempValue);
                Console.WriteLine(paramName);
            }
            tempValue = instanceKey.GetValue("WakeOnSlot", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (tempValue != "-")
            {
                remainingValues.Remove("WakeOnSlot");
                paramName = String.Format(fmtString40, "WakeOnSlot", tempValue);
                Console.WriteLine(paramName);
            }
            // Codes 0 to 15 are known, so this switch compares two-digit strings such as "10". A
            // stored 16 is flagged invalid.
            tempValue = instanceKey.GetValue("*PhysicalMediaType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - NdisPhysicalMediumUnspecified";
                    break;
                case "1":
                    tempValue = "(1) - NdisPhysicalMediumWirelessLan";
                    break;
                case "2":
                    tempValue = "(2) - NdisPhysicalMediumCableModem";
                    break;
                case "3":
                    tempValue = "(3) - NdisPhysicalMediumPhoneLine";
                    break;
                case "4":
                    tempValue = "(4) - NdisPhysicalMediumPowerLine";
                    break;
                case "5":
                    tempValue = "(5) - NdisPhysicalMediumDSL";
                    break;
                case "6":
                    tempValue = "(6) - NdisPhysicalMediumFibreChannel";
                    break;
                case "7":
                    tempValue = "(7) - NdisPhysicalMedium1394";
                    break;
                case "8":
                    tempValue = "(8) - NdisPhysicalMediumWirelessWan";
                    break;
                case "9":
                    tempValue = "(9) - NdisPhysicalMediumNative802_11";
                    break;
                case "10":
                    tempValue = "(10) - NdisPhysicalMediumBluetooth";
                    break;
                case "11":
                    tempValue = "(11) - NdisPhysicalMediumInfiniband";
                    break;
                case "12":
                    tempValue = "(12) - NdisPhysicalMediumWiMax";
                    break;
                case "13":
                    tempValue = "(13) - NdisPhysicalMediumUWB";
                    break;
                case "14":
                    tempValue = "(14) - NdisPhysicalMedium802_3";
                    break;
                case "15":
                    tempValue = "(15) - NdisPhysicalMedium802_5";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*PhysicalMediaType");
                paramName = String.Format(fmtString40, "*PhysicalMediaType", tempValue);
                Console.WriteLine(paramName);
            }
            // Plain 0/1 switch; the next two blocks repeat it under their own names.
            tempValue = instanceKey.GetValue("*QOS", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*QOS");
                paramName = String.Format(fmtString40, "*QOS", tempValue);
                Console.WriteLine(paramName);
            }
            // On/off switch, read and removed as "*RSCIPv4" only.
            tempValue = instanceKey.GetValue("*RSCIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*RSCIPv4");
                paramName = String.Format(fmtString40, "*RSCIPv4", tempValue);
                Console.WriteLine(paramName);
            }
            // Last registry block. After it, remainingValues holds only names that no block
            // matched or that had a casing mismatch.
            tempValue = instanceKey.GetValue("*RssOnHostVPorts", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tempValue)
            {
                case "0":
                    tempValue = "(0) - Disabled";
                    break;
                case "1":
                    tempValue = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    tempValue = "*** INVALID VALUE --> " + tempValue;
                    break;
            }
            if (tempValue != "-")
            {
                remainingValues.Remove("*RssOnHostVPorts");
                paramName = String.Format(fmtString40, "*RssOnHostVPorts", tempValue);
                Console.WriteLine(paramName);
            }
            // Must follow every registry block: it receives only the names not yet removed, so
            // moving it earlier would hand over values that are then printed again.
            ExtraParameters(instanceKey, remainingValues);
            ndisDriver = new NDIS.MiniportDriver();
            // Each query takes the class-level NetCfgInstanceId field. These three run before the
            // driver name lines are written, so anything they output comes first.
            ndisDriver.GetLinkState(NetCfgInstanceId);
            ndisDriver.GetCurrentMAC(NetCfgInstanceId);
            ndisDriver.GetPermanentMAC(NetCfgInstanceId);
            // The INF text is split on spaces, line breaks, backslashes and equals signs. A line
            // such as "CatalogFile = abc.cat" yields the tokens "CatalogFile" and "abc.cat".
            char[] delimChars = { ' ', '\n', '\r', '\\', '=' };
            string infText = string.Empty;
            try
            {
                //Open the file
                string windir = System.Environment.GetEnvironmentVariable("windir");
                // The path is %windir%\Inf\ plus the InfPath field, e.g. "oem5.inf" becomes
                // "<windir>\Inf\oem5.inf". ReadAllText throws if the file is missing or
                // unreadable; the catch below handles that.
                infText = File.ReadAllText(windir + "\\Inf\\" + InfPath);
            }
            catch (Exception e)
            {
                // A failed read is reported and the method goes on. infText stays empty, so the
                // scans below find nothing and DriverName is printed blank.
                Console.WriteLine("ERROR: " + e.Message);
                Console.WriteLine(" ");
            }
            // RemoveEmptyEntries drops the empty strings made by adjacent delimiters, such as the
            // two spaces around "=". An empty file gives an empty array.
            string[] words = infText.Split(delimChars, StringSplitOptions.RemoveEmptyEntries);
            // index walks words alongside the foreach, and s is not read. words[index++] reads the
            // current token and then advances, so words[index - 1] is that same token.
            int index = 0;
            {
                driverName = String.Empty;
                // No break in this loop, so every token containing ".cat" is checked and the last
                // one in the file sets driverName.
                foreach (string s in words)
                {
                    // Contains matches a substring of the lowercased token, so ".CAT" counts, and
                    // so does a token that merely contains ".cat" inside a longer extension.
                    if (words[index++].ToLower().Contains(".cat"))
                    {
                        // Replaces each ".cat" in the token, ignoring case, with ".sys", so
                        // "abc.CAT" becomes "abc.sys". The result assumes the driver binary shares
                        // the catalog file's base name.
                        driverName = Regex.Replace(words[index - 1], @"\.cat", ".sys", RegexOptions.IgnoreCase);
                    }
                }
                // Fallback used only when no ".cat" token was found anywhere.
                if (driverName == string.Empty)
                {
                    // index must be reset to zero, because the first loop left it at words.Length.
                    index = 0;
                    foreach (string s in words)
                    {
                        // Unlike the first pass, this one stops at the first token containing
                        // ".sys" and keeps it unchanged.
                        if (words[index++].ToLower().Contains(".sys"))
                        {
                            driverName = words[index - 1];
                            break;
                        }
                    }
                }
            }
            // Always printed, even when both passes found nothing and driverName is empty.
            paramName = String.Format(fmtString40, "DriverName", driverName);
            Console.WriteLine(paramName);
            // Repeats the version read from the registry. Console.Write leaves the line open; the
            // next WriteLine("") closes it.
            if (driverVersion != "-")
            {
                paramName = String.Format(fmtString40, "DriverVersion", driverVersion);
                Console.Write(paramName);
            }
            // Ends the DriverVersion line, or prints a blank line if there was no version.
            Console.WriteLine("");
            // The rest of the NDIS queries follow, each given the same NetCfgInstanceId field.
            // Between some of them a bare WriteLine("") prints a blank line.
            ndisDriver.GetIntelFirmwareVersion(NetCfgInstanceId);
            ndisDriver.GetStatistics(NetCfgInstanceId);
            Console.WriteLine("");
            ndisDriver.GetReceiveScaleCapabilities(NetCfgInstanceId);
            Console.WriteLine("");
            ndisDriver.GetReceiveScaleParameters(NetCfgInstanceId);
            Console.WriteLine("");
            // The multicast table and packet filter queries run back to back with no blank line
            // between them, and a single blank line closes the method's output.
            ndisDriver.GetMulticastTable(NetCfgInstanceId);
            ndisDriver.GetPacketFilter(NetCfgInstanceId);
            Console.WriteLine("");
        }
    }
}
