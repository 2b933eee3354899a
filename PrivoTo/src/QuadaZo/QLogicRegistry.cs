/*
 * Prints one network adapter instance's registry settings to the console as aligned name/value
 * lines, turning known numeric codes into labelled text, and then prints driver details and live
 * adapter queries for the same instance. Output_QLogic_Registry reads a fixed sequence of values
 * from the instance key and crosses each printed name off a copy of the caller's value-name list,
 * so that only the names it did not handle are handed to ExtraParameters. It shares state with the
 * rest of the partial Program class through paramName, fmtString40, driverVersion, InfPath and
 * NetCfgInstanceId; driverVersion and InfPath are written during the registry pass and read again
 * near the end, so those later reads depend on the earlier assignments. After the registry pass it
 * derives a .sys file name by scanning the INF file named by InfPath, then runs a series of
 * NDIS.MiniportDriver queries keyed by NetCfgInstanceId.
 */
namespace QuadaZo {
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    partial class Program {
        /// <summary>
        /// Expects instanceKey to be an open key for one adapter instance and valueNames to hold
        /// the value names found under it. The output order is fixed by the sequence of blocks
        /// below, not by the order of valueNames, and every block follows the same read, translate,
        /// cross off and print pattern.
        /// </summary>
        private static void Output_QLogic_Registry(RegistryKey instanceKey, string[] valueNames) {
            // A copy is used so the caller's array is left untouched while names are removed.
            // List.Remove drops only the first match and compares case-sensitively, so a duplicate
            // name, or a name whose casing differs from the literal used below, stays in the list
            // and reaches ExtraParameters.
            List<string> regParamList = new List<string>(valueNames);

            // The "-" default is the sentinel for an absent value, so a value that really stores
            // the string "-" is treated as missing. DoNotExpandEnvironmentNames returns expandable
            // strings with their %VAR% text intact, and ToString turns a DWORD into its decimal
            // text, which is what the case labels compare against.
            var flowControl = instanceKey.GetValue("*FlowControl", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Listed codes become "(n) - text"; the "-" case leaves the sentinel so nothing is
            // printed, and any other value is kept but tagged, so a stored 5 prints as "***
            // INVALID VALUE --> 5".
            switch (flowControl) {
                case "0":
                    flowControl = "(0) - Disabled";
                    break;
                case "1":
                    flowControl = "(1) - Tx Enabled";
                    break;
                case "2":
                    flowControl = "(2) - Rx Enabled";
                    break;
                case "3":
                    flowControl = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    flowControl = "*** INVALID VALUE --> " + flowControl;
                    break;
            }
            // The name is crossed off even when its value was tagged invalid, so ExtraParameters
            // does not list it a second time.
            if (flowControl != "-") {
                regParamList.Remove("*FlowControl");
                // paramName is a shared field overwritten by every block; fmtString40 takes the
                // display name as its first argument and the translated value as its second.
                paramName = String.Format(fmtString40, "*FlowControl", flowControl);
                Console.WriteLine(paramName);
            }

            // No translation table exists for this value, so whatever text the registry holds is
            // printed as is.
            var ifType = (instanceKey.GetValue("*IfType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames)).ToString();
            if (ifType != "-") {
                regParamList.Remove("*IfType");
                paramName = String.Format(fmtString40, "*IfType", ifType);
                Console.WriteLine(paramName);
            }

            var intMod = instanceKey.GetValue("*InterruptModeration", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (intMod) {
                case "0":
                    intMod = "(0) - Disabled";
                    break;
                case "1":
                    intMod = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    intMod = "*** INVALID VALUE --> " + intMod;
                    break;
            }
            if (intMod != "-") {
                regParamList.Remove("*InterruptModeration");
                paramName = String.Format(fmtString40, "*InterruptModeration", intMod);
                Console.WriteLine(paramName);
            }

            var ipCheckOffload4 = instanceKey.GetValue("*IPChecksumOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (ipCheckOffload4) {
                case "0":
                    ipCheckOffload4 = "(0) - Disabled";
                    break;
                case "1":
                    ipCheckOffload4 = "(1) - Tx Enabled";
                    break;
                case "2":
                    ipCheckOffload4 = "(2) - Rx Enabled";
                    break;
                case "3":
                    ipCheckOffload4 = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    ipCheckOffload4 = "*** INVALID VALUE --> " + ipCheckOffload4;
                    break;
            }
            if (ipCheckOffload4 != "-") {
                regParamList.Remove("*IPChecksumOffloadIPv4");
                paramName = String.Format(fmtString40, "*IPChecksumOffloadIPv4", ipCheckOffload4);
                Console.WriteLine(paramName);
            }

            var jumboPkt = instanceKey.GetValue("*JumboPacket", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (jumboPkt != "-") {
                regParamList.Remove("*JumboPacket");
                // The printed label "*Jumbo Packet" differs from the registry name used by
                // GetValue and Remove; renaming the label has no effect on which value is read or
                // crossed off.
                paramName = String.Format(fmtString40, "*Jumbo Packet", jumboPkt);
                Console.WriteLine(paramName);
            }

            var LSOv1 = instanceKey.GetValue("*LsoV1IPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (LSOv1) {
                case "0":
                    LSOv1 = "(0) - Disabled";
                    break;
                case "1":
                    LSOv1 = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    LSOv1 = "*** INVALID VALUE --> " + LSOv1;
                    break;
            }
            if (LSOv1 != "-") {
                regParamList.Remove("*LsoV1IPv4");
                paramName = String.Format(fmtString40, "*LsoV1IPv4", LSOv1);
                Console.WriteLine(paramName);
            }

            var LSOv2ipv4 = instanceKey.GetValue("*LsoV2IPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (LSOv2ipv4) {
                case "0":
                    LSOv2ipv4 = "(0) - Disabled";
                    break;
                case "1":
                    LSOv2ipv4 = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    LSOv2ipv4 = "*** INVALID VALUE --> " + LSOv2ipv4;
                    break;
            }
            if (LSOv2ipv4 != "-") {
                regParamList.Remove("*LsoV2IPv4");
                paramName = String.Format(fmtString40, "*LsoV2IPv4", LSOv2ipv4);
                Console.WriteLine(paramName);
            }

            var LSOv2ipv6 = instanceKey.GetValue("*LsoV2IPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (LSOv2ipv6) {
                case "0":
                    LSOv2ipv6 = "(0) - Disabled";
                    break;
                case "1":
                    LSOv2ipv6 = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    LSOv2ipv6 = "*** INVALID VALUE --> " + LSOv2ipv6;
                    break;
            }
            if (LSOv2ipv6 != "-") {
                regParamList.Remove("*LsoV2IPv6");
                paramName = String.Format(fmtString40, "*LsoV2IPv6", LSOv2ipv6);
                Console.WriteLine(paramName);
            }

            var maxRSSprocessor = instanceKey.GetValue("*MaxRssProcessors", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (maxRSSprocessor != "-") {
                regParamList.Remove("*MaxRssProcessors");
                // Only the label's casing differs from the registry name; the read and the removal
                // still use "*MaxRssProcessors".
                paramName = String.Format(fmtString40, "*MaxRSSProcessors", maxRSSprocessor);
                Console.WriteLine(paramName);
            }

            var mediaType = instanceKey.GetValue("*MediaType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (mediaType != "-") {
                regParamList.Remove("*MediaType");
                paramName = String.Format(fmtString40, "*MediaType", mediaType);
                Console.WriteLine(paramName);
            }

            var NUMAnodeID = instanceKey.GetValue("*NumaNodeId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Only nodes 0 to 7 get a label. 65535 is accepted and printed unchanged, and every
            // other number, such as 8, is tagged invalid.
            switch (NUMAnodeID) {
                case "0":
                    NUMAnodeID = "(0) - Node 0";
                    break;
                case "1":
                    NUMAnodeID = "(1) - Node 1";
                    break;
                case "2":
                    NUMAnodeID = "(2) - Node 2";
                    break;
                case "3":
                    NUMAnodeID = "(3) - Node 3";
                    break;
                case "4":
                    NUMAnodeID = "(4) - Node 4";
                    break;
                case "5":
                    NUMAnodeID = "(5) - Node 5";
                    break;
                case "6":
                    NUMAnodeID = "(6) - Node 6";
                    break;
                case "7":
                    NUMAnodeID = "(7) - Node 7";
                    break;
                // Mapping 65535 to itself keeps it out of the default branch, so it prints as a
                // bare "65535" with no "(n) -" prefix and no invalid tag.
                case "65535":
                    NUMAnodeID = "65535";
                    break;
                case "-":
                    break;
                default:
                    NUMAnodeID = "*** INVALID VALUE --> " + NUMAnodeID;
                    break;
            }
            if (NUMAnodeID != "-") {
                regParamList.Remove("*NumaNodeId");
                paramName = String.Format(fmtString40, "*NumaNodeId", NUMAnodeID);
                Console.WriteLine(paramName);
            }

            var numRSSqueues = instanceKey.GetValue("*NumRSSQueues", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (numRSSqueues != "-") {
                regParamList.Remove("*NumRSSQueues");
                paramName = String.Format(fmtString40, "*NumRSSQueues", numRSSqueues);
                Console.WriteLine(paramName);
            }

            var physicalMediaType = instanceKey.GetValue("*PhysicalMediaType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (physicalMediaType != "-") {
                regParamList.Remove("*PhysicalMediaType");
                paramName = String.Format(fmtString40, "*PhysicalMediaType", physicalMediaType);
                Console.WriteLine(paramName);
            }

            var vlanTagPriority = instanceKey.GetValue("*PriorityVLANTag", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // The four codes cover the combinations of two flags: priority alone is 1, VLAN alone
            // is 2, and 3 enables both.
            switch (vlanTagPriority) {
                case "0":
                    vlanTagPriority = "(0) - Packet Priority & VLAN Disabled";
                    break;
                case "1":
                    vlanTagPriority = "(1) - Packet Priority Enabled";
                    break;
                case "2":
                    vlanTagPriority = "(2) - VLAN Enabled";
                    break;
                case "3":
                    vlanTagPriority = "(3) - Packet Priority & VLAN Enabled";
                    break;
                case "-":
                    break;
                default:
                    vlanTagPriority = "*** INVALID VALUE --> " + vlanTagPriority;
                    break;
            }
            if (vlanTagPriority != "-") {
                regParamList.Remove("*PriorityVLANTag");
                paramName = String.Format(fmtString40, "*PriorityVLANTag", vlanTagPriority);
                Console.WriteLine(paramName);
            }

            var receiveBuffers = instanceKey.GetValue("*ReceiveBuffers", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (receiveBuffers != "-") {
                regParamList.Remove("*ReceiveBuffers");
                paramName = String.Format(fmtString40, "*ReceiveBuffers", receiveBuffers);
                Console.WriteLine(paramName);
            }

            // The *RSS switch decides only how the value is labelled; the *MaxRssProcessors,
            // *NumRSSQueues and base processor values are printed raw whatever it holds.
            var rss = instanceKey.GetValue("*RSS", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (rss) {
                case "0":
                    rss = "(0) - Disabled";
                    break;
                case "1":
                    rss = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    rss = "*** INVALID VALUE --> " + rss;
                    break;
            }
            if (rss != "-") {
                regParamList.Remove("*RSS");
                paramName = String.Format(fmtString40, "*RSS", rss);
                Console.WriteLine(paramName);
            }

            var RSSbaseProcGroup = instanceKey.GetValue("*RssBaseProcGroup", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (RSSbaseProcGroup != "-") {
                regParamList.Remove("*RssBaseProcGroup");
                paramName = String.Format(fmtString40, "*RssBaseProcGroup", RSSbaseProcGroup);
                Console.WriteLine(paramName);
            }

            var RSSbaseProcNumber = instanceKey.GetValue("*RssBaseProcNumber", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (RSSbaseProcNumber != "-") {
                regParamList.Remove("*RssBaseProcNumber");
                paramName = String.Format(fmtString40, "*RssBaseProcNumber", RSSbaseProcNumber);
                Console.WriteLine(paramName);
            }

            // The TCP and UDP checksum blocks use the same 0 to 3 Tx/Rx scheme as the IPv4
            // checksum block above; a new code has to be added to each switch separately.
            var TCPCheckOffload4 = instanceKey.GetValue("*TCPChecksumOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (TCPCheckOffload4) {
                case "0":
                    TCPCheckOffload4 = "(0) - Disabled";
                    break;
                case "1":
                    TCPCheckOffload4 = "(1) - Tx Enabled";
                    break;
                case "2":
                    TCPCheckOffload4 = "(2) - Rx Enabled";
                    break;
                case "3":
                    TCPCheckOffload4 = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    TCPCheckOffload4 = "*** INVALID VALUE --> " + TCPCheckOffload4;
                    break;
            }
            if (TCPCheckOffload4 != "-") {
                regParamList.Remove("*TCPChecksumOffloadIPv4");
                paramName = String.Format(fmtString40, "*TCPChecksumOffloadIPv4", TCPCheckOffload4);
                Console.WriteLine(paramName);
            }

            var TCPCheckOffload6 = instanceKey.GetValue("*TCPChecksumOffloadIPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (TCPCheckOffload6) {
                case "0":
                    TCPCheckOffload6 = "(0) - Disabled";
                    break;
                case "1":
                    TCPCheckOffload6 = "(1) - Tx Enabled";
                    break;
                case "2":
                    TCPCheckOffload6 = "(2) - Rx Enabled";
                    break;
                case "3":
                    TCPCheckOffload6 = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    TCPCheckOffload6 = "*** INVALID VALUE --> " + TCPCheckOffload6;
                    break;
            }
            if (TCPCheckOffload6 != "-") {
                regParamList.Remove("*TCPChecksumOffloadIPv6");
                paramName = String.Format(fmtString40, "*TCPChecksumOffloadIPv6", TCPCheckOffload6);
                Console.WriteLine(paramName);
            }

            var TCPConnOffload4 = instanceKey.GetValue("*TCPConnectionOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (TCPConnOffload4) {
                case "0":
                    TCPConnOffload4 = "(0) - Disabled";
                    break;
                case "1":
                    TCPConnOffload4 = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    TCPConnOffload4 = "*** INVALID VALUE --> " + TCPConnOffload4;
                    break;
            }
            if (TCPConnOffload4 != "-") {
                regParamList.Remove("*TCPConnectionOffloadIPv4");
                paramName = String.Format(fmtString40, "*TCPConnectionOffloadIPv4", TCPConnOffload4);
                Console.WriteLine(paramName);
            }

            var txBuffers = instanceKey.GetValue("*TransmitBuffers", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (txBuffers != "-") {
                regParamList.Remove("*TransmitBuffers");
                paramName = String.Format(fmtString40, "*TransmitBuffers", txBuffers);
                Console.WriteLine(paramName);
            }

            var UDPCheckOffload4 = instanceKey.GetValue("*UDPChecksumOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (UDPCheckOffload4) {
                case "0":
                    UDPCheckOffload4 = "(0) - Disabled";
                    break;
                case "1":
                    UDPCheckOffload4 = "(1) - Tx Enabled";
                    break;
                case "2":
                    UDPCheckOffload4 = "(2) - Rx Enabled";
                    break;
                case "3":
                    UDPCheckOffload4 = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    UDPCheckOffload4 = "*** INVALID VALUE --> " + UDPCheckOffload4;
                    break;
            }
            if (UDPCheckOffload4 != "-") {
                regParamList.Remove("*UDPChecksumOffloadIPv4");
                paramName = String.Format(fmtString40, "*UDPChecksumOffloadIPv4", UDPCheckOffload4);
                Console.WriteLine(paramName);
            }

            var UDPCheckOffload6 = instanceKey.GetValue("*UDPChecksumOffloadIPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (UDPCheckOffload6) {
                case "0":
                    UDPCheckOffload6 = "(0) - Disabled";
                    break;
                case "1":
                    UDPCheckOffload6 = "(1) - Tx Enabled";
                    break;
                case "2":
                    UDPCheckOffload6 = "(2) - Rx Enabled";
                    break;
                case "3":
                    UDPCheckOffload6 = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    UDPCheckOffload6 = "*** INVALID VALUE --> " + UDPCheckOffload6;
                    break;
            }
            if (UDPCheckOffload6 != "-") {
                regParamList.Remove("*UDPChecksumOffloadIPv6");
                paramName = String.Format(fmtString40, "*UDPChecksumOffloadIPv6", UDPCheckOffload6);
                Console.WriteLine(paramName);
            }

            // From here the value names have no leading asterisk, but reading, crossing off and
            // printing work exactly as in the blocks above.
            var busType = instanceKey.GetValue("BusType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (busType != "-") {
                regParamList.Remove("BusType");
                paramName = String.Format(fmtString40, "BusType", busType);
                Console.WriteLine(paramName);
            }

            var characteristics = instanceKey.GetValue("Characteristics", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (characteristics != "-") {
                regParamList.Remove("Characteristics");
                paramName = String.Format(fmtString40, "Characteristics", characteristics);
                Console.WriteLine(paramName);
            }

            var chimneyMode = instanceKey.GetValue("ChimneyMode", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // ChimneyMode has only two valid codes; anything else, including 2, falls into the
            // invalid tag.
            switch (chimneyMode) {
                case "0":
                    chimneyMode = "(0) - Optimize for CPU";
                    break;
                case "1":
                    chimneyMode = "(1) - Optimize for Throughput";
                    break;
                case "-":
                    break;
                default:
                    chimneyMode = "*** INVALID VALUE --> " + chimneyMode;
                    break;
            }
            if (chimneyMode != "-") {
                regParamList.Remove("ChimneyMode");
                paramName = String.Format(fmtString40, "ChimneyMode", chimneyMode);
                Console.WriteLine(paramName);
            }

            var completionQueueSize = instanceKey.GetValue("CompletionQueueSize", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (completionQueueSize != "-") {
                regParamList.Remove("CompletionQueueSize");
                paramName = String.Format(fmtString40, "CompletionQueueSize", completionQueueSize);
                Console.WriteLine(paramName);
            }

            var componentId = instanceKey.GetValue("ComponentId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (componentId != "-") {
                regParamList.Remove("ComponentId");
                paramName = String.Format(fmtString40, "ComponentId", componentId);
                Console.WriteLine(paramName);
            }

            var deviceInstanceID = instanceKey.GetValue("DeviceInstanceID", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (deviceInstanceID != "-") {
                regParamList.Remove("DeviceInstanceID");
                paramName = String.Format(fmtString40, "DeviceInstanceID", deviceInstanceID);
                Console.WriteLine(paramName);
            }

            var driverDate = instanceKey.GetValue("DriverDate", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (driverDate != "-") {
                regParamList.Remove("DriverDate");
                paramName = String.Format(fmtString40, "DriverDate", driverDate);
                Console.WriteLine(paramName);
            }

            var driverDesc = instanceKey.GetValue("DriverDesc", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (driverDesc != "-") {
                regParamList.Remove("DriverDesc");
                paramName = String.Format(fmtString40, "DriverDesc", driverDesc);
                Console.WriteLine(paramName);
            }

            // This assigns the shared driverVersion field rather than a local, because the value
            // is printed again after DriverName near the end of the method.
            driverVersion = instanceKey.GetValue("DriverVersion", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (driverVersion != "-") {
                regParamList.Remove("DriverVersion");
                paramName = String.Format(fmtString40, "DriverVersion", driverVersion);
                Console.WriteLine(paramName);
            }

            var firmwareDump = instanceKey.GetValue("FirmwareDumpState", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (firmwareDump) {
                case "0":
                    firmwareDump = "(0) - Disabled";
                    break;
                case "1":
                    firmwareDump = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    firmwareDump = "*** INVALID VALUE --> " + firmwareDump;
                    break;
            }
            if (firmwareDump != "-") {
                regParamList.Remove("FirmwareDumpState");
                paramName = String.Format(fmtString40, "FirmwareDumpState", firmwareDump);
                Console.WriteLine(paramName);
            }

            var ifTypePreStart = instanceKey.GetValue("IfTypePreStart", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (ifTypePreStart != "-") {
                regParamList.Remove("IfTypePreStart");
                paramName = String.Format(fmtString40, "IfTypePreStart", ifTypePreStart);
                Console.WriteLine(paramName);
            }

            // InfPath is a shared field used below to build the INF file path; when the value is
            // absent it keeps the "-" sentinel, and the file read then fails.
            InfPath = instanceKey.GetValue("InfPath", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (InfPath != "-") {
                regParamList.Remove("InfPath");
                paramName = String.Format(fmtString40, "InfPath", InfPath);
                Console.WriteLine(paramName);
            }

            var infSection = instanceKey.GetValue("InfSection", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (infSection != "-") {
                regParamList.Remove("InfSection");
                paramName = String.Format(fmtString40, "InfSection", infSection);
                Console.WriteLine(paramName);
            }

            var interruptModLevel = instanceKey.GetValue("InterruptModerationLevel", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (interruptModLevel != "-") {
                regParamList.Remove("InterruptModerationLevel");
                paramName = String.Format(fmtString40, "InterruptModerationLevel", interruptModLevel);
                Console.WriteLine(paramName);
            }

            var matchingDeviceId = instanceKey.GetValue("MatchingDeviceId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (matchingDeviceId != "-") {
                regParamList.Remove("MatchingDeviceId");
                paramName = String.Format(fmtString40, "MatchingDeviceId", matchingDeviceId);
                Console.WriteLine(paramName);
            }

            var maxOffloadConn = instanceKey.GetValue("MaxOffloadConnections", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (maxOffloadConn != "-") {
                regParamList.Remove("MaxOffloadConnections");
                paramName = String.Format(fmtString40, "MaxOffloadConnections", maxOffloadConn);
                Console.WriteLine(paramName);
            }

            // This local is only printed. The MiniportDriver calls below take the class-level
            // NetCfgInstanceId field, which this method never assigns.
            var netCfgInstanceId = instanceKey.GetValue("NetCfgInstanceId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (netCfgInstanceId != "-") {
                regParamList.Remove("NetCfgInstanceId");
                paramName = String.Format(fmtString40, "NetCfgInstanceId", netCfgInstanceId);
                Console.WriteLine(paramName);
            }

            var NetLuidIndex = instanceKey.GetValue("NetLuidIndex", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (NetLuidIndex != "-") {
                regParamList.Remove("NetLuidIndex");
                paramName = String.Format(fmtString40, "NetLuidIndex", NetLuidIndex);
                Console.WriteLine(paramName);
            }

            // Optimization labels 0 as the default and 1 as IP forwarding; other codes are tagged
            // invalid.
            var optimization = instanceKey.GetValue("Optimization", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (optimization) {
                case "0":
                    optimization = "(0) - Default";
                    break;
                case "1":
                    optimization = "(1) - IP Forwarding";
                    break;
                case "-":
                    break;
                default:
                    optimization = "*** INVALID VALUE --> " + optimization;
                    break;
            }
            if (optimization != "-") {
                regParamList.Remove("Optimization");
                paramName = String.Format(fmtString40, "Optimization", optimization);
                Console.WriteLine(paramName);
            }

            var providerName = instanceKey.GetValue("ProviderName", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (providerName != "-") {
                regParamList.Remove("ProviderName");
                paramName = String.Format(fmtString40, "ProviderName", providerName);
                Console.WriteLine(paramName);
            }

            var rssCpuRebal = instanceKey.GetValue("RssCpuRebalance", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (rssCpuRebal != "-") {
                regParamList.Remove("RssCpuRebalance");
                paramName = String.Format(fmtString40, "RssCpuRebalance", rssCpuRebal);
                Console.WriteLine(paramName);
            }

            var RxJumboRingSize = instanceKey.GetValue("RxJumboRingSize", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (RxJumboRingSize != "-") {
                regParamList.Remove("RxJumboRingSize");
                paramName = String.Format(fmtString40, "RxJumboRingSize", RxJumboRingSize);
                Console.WriteLine(paramName);
            }

            // This block alone uses string.Empty as its absent marker instead of "-", so the
            // formatting below runs only for a non-empty string.
            var networkAddress = instanceKey.GetValue("NetworkAddress", string.Empty, RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (networkAddress != string.Empty) {
                // Each index allows for the dashes already added: 2, then 2+3=5, 8, 11 and 14, so
                // a twelve-character string becomes six two-character groups joined by dashes.
                // Insert throws when its index exceeds the current length, so a string shorter
                // than ten characters throws ArgumentOutOfRangeException, which is not caught
                // here.
                var formattedAddress = networkAddress.Insert(2, "-").Insert(5, "-").Insert(8, "-").Insert(11, "-").Insert(14, "-");
                paramName = String.Format(fmtString40, "Locally Administered Address", formattedAddress);
                // The removal comes after the formatting, so when Insert throws the name is
                // neither printed nor crossed off and the method ends at that point.
                regParamList.Remove("NetworkAddress");
                Console.WriteLine(paramName);
            }

            // Every name still in regParamList was not handled by a block above and is passed to
            // ExtraParameters; the blank line then ends the registry section.
            ExtraParameters(instanceKey, regParamList);
            Console.WriteLine("");

            //Instantiate a support class
            NDIS.MiniportDriver myDriver = new NDIS.MiniportDriver();
            // The live adapter queries start here, so link state and both MAC addresses are
            // printed before the INF-derived driver name.
            myDriver.GetLinkState(NetCfgInstanceId);
            myDriver.GetCurrentMAC(NetCfgInstanceId);
            myDriver.GetPermanentMAC(NetCfgInstanceId);

            // Splitting on '=' as well as whitespace separates an INF line such as
            // "CatalogFile=foo.cat" into the tokens "CatalogFile" and "foo.cat". Tabs are not
            // delimiters, so a token can still carry tab characters.
            char[] delim = { ' ', '\n', '\r', '=' };
            string infText = string.Empty;
            try {
                string windir = System.Environment.GetEnvironmentVariable("windir");
                // The path is the windir environment variable plus \Inf\ plus the InfPath value,
                // so InfPath must be a bare file name relative to that folder.
                infText = System.IO.File.ReadAllText(windir + @"\Inf\" + InfPath);
            }
            catch (Exception e) {
                // Any failure, including a missing file or an InfPath still set to "-", is
                // reported and skipped; infText stays empty and the method carries on.
                Console.WriteLine("ERROR: " + e.Message);
                Console.WriteLine(" ");
            }

            // An empty infText gives an empty array, so the loop finds nothing and driverName is
            // printed as an empty value.
            string[] splitString = infText.Split(delim, StringSplitOptions.RemoveEmptyEntries);

            int indexer = 0;
            string driverName = string.Empty;
            // indexer walks in step with the foreach, so splitString[indexer++] is always the
            // current element. No break is taken, so the last matching token wins.
            foreach (string element in splitString) {
                // The ToLower check matches ".cat" anywhere in a token, not only at its end, so a
                // token like "x.catalog" also matches.
                if (splitString[indexer++].ToLower().Contains(".cat")) {
                    // indexer has already moved past the match, so indexer - 1 points back at it.
                    // The case-insensitive replace turns "foo.cat" into "foo.sys" and would turn
                    // "x.catalog" into "x.sysalog".
                    driverName = Regex.Replace(splitString[indexer - 1], @"\.cat", ".sys", RegexOptions.IgnoreCase);
                }
            }

            // Printed even when no catalog token was found, in which case the value column is
            // empty.
            paramName = String.Format(fmtString40, "DriverName", driverName);
            Console.WriteLine(paramName);

            // This prints the driverVersion read in the registry pass a second time, next to
            // DriverName; it is skipped when that value was absent.
            if (driverVersion != "-") {
                paramName = String.Format(fmtString40, "DriverVersion", driverVersion);
                Console.WriteLine(paramName);
            }
            // Firmware version and statistics are queried with the same NetCfgInstanceId and share
            // one blank line after them.
            myDriver.GetQLogicFirmwareVersion(NetCfgInstanceId);
            myDriver.GetStatistics(NetCfgInstanceId);
            Console.WriteLine("");

            // Each query is followed by a blank line except the multicast table, whose output runs
            // straight into the packet filter section.
            myDriver.GetReceiveScaleCapabilities(NetCfgInstanceId); Console.WriteLine("");
            myDriver.GetReceiveScaleParameters(NetCfgInstanceId); Console.WriteLine("");
            myDriver.GetMulticastTable(NetCfgInstanceId);

            myDriver.GetPacketFilter(NetCfgInstanceId); Console.WriteLine("");
        }
    }
}
