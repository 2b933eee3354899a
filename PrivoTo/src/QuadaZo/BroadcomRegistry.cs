/*
 * Prints the registry settings of one network adapter instance to the console, then queries live
 * driver state for it. Output_Broadcom_Registry reads a fixed sequence of standard and vendor
 * value names from the adapter's class key. It turns coded numbers into "(code) - label" text and
 * strikes each printed name from a working list, so ExtraParameters prints only what is left. For
 * the three driver families detected from the device instance ID, it also dumps a second class
 * subkey whose number comes from a "#n" token in the interface description. It then finds the
 * driver file name through the INF, prints driver versions, and runs a series of NDIS queries
 * keyed by NetCfgInstanceId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace QuadaZo
{
    partial class Program
    {
        /// <summary>
        /// instanceKey must be open for reading, and valueNames should be that key's value names,
        /// because that list decides what ExtraParameters treats as not yet printed. Output order
        /// comes from the order of the blocks below, not from a sort at run time. Besides printing,
        /// the method writes the shared class fields paramName, driverVersion and InfPath, so any
        /// later reader of those fields sees this adapter's values.
        /// </summary>
        static void Output_Broadcom_Registry(RegistryKey instanceKey, string[] valueNames, string ifDesc, string deviceInstanceID)
        {
            // Opened here but used only for the virtual-bus subkey lookup further down, through a
            // read-only OpenSubKey.
            RegistryKey localKey = Microsoft.Win32.Registry.LocalMachine;
            // Set to true only inside the driver-family branch below and passed to the firmware
            // version query; it stays false for any adapter that is not one of the three families.
            bool isProSetInstalled = false;
            bool isNPar = false;
            bool isEbda = false;
            bool isQebda = false;
            // The order of these tests matters because "qebdrv" contains "ebdrv": checking qebdrv
            // before ebdrv keeps a qebdrv device from being flagged isEbda. The else-if chain sets
            // at most one of the three flags, and ToLower makes the match case-insensitive.
            if (deviceInstanceID.ToLower().Contains(@"b06bdrv"))
            { isNPar = true; }
            else if (deviceInstanceID.ToLower().Contains(@"qebdrv"))
            { isQebda = true; }
            else if (deviceInstanceID.ToLower().Contains(@"ebdrv"))
            { isEbda = true; }

            // Populate a list with the value names
            List<string> ValueNameList = new List<string>(valueNames);

            // Broadcom Parameters
            // Print the values in alphabetical order.

            // *EEE
            string eeeState = instanceKey.GetValue("*EEE", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The blocks below follow one pattern. GetValue returns "-" when the value is missing.
            // A known code becomes "(code) - label", any other code becomes an INVALID VALUE line,
            // and "-" passes through untouched. A stored DWORD comes back through ToString as
            // decimal text, so a DWORD of 1 matches "1" and prints as "(1) - Enabled".
            switch (eeeState)
            {
                case "0": eeeState = "(0) - Disabled"; break;
                case "1": eeeState = "(1) - Enabled"; break;
                case "-": break;
                default: eeeState = "*** INVALID VALUE --> " + eeeState; break;
            }
            // Only present values are printed and removed from ValueNameList, and the removal is
            // what stops ExtraParameters from printing the same name again. A value whose stored
            // text is literally "-" cannot be told apart from a missing one and is skipped.
            if (eeeState != @"-")
            {
                ValueNameList.Remove(@"*EEE");
                // paramName is a class field reused as scratch for every formatted line.
                // fmtString40 receives the value name as argument 0 and the display text as
                // argument 1.
                paramName = string.Format(fmtString40, "*EEE", eeeState);
                Console.WriteLine(paramName);
            }

            // *EncapOverhead
            string encapOverhead = instanceKey.GetValue("*EncapOverhead", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // There is no code table for this value, so whatever text is stored is printed
            // unchanged.
            if (encapOverhead != @"-")
            {
                ValueNameList.Remove("*EncapOverhead");
                paramName = string.Format(fmtString40, "*EncapOverhead", encapOverhead);
                Console.WriteLine(paramName);
            }

            // *EncapsulatedPacketTaskOffload
            string encapsulatedPacketTaskOffload = instanceKey.GetValue("*EncapsulatedPacketTaskOffload", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Same 0/1 mapping as *EEE. Anything other than 0 or 1 is reported as invalid rather
            // than dropped, so a stored 2 prints as "*** INVALID VALUE --> 2".
            switch (encapsulatedPacketTaskOffload)
            {
                case "0": encapsulatedPacketTaskOffload = "(0) - Disabled"; break;
                case "1": encapsulatedPacketTaskOffload = "(1) - Enabled"; break;
                case "-": break;
                default: encapsulatedPacketTaskOffload = "*** INVALID VALUE --> " + encapsulatedPacketTaskOffload; break;
            }
            if (encapsulatedPacketTaskOffload != @"-")
            {
                ValueNameList.Remove(@"*EncapsulatedPacketTaskOffload");
                paramName = string.Format(fmtString40, "*EncapsulatedPacketTaskOffload", encapsulatedPacketTaskOffload);
                Console.WriteLine(paramName);
            }

            // *EncapsulatedPacketTaskOffloadNvgre
            string encapsulatedPacketTaskOffloadNVGRE = instanceKey.GetValue("*EncapsulatedPacketTaskOffloadNvgre", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Read and removed under the mixed-case name "*EncapsulatedPacketTaskOffloadNvgre",
            // which is also the label printed.
            switch (encapsulatedPacketTaskOffloadNVGRE)
            {
                case "0": encapsulatedPacketTaskOffloadNVGRE = "(0) - Disabled"; break;
                case "1": encapsulatedPacketTaskOffloadNVGRE = "(1) - Enabled"; break;
                case "-": break;
                default: encapsulatedPacketTaskOffloadNVGRE = "*** INVALID VALUE --> " + encapsulatedPacketTaskOffloadNVGRE; break;
            }
            if (encapsulatedPacketTaskOffloadNVGRE != @"-")
            {
                ValueNameList.Remove(@"*EncapsulatedPacketTaskOffloadNvgre");
                paramName = string.Format(fmtString40, "*EncapsulatedPacketTaskOffloadNvgre", encapsulatedPacketTaskOffloadNVGRE);
                Console.WriteLine(paramName);
            }

            // *EncapsulatedPacketTaskOffloadVxlan
            string encapsulatedPacketTaskOffloadVXLAN = instanceKey.GetValue("*EncapsulatedPacketTaskOffloadVxlan", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Identical handling to the Nvgre block above, keyed by the Vxlan value name.
            switch (encapsulatedPacketTaskOffloadVXLAN)
            {
                case "0": encapsulatedPacketTaskOffloadVXLAN = "(0) - Disabled"; break;
                case "1": encapsulatedPacketTaskOffloadVXLAN = "(1) - Enabled"; break;
                case "-": break;
                default: encapsulatedPacketTaskOffloadVXLAN = "*** INVALID VALUE --> " + encapsulatedPacketTaskOffloadVXLAN; break;
            }
            if (encapsulatedPacketTaskOffloadVXLAN != @"-")
            {
                ValueNameList.Remove(@"*EncapsulatedPacketTaskOffloadVxlan");
                paramName = string.Format(fmtString40, "*EncapsulatedPacketTaskOffloadVxlan", encapsulatedPacketTaskOffloadVXLAN);
                Console.WriteLine(paramName);
            }

            // *FlowControl
            string flowControl = instanceKey.GetValue("*FlowControl", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Unlike the other switches, this one has no default branch. A code outside 0..4, for
            // example "5", is printed as the bare number with no INVALID VALUE prefix.
            switch (flowControl)
            {
                case "0": flowControl = "(0) - Disabled"; break;
                case "1": flowControl = "(1) - Tx Enabled"; break;
                case "2": flowControl = "(2) - Rx Enabled"; break;
                case "3": flowControl = "(3) - Rx & Tx Enabled"; break;
                case "4": flowControl = "(4) - Auto Negotiation"; break;
                case "-": break;
            }
            if (flowControl != "-")
            {
                ValueNameList.Remove(@"*FlowControl");
                paramName = string.Format(fmtString40, "*FlowControl", flowControl);
                Console.WriteLine(paramName);
            }

            // *IfType
            string ifType = instanceKey.GetValue("*IfType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Codes 1 to 9 map to the interface-type names shown. Any other code, such as 71,
            // falls to the default and prints as "*** INVALID VALUE --> 71".
            switch (ifType)
            {
                case "1": ifType = "(1) - Other"; break;
                case "2": ifType = "(2) - IF_TYPE_REGULAR_1822"; break;
                case "3": ifType = "(3) - IF_TYPE_HDH_1822"; break;
                case "4": ifType = "(4) - IF_TYPE_DDN_X25"; break;
                case "5": ifType = "(5) - IF_TYPE_RFC877_X25"; break;
                case "6": ifType = "(6) - IF_TYPE_ETHERNET_CSMACD"; break;
                case "7": ifType = "(7) - IF_TYPE_IS088023_CSMACD"; break;
                case "8": ifType = "(8) - IF_TYPE_ISO88024_TOKENBUS"; break;
                case "9": ifType = "(9) - IF_TYPE_ISO88025_TOKENRING"; break;
                case "-": break;
                default: ifType = "*** INVALID VALUE --> " + ifType; break;
            }
            if (ifType != "-")
            {
                ValueNameList.Remove(@"*IfType");
                paramName = string.Format(fmtString40, "*IfType", ifType);
                Console.WriteLine(paramName);
            }

            // *InterruptModeration
            string interruptModeration = instanceKey.GetValue("*InterruptModeration", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Plain on/off setting, decoded the same way as *EEE.
            switch (interruptModeration)
            {
                case "0": interruptModeration = "(0) - Disabled"; break;
                case "1": interruptModeration = "(1) - Enabled"; break;
                case "-": break;
                default: interruptModeration = "*** INVALID VALUE --> " + interruptModeration; break;
            }
            if (interruptModeration != "-")
            {
                ValueNameList.Remove(@"*InterruptModeration");
                paramName = string.Format(fmtString40, "*InterruptModeration", interruptModeration);
                Console.WriteLine(paramName);
            }

            // *JumboPacket
            string jumboPacket = instanceKey.GetValue("*JumboPacket", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Printed as stored with no decoding, so any number the key holds appears as is.
            if (jumboPacket != "-")
            {
                ValueNameList.Remove("*JumboPacket");
                paramName = string.Format(fmtString40, "*JumboPacket", jumboPacket);
                Console.WriteLine(paramName);
            }

            // *LSOv2IPv4
            string LargeSendOffloadV2IPv4 = instanceKey.GetValue("*LSOv2IPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The IPv4 and IPv6 large-send settings are separate values with the same 0/1 table.
            switch (LargeSendOffloadV2IPv4)
            {
                case "0": LargeSendOffloadV2IPv4 = "(0) - Disabled"; break;
                case "1": LargeSendOffloadV2IPv4 = "(1) - Enabled"; break;
                case "-": break;
                default: LargeSendOffloadV2IPv4 = "*** INVALID VALUE --> " + LargeSendOffloadV2IPv4; break;
            }
            if (LargeSendOffloadV2IPv4 != @"-")
            {
                ValueNameList.Remove(@"*LSOv2IPv4");
                paramName = string.Format(fmtString40, "*LSOv2IPv4", LargeSendOffloadV2IPv4);
                Console.WriteLine(paramName);
            }

            // *LSOv2IPv6
            string LargeSendOffloadV2IPv6 = instanceKey.GetValue("*LSOv2IPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (LargeSendOffloadV2IPv6)
            {
                case "0": LargeSendOffloadV2IPv6 = "(0) - Disabled"; break;
                case "1": LargeSendOffloadV2IPv6 = "(1) - Enabled"; break;
                case "-": break;
                default: LargeSendOffloadV2IPv6 = "*** INVALID VALUE --> " + LargeSendOffloadV2IPv6; break;
            }
            if (LargeSendOffloadV2IPv6 != @"-")
            {
                ValueNameList.Remove(@"*LSOv2IPv6");
                paramName = string.Format(fmtString40, "*LSOv2IPv6", LargeSendOffloadV2IPv6);
                Console.WriteLine(paramName);
            }

            // *MaxRssProcessors
            string maxRssProcessors = instanceKey.GetValue("*MaxRssProcessors", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The list entry removed is "*MaxRssProcessors", matching the name read. The printed
            // label is spelled "*MaxRSSProcessors"; only the label differs.
            if (maxRssProcessors != "-")
            {
                ValueNameList.Remove(@"*MaxRssProcessors");
                paramName = string.Format(fmtString40, "*MaxRSSProcessors", maxRssProcessors);
                Console.WriteLine(paramName);
            }

            // *MediaType
            string mediaType = instanceKey.GetValue("*MediaType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Codes 0 to 9 are decoded; any higher code is reported as invalid.
            switch (mediaType)
            {
                case "0": mediaType = "(0) - NdisMedium802_3"; break;
                case "1": mediaType = "(1) - NdisMedium802_5"; break;
                case "2": mediaType = "(2) - NdisMediumFddi"; break;
                case "3": mediaType = "(3) - NdisMediumWan"; break;
                case "4": mediaType = "(4) - NdisMediumLocalTalk"; break;
                case "5": mediaType = "(5) - NdisMediumDix"; break;
                case "6": mediaType = "(6) - NdisMediumArcnetRaw"; break;
                case "7": mediaType = "(7) - NdisMediumArcnet878_2"; break;
                case "8": mediaType = "(8) - NdisMediumAtm"; break;
                case "9": mediaType = "(9) - NdisMediumWirelessWan"; break;
                case "-": break;
                default: mediaType = "*** INVALID VALUE --> " + mediaType; break;
            }
            if (mediaType != "-")
            {
                ValueNameList.Remove(@"*MediaType");
                paramName = string.Format(fmtString40, "*MediaType", mediaType);
                Console.WriteLine(paramName);
            }

            // *NetworkDirect
            string networkDirect = instanceKey.GetValue("*NetworkDirect", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Plain 0/1 setting; anything else prints as invalid.
            switch (networkDirect)
            {
                case "0": networkDirect = "(0) - Disabled"; break;
                case "1": networkDirect = "(1) - Enabled"; break;
                case "-": break;
                default: networkDirect = "*** INVALID VALUE --> " + networkDirect; break;
            }
            if (networkDirect != "-")
            {
                ValueNameList.Remove(@"*NetworkDirect");
                paramName = string.Format(fmtString40, "*NetworkDirect", networkDirect);
                Console.WriteLine(paramName);
            }

            // *NetworkDirectTechnology
            string networkDirectTechnology = instanceKey.GetValue("*NetworkDirectTechnology", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // This table has no code 0, so a stored 0 is reported as "*** INVALID VALUE --> 0".
            switch (networkDirectTechnology)
            {
                case "1": networkDirectTechnology = "(1) - iWARP"; break;
                case "2": networkDirectTechnology = "(2) - Infiniband"; break;
                case "3": networkDirectTechnology = "(3) - RoCE"; break;
                case "4": networkDirectTechnology = "(4) - RoCEv2"; break;
                case "-": break;
                default: networkDirectTechnology = "*** INVALID VALUE --> " + networkDirectTechnology; break;
            }
            if (networkDirectTechnology != "-")
            {
                ValueNameList.Remove(@"*NetworkDirectTechnology");
                paramName = string.Format(fmtString40, "*NetworkDirectTechnology", networkDirectTechnology);
                Console.WriteLine(paramName);
            }

            // *NumRSSQueues
            string numRSSQueues = instanceKey.GetValue("*NumRSSQueues", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Queue count printed as stored, without a range check.
            if (numRSSQueues != "-")
            {
                ValueNameList.Remove(@"*NumRSSQueues");
                paramName = string.Format(fmtString40, "*NumRSSQueues", numRSSQueues);
                Console.WriteLine(paramName);
            }

            // *NumaNodeId
            string numaNodeID = instanceKey.GetValue("*NumaNodeId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Printed as stored; no code table applies.
            if (numaNodeID != "-")
            {
                ValueNameList.Remove(@"*NumaNodeId");
                paramName = string.Format(fmtString40, "*NumaNodeId", numaNodeID);
                Console.WriteLine(paramName);
            }

            // *PhysicalMediaType
            string physicalMediaType = instanceKey.GetValue("*PhysicalMediaType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Case labels are compared as whole strings, so "10" matches its own case and is never
            // taken for "1". Codes from 16 upward fall to the default.
            switch (physicalMediaType)
            {
                case "0": physicalMediaType = "(0) - NdisPhysicalMediumUnspecified"; break;
                case "1": physicalMediaType = "(1) - NdisPhysicalMediumWirelessLan"; break;
                case "2": physicalMediaType = "(2) - NdisPhysicalMediumCableModem"; break;
                case "3": physicalMediaType = "(3) - NdisPhysicalMediumPhoneLine"; break;
                case "4": physicalMediaType = "(4) - NdisPhysicalMediumPowerLine"; break;
                case "5": physicalMediaType = "(5) - NdisPhysicalMediumDSL"; break;
                case "6": physicalMediaType = "(6) - NdisPhysicalMediumFibreChannel"; break;
                case "7": physicalMediaType = "(7) - NdisPhysicalMedium1394"; break;
                case "8": physicalMediaType = "(8) - NdisPhysicalMediumWirelessWan"; break;
                case "9": physicalMediaType = "(9) - NdisPhysicalMediumNative802_11"; break;
                case "10": physicalMediaType = "(10) - NdisPhysicalMediumBluetooth"; break;
                case "11": physicalMediaType = "(11) - NdisPhysicalMediumInfiniband"; break;
                case "12": physicalMediaType = "(12) - NdisPhysicalMediumWiMax"; break;
                case "13": physicalMediaType = "(13) - NdisPhysicalMediumUWB"; break;
                case "14": physicalMediaType = "(14) - NdisPhysicalMedium802_3"; break;
                case "15": physicalMediaType = "(15) - NdisPhysicalMedium802_5"; break;
                case "-": break;
                default: physicalMediaType = "*** INVALID VALUE --> " + physicalMediaType; break;
            }
            if (physicalMediaType != "-")
            {
                ValueNameList.Remove(@"*PhysicalMediaType");
                paramName = string.Format(fmtString40, "*PhysicalMediaType", physicalMediaType);
                Console.WriteLine(paramName);
            }

            // *PriorityVLANTag
            string packetPriorityVlanTag = instanceKey.GetValue("*PriorityVLANTag", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The labels read as two flags: code 3 is 1 (packet priority) plus 2 (VLAN), and 0 is
            // neither.
            switch (packetPriorityVlanTag)
            {
                case "0": packetPriorityVlanTag = "(0) - Packet Priority & VLAN Disabled"; break;
                case "1": packetPriorityVlanTag = "(1) - Packet Priority Enabled"; break;
                case "2": packetPriorityVlanTag = "(2) - VLAN Enabled"; break;
                case "3": packetPriorityVlanTag = "(3) - Packet Priority & VLAN Enabled"; break;
                case "-": break;
                default: packetPriorityVlanTag = "*** INVALID VALUE --> " + packetPriorityVlanTag; break;
            }
            if (packetPriorityVlanTag != "-")
            {
                ValueNameList.Remove(@"*PriorityVLANTag");
                paramName = string.Format(fmtString40, "*PriorityVLANTag", packetPriorityVlanTag);
                Console.WriteLine(paramName);
            }

            // *QOS
            string qos = instanceKey.GetValue("*QOS", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Plain 0/1 setting, same table as *EEE.
            switch (qos)
            {
                case "0": qos = "(0) - Disabled"; break;
                case "1": qos = "(1) - Enabled"; break;
                case "-": break;
                default: qos = "*** INVALID VALUE --> " + qos; break;
            }
            if (qos != "-")
            {
                ValueNameList.Remove(@"*QOS");
                paramName = string.Format(fmtString40, "*QOS", qos);
                Console.WriteLine(paramName);
            }

            // *ReceiveBuffers
            string receiveBuffers = instanceKey.GetValue("*ReceiveBuffers", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The name is removed from the list before the relabel, so it is struck whether or not
            // the value is "0".
            if (receiveBuffers != "-")
            {
                ValueNameList.Remove(@"*ReceiveBuffers");
                // Only the literal "0" gets a label; any other buffer count is printed as the
                // number stored, with no range check.
                if (receiveBuffers == "0")
                    receiveBuffers = "(0) - Auto";
                paramName = string.Format(fmtString40, "*ReceiveBuffers", receiveBuffers);
                Console.WriteLine(paramName);
            }

            // *RscIPv4
            string receiveSegmentCoalescingIPv4 = instanceKey.GetValue("*RscIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The IPv4 and IPv6 receive-coalescing settings are read as two independent values
            // with the same 0/1 table.
            switch (receiveSegmentCoalescingIPv4)
            {
                case "0": receiveSegmentCoalescingIPv4 = "(0) - Disabled"; break;
                case "1": receiveSegmentCoalescingIPv4 = "(1) - Enabled"; break;
                case "-": break;
                default: receiveSegmentCoalescingIPv4 = "*** INVALID VALUE --> " + receiveSegmentCoalescingIPv4; break;
            }
            if (receiveSegmentCoalescingIPv4 != "-")
            {
                ValueNameList.Remove(@"*RscIPv4");
                paramName = string.Format(fmtString40, "*RscIPv4", receiveSegmentCoalescingIPv4);
                Console.WriteLine(paramName);
            }

            // *RscIPv6
            string receiveSegmentCoalescingIPv6 = instanceKey.GetValue("*RscIPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (receiveSegmentCoalescingIPv6)
            {
                case "0": receiveSegmentCoalescingIPv6 = "(0) - Disabled"; break;
                case "1": receiveSegmentCoalescingIPv6 = "(1) - Enabled"; break;
                case "-": break;
                default: receiveSegmentCoalescingIPv6 = "*** INVALID VALUE --> " + receiveSegmentCoalescingIPv6; break;
            }
            if (receiveSegmentCoalescingIPv6 != "-")
            {
                ValueNameList.Remove(@"*RscIPv6");
                paramName = string.Format(fmtString40, "*RscIPv6", receiveSegmentCoalescingIPv6);
                Console.WriteLine(paramName);
            }

            // *RSS
            string receiveSideScaling = instanceKey.GetValue("*RSS", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Master on/off switch; the related RSS values around it are decoded independently of
            // it.
            switch (receiveSideScaling)
            {
                case "0": receiveSideScaling = "(0) - Disabled"; break;
                case "1": receiveSideScaling = "(1) - Enabled"; break;
                case "-": break;
                default: receiveSideScaling = "*** INVALID VALUE --> " + receiveSideScaling; break;
            }
            if (receiveSideScaling != "-")
            {
                ValueNameList.Remove(@"*RSS");
                paramName = string.Format(fmtString40, "*RSS", receiveSideScaling);
                Console.WriteLine(paramName);
            }

            // *RssOnHostVPorts
            string receiveSideScalingOnHostVPorts = instanceKey.GetValue("*RssOnHostVPorts", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Plain 0/1 setting; anything else prints as invalid.
            switch (receiveSideScalingOnHostVPorts)
            {
                case "0": receiveSideScalingOnHostVPorts = "(0) - Disabled"; break;
                case "1": receiveSideScalingOnHostVPorts = "(1) - Enabled"; break;
                case "-": break;
                default: receiveSideScalingOnHostVPorts = "*** INVALID VALUE --> " + receiveSideScalingOnHostVPorts; break;
            }
            if (receiveSideScalingOnHostVPorts != "-")
            {
                ValueNameList.Remove(@"*RssOnHostVPorts");
                paramName = string.Format(fmtString40, "*RssOnHostVPorts", receiveSideScalingOnHostVPorts);
                Console.WriteLine(paramName);
            }

            // *RSSProfile
            string receiveSideScalingProfile = instanceKey.GetValue("*RSSProfile", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Codes 1 to 5 only. A stored 0 or 6 is reported as invalid.
            switch (receiveSideScalingProfile)
            {
                case "1": receiveSideScalingProfile = "(1) - Closest Processor"; break;
                case "2": receiveSideScalingProfile = "(2) - Closest Processor Static"; break;
                case "3": receiveSideScalingProfile = "(3) - NUMA Scaling"; break;
                case "4": receiveSideScalingProfile = "(4) - NUMA Scaling Static"; break;
                case "5": receiveSideScalingProfile = "(5) - Conservative Scaling"; break;
                case "-": break;
                default: receiveSideScalingProfile = "*** INVALID VALUE --> " + receiveSideScalingProfile; break;
            }
            if (receiveSideScalingProfile != "-")
            {
                ValueNameList.Remove(@"*RSSProfile");
                paramName = string.Format(fmtString40, "*RSSProfile", receiveSideScalingProfile);
                Console.WriteLine(paramName);
            }

            // *RssBaseProcNumber
            string rssBaseProc = instanceKey.GetValue("*RssBaseProcNumber", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Processor number printed as stored.
            if (rssBaseProc != "-")
            {
                ValueNameList.Remove(@"*RssBaseProcNumber");
                paramName = string.Format(fmtString40, "*RssBaseProcNumber", rssBaseProc);
                Console.WriteLine(paramName);
            }

            // *SpeedDuplex
            string speedDuplex = instanceKey.GetValue("*SpeedDuplex", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The table is sparse. Code 5 and everything from 8 up to 24999 are not listed and
            // print as invalid, while 25000 is matched exactly as written.
            switch (speedDuplex)
            {
                case "0": speedDuplex = "(0) - Auto/Auto"; break;
                case "1": speedDuplex = "(1) - 10Mbps Half Duplex"; break;
                case "2": speedDuplex = "(2) - 10Mbps Full Duplex"; break;
                case "3": speedDuplex = "(3) - 100Mbps Half Duplex"; break;
                case "4": speedDuplex = "(4) - 100Mbps Full Duplex"; break;
                case "6": speedDuplex = "(6) - 1.0 Gbps Full Duplex"; break;
                case "7": speedDuplex = "(7) - 10 Gbps Full Duplex"; break;
                case "25000": speedDuplex = "(25000) - 25 Gbps Full Duplex"; break;
                case "-": break;
                default: speedDuplex = "*** INVALID VALUE --> " + speedDuplex; break;
            }
            if (speedDuplex != "-")
            {
                ValueNameList.Remove(@"*SpeedDuplex");
                paramName = string.Format(fmtString40, "*SpeedDuplex", speedDuplex);
                Console.WriteLine(paramName);
            }

            // *SRIOV
            string sriov = instanceKey.GetValue("*Sriov", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Registry lookups ignore case, so this read finds the value however it is spelled in
            // the key. ValueNameList.Remove compares strings exactly, so it only strikes an entry
            // spelled "*Sriov".
            switch (sriov)
            {
                case "0": sriov = "(0) - Disabled"; break;
                case "1": sriov = "(1) - Enabled"; break;
                case "-": break;
                default: sriov = "*** INVALID VALUE --> " + sriov; break;
            }
            if (sriov != "-")
            {
                ValueNameList.Remove(@"*Sriov");
                paramName = string.Format(fmtString40, "*Sriov", sriov);
                Console.WriteLine(paramName);
            }

            // *TCPConnectionOffloadIPv4
            string tcpConnIPv4 = instanceKey.GetValue("*TCPConnectionOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The IPv4 and IPv6 connection-offload values share one 0/1 table but are read
            // separately.
            switch (tcpConnIPv4)
            {
                case "0": tcpConnIPv4 = "(0) - Disabled"; break;
                case "1": tcpConnIPv4 = "(1) - Enabled"; break;
                case "-": break;
                default: tcpConnIPv4 = "*** INVALID VALUE --> " + tcpConnIPv4; break;
            }
            if (tcpConnIPv4 != "-")
            {
                ValueNameList.Remove(@"*TCPConnectionOffloadIPv4");
                paramName = string.Format(fmtString40, "*TCPConnectionOffloadIPv4", tcpConnIPv4);
                Console.WriteLine(paramName);
            }

            // *TCPConnectionOffloadIPv6
            string tcpConnIPv6 = instanceKey.GetValue("*TCPConnectionOffloadIPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tcpConnIPv6)
            {
                case "0": tcpConnIPv6 = "(0) - Disabled"; break;
                case "1": tcpConnIPv6 = "(1) - Enabled"; break;
                case "-": break;
                default: tcpConnIPv6 = "*** INVALID VALUE --> " + tcpConnIPv6; break;
            }
            if (tcpConnIPv6 != "-")
            {
                ValueNameList.Remove(@"*TCPConnectionOffloadIPv6");
                paramName = string.Format(fmtString40, "*TCPConnectionOffloadIPv6", tcpConnIPv6);
                Console.WriteLine(paramName);
            }

            // *TCPUDPChecksumOffloadIPv4
            string tcpUdpIPv4 = instanceKey.GetValue("*TCPUDPChecksumOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The checksum offload codes combine two directions: 1 is Tx, 2 is Rx, and 3 is both,
            // the same layout as *FlowControl without its code 4.
            switch (tcpUdpIPv4)
            {
                case "0": tcpUdpIPv4 = "(0) - Disabled"; break;
                case "1": tcpUdpIPv4 = "(1) - Tx Enabled"; break;
                case "2": tcpUdpIPv4 = "(2) - Rx Enabled"; break;
                case "3": tcpUdpIPv4 = "(3) - Rx & Tx Enabled"; break;
                case "-": break;
                default: tcpUdpIPv4 = "*** INVALID VALUE --> " + tcpUdpIPv4; break;
            }
            if (tcpUdpIPv4 != "-")
            {
                ValueNameList.Remove(@"*TCPUDPChecksumOffloadIPv4");
                paramName = string.Format(fmtString40, "*TCPUDPChecksumOffloadIPv4", tcpUdpIPv4);
                Console.WriteLine(paramName);
            }

            // *TCPUDPChecksumOffloadIPv6
            string tcpUdpIPv6 = instanceKey.GetValue("*TCPUDPChecksumOffloadIPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (tcpUdpIPv6)
            {
                case "0": tcpUdpIPv6 = "(0) - Disabled"; break;
                case "1": tcpUdpIPv6 = "(1) - Tx Enabled"; break;
                case "2": tcpUdpIPv6 = "(2) - Rx Enabled"; break;
                case "3": tcpUdpIPv6 = "(3) - Rx & Tx Enabled"; break;
                case "-": break;
                default: tcpUdpIPv6 = "*** INVALID VALUE --> " + tcpUdpIPv6; break;
            }
            if (tcpUdpIPv6 != "-")
            {
                ValueNameList.Remove(@"*TCPUDPChecksumOffloadIPv6");
                paramName = string.Format(fmtString40, "*TCPUDPChecksumOffloadIPv6", tcpUdpIPv6);
                Console.WriteLine(paramName);
            }

            // *TransmitBuffers
            string transmitBuffers = instanceKey.GetValue("*TransmitBuffers", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Same "0 means Auto" relabel as *ReceiveBuffers; other counts print unchanged.
            if (transmitBuffers != "-")
            {
                ValueNameList.Remove(@"*TransmitBuffers");
                if (transmitBuffers == "0")
                    transmitBuffers = "(0) - Auto";
                paramName = string.Format(fmtString40, "*TransmitBuffers", transmitBuffers);
                Console.WriteLine(paramName);
            }

            // *VMQ
            string vmq = instanceKey.GetValue("*VMQ", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Plain 0/1 setting; anything else prints as invalid.
            switch (vmq)
            {
                case "0": vmq = "(0) - Disabled"; break;
                case "1": vmq = "(1) - Enabled"; break;
                case "-": break;
                default: vmq = "*** INVALID VALUE --> " + vmq; break;
            }
            if (vmq != "-")
            {
                ValueNameList.Remove(@"*VMQ");
                paramName = string.Format(fmtString40, "*VMQ", vmq);
                Console.WriteLine(paramName);
            }

            // *VxlanUDPPortNumber
            string vxlanUdpPortNumber = instanceKey.GetValue("*VxlanUDPPortNumber", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Port number printed as stored, with no range check.
            if (vxlanUdpPortNumber != "-")
            {
                ValueNameList.Remove(@"*VxlanUDPPortNumber");
                paramName = string.Format(fmtString40, "*VxlanUDPPortNumber", vxlanUdpPortNumber);
                Console.WriteLine(paramName);
            }

            // BusType
            string busType = instanceKey.GetValue("bustype", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Codes 1 to 7 map to the bus names shown; 0 and anything above 7 print as invalid.
            switch (busType)
            {
                case "1": busType = "(1) - ISA"; break;
                case "2": busType = "(2) - EISA"; break;
                case "3": busType = "(3) - MicroChannel"; break;
                case "4": busType = "(4) - TurboChannel"; break;
                case "5": busType = "(5) - PCIBus"; break;
                case "6": busType = "(6) - VMEbus"; break;
                case "7": busType = "(7) - NuBus"; break;
                case "-": break;
                default: busType = "*** INVALID VALUE --> " + busType; break;
            }
            if (busType != "-")
            {
                // Both spellings are removed because List.Remove is case-sensitive, while the
                // registry read of "bustype" matches either spelling. Whichever form the key's
                // name list holds gets struck, and the printed label is always "BusType".
                ValueNameList.Remove("BusType");
                ValueNameList.Remove("bustype");
                paramName = string.Format(fmtString40, "BusType", busType);
                Console.WriteLine(paramName);
            }

            //ComponentId
            string componentId = instanceKey.GetValue("ComponentId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Identifier text printed as stored.
            if (componentId != "-")
            {
                ValueNameList.Remove(@"ComponentId");
                paramName = string.Format(fmtString40, "ComponentId", componentId);
                Console.WriteLine(paramName);
            }

            // DeviceInstanceID
            string deviceInstanceId = instanceKey.GetValue("DeviceInstanceID", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // This is the DeviceInstanceID value stored under the key. It is separate from the
            // deviceInstanceID parameter, which alone drives the family detection at the top.
            if (deviceInstanceId != "-")
            {
                ValueNameList.Remove("DeviceInstanceID");
                paramName = string.Format(fmtString40, "DeviceInstanceID", deviceInstanceId);
                Console.WriteLine(paramName);
            }

            // DriverDate
            string driverDate = instanceKey.GetValue("DriverDate", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Date text is printed exactly as stored; no parsing is done.
            if (driverDate != "-")
            {
                ValueNameList.Remove(@"DriverDate");
                paramName = string.Format(fmtString40, "DriverDate", driverDate);
                Console.WriteLine(paramName);
            }

            // DriverDesc
            string driverDescription = instanceKey.GetValue("DriverDesc", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (driverDescription != "-")
            {
                ValueNameList.Remove(@"DriverDesc");
                paramName = string.Format(fmtString40, "DriverDesc", driverDescription);
                Console.WriteLine(paramName);
            }

            // DriverVersion
            driverVersion = instanceKey.GetValue("DriverVersion", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // driverVersion is the shared class field, not a local. It is tested again near the
            // end, where it gates the printing of the NDIS and per-family driver versions.
            if (driverVersion != "-")
            {
                ValueNameList.Remove(@"DriverVersion");
                paramName = string.Format(fmtString40, "DriverVersion", driverVersion);
                Console.WriteLine(paramName);
            }

            // EeeCtrlMode
            string eeeCtrlMode = instanceKey.GetValue("EeeCtrlMode", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Three-level power mode, codes 0 to 2.
            switch (eeeCtrlMode)
            {
                case "0": eeeCtrlMode = "(0) - Maximum Power Saving"; break;
                case "1": eeeCtrlMode = "(1) - Optimal Power and Performance"; break;
                case "2": eeeCtrlMode = "(2) - Maximum Performance"; break;
                case "-": break;
                default: eeeCtrlMode = "*** INVALID VALUE --> " + eeeCtrlMode; break;
            }
            if (eeeCtrlMode != "-")
            {
                ValueNameList.Remove(@"EeeCtrlMode");
                paramName = string.Format(fmtString40, "EeeCtrlMode", eeeCtrlMode);
                Console.WriteLine(paramName);
            }

            // FECMode
            string fecMode = instanceKey.GetValue("FECMode", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // There is no code 0 in this table; the codes run 1 to 4.
            switch (fecMode)
            {
                case "1": fecMode = "(1) - No FEC"; break;
                case "2": fecMode = "(2) - FC FEC"; break;
                case "3": fecMode = "(3) - RS FEC"; break;
                case "4": fecMode = "(4) - Auto FEC"; break;
                case "-": break;
                default: fecMode = "*** INVALID VALUE --> " + fecMode; break;
            }
            if (fecMode != "-")
            {
                ValueNameList.Remove(@"FECMode");
                paramName = string.Format(fmtString40, "FECMode", fecMode);
                Console.WriteLine(paramName);
            }

            // InfPath
            InfPath = instanceKey.GetValue("InfPath", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // InfPath is a class field, and the driver-name lookup below reads the INF file it
            // names, so this read must happen before that lookup. When the value is missing, the
            // lookup receives "-".
            if (InfPath != "-")
            {
                ValueNameList.Remove(@"InfPath");
                paramName = string.Format(fmtString40, "InfPath", InfPath);
                Console.WriteLine(paramName);
            }

            // InfSection
            string infSection = instanceKey.GetValue("InfSection", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Section name printed as stored.
            if (infSection != "-")
            {
                ValueNameList.Remove(@"InfSection");
                paramName = string.Format(fmtString40, "InfSection", infSection);
                Console.WriteLine(paramName);
            }

            // IWARPDelayedAck
            string iwarpDelayedACK = instanceKey.GetValue("iWARPDelayedAck", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The value name starts with a lower-case "i", and that exact spelling is what gets
            // removed from the list and printed.
            switch (iwarpDelayedACK)
            {
                case "0": iwarpDelayedACK = "(0) - Disabled"; break;
                case "1": iwarpDelayedACK = "(1) - Enabled"; break;
                case "-": break;
                default: iwarpDelayedACK = "*** INVALID VALUE --> " + iwarpDelayedACK; break;
            }
            if (iwarpDelayedACK != "-")
            {
                ValueNameList.Remove(@"iWARPDelayedAck");
                paramName = string.Format(fmtString40, "iWARPDelayedAck", iwarpDelayedACK);
                Console.WriteLine(paramName);
            }

            // IWARPTimeStamp
            string iwarpTimeStamp = instanceKey.GetValue("iWARPTimeStamp", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Plain 0/1 setting; anything else prints as invalid.
            switch (iwarpTimeStamp)
            {
                case "0": iwarpTimeStamp = "(0) - Disabled"; break;
                case "1": iwarpTimeStamp = "(1) - Enabled"; break;
                case "-": break;
                default: iwarpTimeStamp = "*** INVALID VALUE --> " + iwarpTimeStamp; break;
            }
            if (iwarpTimeStamp != "-")
            {
                ValueNameList.Remove(@"iWARPTimeStamp");
                paramName = string.Format(fmtString40, "iWARPTimeStamp", iwarpTimeStamp);
                Console.WriteLine(paramName);
            }

            // Jumbo_Packet_Mode
            string jumboPacketMode = instanceKey.GetValue("jumbo_packet_mode", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Printed as stored, with no decoding.
            if (jumboPacketMode != "-")
            {
                ValueNameList.Remove(@"jumbo_packet_mode");
                paramName = string.Format(fmtString40, "jumbo_packet_mode", jumboPacketMode);
                Console.WriteLine(paramName);
            }

            // MatchingDeviceId
            string matchingDeviceId = instanceKey.GetValue("MatchingDeviceId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Identifier printed as stored.
            if (matchingDeviceId != "-")
            {
                ValueNameList.Remove(@"MatchingDeviceId");
                paramName = string.Format(fmtString40, "MatchingDeviceId", matchingDeviceId);
                Console.WriteLine(paramName);
            }

            // NetCfgInstanceId
            string NetCfgInstanceId = instanceKey.GetValue("NetCfgInstanceId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Kept in a local and passed to every NDIS query below. When the value is absent,
            // those calls receive "-".
            if (NetCfgInstanceId != "-")
            {
                ValueNameList.Remove(@"NetCfgInstanceId");
                paramName = string.Format(fmtString40, "NetCfgInstanceId", NetCfgInstanceId);
                Console.WriteLine(paramName);
            }

            // OverrideSpeedDuplex
            string overrideSpeedDuplex = instanceKey.GetValue("OverrideSpeedDuplex", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Two codes: 0 leaves speed and duplex to the preboot setting, and 1 to the driver.
            switch (overrideSpeedDuplex)
            {
                case "0": overrideSpeedDuplex = "(0) - Preboot Controlled"; break;
                case "1": overrideSpeedDuplex = "(1) - Driver Controlled"; break;
                case "-": break;
                default: overrideSpeedDuplex = "*** INVALID VALUE --> " + overrideSpeedDuplex; break;
            }
            if (overrideSpeedDuplex != "-")
            {
                ValueNameList.Remove(@"OverrideSpeedDuplex");
                paramName = string.Format(fmtString40, "OverrideSpeedDuplex", overrideSpeedDuplex);
                Console.WriteLine(paramName);
            }

            // ProviderName
            string ProviderName = instanceKey.GetValue("ProviderName", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Name printed as stored.
            if (ProviderName != "-")
            {
                ValueNameList.Remove(@"ProviderName");
                paramName = string.Format(fmtString40, "ProviderName", ProviderName);
                Console.WriteLine(paramName);
            }

            // VlanID
            string vlanId = instanceKey.GetValue("VlanID", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // VLAN number printed as stored, with no range check.
            if (vlanId != "-")
            {
                ValueNameList.Remove(@"VlanID");
                paramName = string.Format(fmtString40, "VlanID", vlanId);
                Console.WriteLine(paramName);
            }

            // LAA  --> NetworkAddress
            string laa = instanceKey.GetValue("NetworkAddress", string.Empty, RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // This read defaults to string.Empty instead of "-", so a present value means
            // non-empty text, and an empty stored string counts as absent.
            if (laa != string.Empty)
            {
                // Inserts a dash after each pair of hex digits. The offsets grow by 3 because each
                // earlier dash shifts the text one place. Example: "001122334455" becomes
                // "00-11-22-33-44-55". The line is labelled "Locally Administered Address" rather
                // than with the value name.
                string laaMac = laa.Insert(2, "-").Insert(5, "-").Insert(8, "-").Insert(11, "-").Insert(14, "-");
                ValueNameList.Remove(@"NetworkAddress");
                paramName = string.Format(fmtString40, "Locally Administered Address", laaMac);
                Console.WriteLine(paramName);
            }

            // Deal with any "extra" parameters
            ExtraParameters(instanceKey, ValueNameList);

            // ExtraParameters above has already printed whatever names were left in ValueNameList.
            // vbd starts true and is cleared by the description scan below; it only matters inside
            // the family branch.
            bool vbd = true;

            // Is this a 7x0 NIC with Virtual Bus

            if ((isNPar == true) || (isEbda == true) || (isQebda == true))
            {
                // Any of the three families counts as installed for the firmware version query
                // further down.
                isProSetInstalled = true;
                char[] delimiters = new char[] { ' ', '\n', '\r' };

                string busNum = string.Empty;
                // Splitting on spaces and line breaks turns a description such as "Adapter #3"
                // into tokens, so the instance number appears as a token of its own.
                string[] descArray = ifDesc.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in descArray)
                {
                    // This test runs before the "#" test and ends the scan at once. A matching
                    // token at or before the "#" token therefore suppresses the subkey dump,
                    // though a "#" token seen earlier may already have printed the banner.
                    if ((str.Contains(@"Synergy")) || (str.Contains(@"621")) || (str.Contains(@"622")))
                    {
                        vbd = false;
                        break;
                    }
                    if (str.Contains(@"#"))
                    {
                        // Only a leading '#' is stripped, so "#3" gives "3". The banner prints
                        // once for every token that contains '#'.
                        busNum = str.TrimStart(new char[] { '#' });
                        Console.WriteLine();
                        Console.WriteLine(@"++++++++++++++++++++++++++ Virtual Bus Registry +++++++++++++++++++++++++++++");
                        Console.WriteLine();
                    }
                }

                // Only reached for the three families and only when no listed substring ended the
                // scan.
                if (vbd == true)
                {
                    int devNum = 0;
                    // TryParse leaves devNum at 0 when busNum is empty or not numeric, so a
                    // description without a usable "#n" maps to subkey "0000".
                    Int32.TryParse(busNum, out devNum);
                    // D4 pads to the four-digit subkey name: 3 becomes "0003" and 12 becomes
                    // "0012".
                    busNum = devNum.ToString(@"D4");

                    // A fixed device class GUID under Control\Class; the padded number selects one
                    // instance subkey beneath it.
                    RegistryKey VBDKey = localKey.OpenSubKey(@"System\CurrentControlSet\Control\Class\{4D36E97D-E325-11CE-BFC1-08002BE10318}\" + busNum);
                    // All of this key's value names go into a fresh list, so ExtraParameters
                    // prints every value in the subkey, not just leftovers.
                    string[] valueNames2 = VBDKey.GetValueNames();
                    List<string> ValueNameList2 = new List<string>(valueNames2);

                    ExtraParameters(VBDKey, ValueNameList2);
                    // The subkey is closed as soon as its values have been printed; nothing after
                    // this reads it.
                    VBDKey.Close();
                    Console.WriteLine();
                }
            }

            // Interface state
            NDIS.MiniportDriver mpDriver = new NDIS.MiniportDriver();
            // Link state and current MAC are printed by the query calls themselves. Only the
            // permanent MAC is kept, for the firmware version query further down.
            mpDriver.GetLinkState(NetCfgInstanceId);
            mpDriver.GetCurrentMAC(NetCfgInstanceId);
            string permanentMAC = mpDriver.GetPermanentMAC(NetCfgInstanceId);

            // Driver Name
            string driverName = string.Empty;
            // Device instance IDs containing "_1657" get a fixed driver file name and skip the INF
            // parse entirely.
            if (deviceInstanceID.ToLower().Contains(@"_1657"))
            {
                driverName = "b57nd60a.sys";
            }
            else
            {
                // '=' is a delimiter too, so an INF line such as "CatalogFile = drv.cat" yields
                // "drv.cat" as a separate token.
                char[] delimiters = new char[] { ' ', '\n', '\r', '=' };
                string text = string.Empty;

                // The INF is looked for in the Windows directory's Inf folder under the name read
                // into InfPath.
                try
                {
                    string winDir = Environment.GetEnvironmentVariable("windir");
                    text = System.IO.File.ReadAllText(winDir + @"\Inf\" + InfPath);
                }
                catch (Exception ex)
                {
                    // A missing or unreadable INF is reported on the console and text stays empty.
                    // No token then matches, driverName stays empty, and the empty name is still
                    // printed below.
                    Console.WriteLine("ERROR: " + ex.Message);
                    Console.WriteLine(" ");
                }

                string[] textArray = text.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                int i = 0;
                foreach (string str in textArray)
                {
                    // i tracks the same position as str, so textArray[i - 1] is the token just
                    // tested. Every token containing ".cat" overwrites driverName, so the last
                    // such token in the file wins.
                    if (textArray[i++].ToLower().Contains(@".cat"))
                    {
                        // The replacement ignores case, so "Drv.CAT" becomes "Drv.sys". Every
                        // ".cat" inside the token is replaced, not only a trailing one.
                        driverName = Regex.Replace(textArray[i - 1], @"\.cat", @".sys", RegexOptions.IgnoreCase);
                    }
                }
            }

            // Always printed, even when driverName is still empty.
            paramName = string.Format(fmtString40, "DriverName", driverName);
            Console.WriteLine(paramName);

            // The NDIS version and the per-family file versions are printed only when
            // DriverVersion was found earlier; the family checks below are skipped otherwise, even
            // if the files exist.
            if (driverVersion != "-")
            {
                paramName = string.Format(fmtString40, "NDIS DriverVersion", driverVersion);
                Console.WriteLine(paramName);

                // Broadcom VBD
                if (isNPar == true)
                {
                    // Environment.SystemDirectory is the system folder, so the driver file is
                    // looked for under its drivers subfolder. Nothing is printed if the file is
                    // absent.
                    if (File.Exists(Environment.SystemDirectory + @"\drivers\bxvbda.sys"))
                    {
                        // The version comes from the file's own version resource, independent of
                        // the registry DriverVersion.
                        System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Environment.SystemDirectory + @"\drivers\bxvbda.sys");
                        paramName = string.Format(fmtString40, "VBD DriverVersion", versionInfo.FileVersion);
                        Console.WriteLine(paramName);
                    }
                }

                // Broadcom eVBD
                else if (isEbda == true)
                {
                    // Unlike the isNPar branch, this one also prints the driver file name before
                    // its version.
                    if (File.Exists(Environment.SystemDirectory + @"\drivers\evbda.sys"))
                    {
                        System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Environment.SystemDirectory + @"\drivers\evbda.sys");
                        paramName = string.Format(fmtString40, "eVBD DriverName", @"evbda.sys");
                        Console.WriteLine(paramName);
                        paramName = string.Format(fmtString40, "eVBD DriverVersion", versionInfo.FileVersion);
                        Console.WriteLine(paramName);
                    }
                }
                // Broadcom qeVBD
                else if (isQebda == true)
                {
                    // Same two-line output as the isEbda branch, for the qevbda.sys file.
                    if (File.Exists(Environment.SystemDirectory + @"\drivers\qevbda.sys"))
                    {
                        System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Environment.SystemDirectory + @"\drivers\qevbda.sys");
                        paramName = string.Format(fmtString40, "qeVBD DriverName", @"qevbda.sys");
                        Console.WriteLine(paramName);
                        paramName = string.Format(fmtString40, "qeVBD DriverVersion", versionInfo.FileVersion);
                        Console.WriteLine(paramName);
                    }
                }
            }

            // Broadcom firmware version
            mpDriver.GetBroadcomFirmwareVersion(driverDescription, isProSetInstalled, permanentMAC);

            // Stats
            mpDriver.GetStatistics(NetCfgInstanceId);

            // RSS
            Console.WriteLine();
            // Blank lines separate each query's output block. The RSS capability query runs before
            // the RSS parameter query.
            mpDriver.GetReceiveScaleCapabilities(NetCfgInstanceId);
            Console.WriteLine();
            mpDriver.GetReceiveScaleParameters(NetCfgInstanceId);
            Console.WriteLine();

            // MCT (Multicast)
            mpDriver.GetMulticastTable(NetCfgInstanceId);
            // Each remaining query is keyed by the same NetCfgInstanceId read from the registry.
            Console.WriteLine();

            // PacketFilter
            mpDriver.GetPacketFilter(NetCfgInstanceId);
            // The packet filter block ends the output for this adapter.
            Console.WriteLine();

            // Every path through the method reaches this point; there is no earlier return.
            return;
        }
    }
}
