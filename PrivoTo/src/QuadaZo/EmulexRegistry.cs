/*
 * Writes an Emulex network adapter's driver settings from its registry instance key to the
 * console, then adds live details about the adapter. Output_Emulex_Registry reads a fixed series
 * of named values and turns some numeric codes into labelled text. It prints each value that
 * exists as a padded name/value row and strikes that name from a copy of the caller's name list,
 * so ExtraParameters receives only the names not handled here. DriverVersion and InfPath go into
 * shared members, which are reused later in the same call. NetCfgInstanceId is read but never
 * assigned here, so it must already identify the adapter before the call, because every
 * MiniportDriver query is keyed by it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Win32;

using NDIS;

namespace QuadaZo
{
    partial class Program
    {
        /// <summary>
        /// Win32 GetTickCount64 returns the milliseconds elapsed since the system started, as a
        /// 64-bit count that does not wrap the way the 32-bit GetTickCount does after about 49.7
        /// days.
        /// </summary>
        [DllImport("kernel32")]
        public static extern ulong GetTickCount64();
        /// <summary>
        /// Layout for every row: {0,-40} left-aligns the name and pads it with spaces to 40
        /// characters, then comes one space, then the value padded to 15. Text longer than its
        /// width is printed whole, not cut, so a long name pushes its value to the right.
        /// </summary>
        public const string fmtString40 = "{0,-40} {1,-15}";

        /// <summary>
        /// Prints one adapter's settings from instanceKey, where valueNames should list the value
        /// names under that key so leftovers can be found. A null valueNames throws from the List
        /// constructor, and a null instanceKey throws at the first GetValue. Each value is read
        /// with "-" as the default for a missing name, so a row appears only for values that exist.
        /// A value whose stored text is literally "-" is handled the same as a missing one.
        /// </summary>
        private static void Output_Emulex_Registry(RegistryKey instanceKey, String[] valueNames)
        {
            // This is a copy, so removals below never touch the caller's array. Remove uses
            // ordinary case-sensitive string equality. A name listed with different letter case
            // than the literals below therefore stays in the list, even though the registry lookup
            // itself ignores case.
            List<string> checkList = new List<string>(valueNames);
            String stringToWrite = String.Empty;
            // Used only for NetworkAddress, whose missing marker is an empty string rather than
            // "-".
            string valueCompare = String.Empty;
            string valueStr = String.Empty;

            // DoNotExpandEnvironmentNames returns REG_EXPAND_SZ text with its %VAR% references
            // left as written. ToString turns a REG_DWORD into its decimal text, which is what the
            // case labels compare against; for example, a stored 3 becomes "3".
            valueStr = instanceKey.GetValue("*FlowControl", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            // Maps codes "0" to "3" to labels. Trace: "2" becomes "(2) - Rx Enabled", while "7"
            // falls to default and becomes "*** INVALID VALUE --> 7". The "-" default is left
            // unchanged so the check below skips the row.
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Tx Enabled";
                    break;
                case "2":
                    valueStr = "(2) - Rx Enabled";
                    break;
                case "3":
                    valueStr = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    // An unrecognised code is still printed and still struck from checkList, so it
                    // is reported here as invalid rather than again by ExtraParameters.
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            // Only the "-" default suppresses the row. After any mapping, valueStr can no longer
            // equal "-", so every value that exists, valid or not, is printed.
            if (valueStr != "-")
            {
                checkList.Remove("*FlowControl");                       // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*FlowControl", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // Values without a switch, like this one, are printed as their raw text with no range
            // or format check.
            valueStr = instanceKey.GetValue("*IfType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("*IfType");                            // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*IfType", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // Uses the same four-code table as *FlowControl. The TCP and UDP checksum offload
            // entries further down reuse that table for their IPv4 and IPv6 values.
            valueStr = instanceKey.GetValue("*IPChecksumOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Tx Enabled";
                    break;
                case "2":
                    valueStr = "(2) - Rx Enabled";
                    break;
                case "3":
                    valueStr = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*IPChecksumOffloadIPv4");             // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*IPChecksumOffloadIPv4", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*JumboPacket", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("*JumboPacket");                           // remove to find any unknown keys
                // The printed label reads "*Jumbo Packet" with a space, while the name read from
                // the key and removed from checkList has none. Anything that matches output text
                // against registry names must allow for this.
                stringToWrite = string.Format(fmtString40, "*Jumbo Packet", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // Two-state settings such as this one accept only "0" and "1". For example, "2" or an
            // empty string is shown as an invalid value.
            valueStr = instanceKey.GetValue("*LsoV1IPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*LsoV1IPv4");                         // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*LsoV1IPv4", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // The IPv4 and IPv6 LSOv2 entries are separate values, each looked up and removed from
            // checkList on its own. One can appear in the output while the other is absent.
            valueStr = instanceKey.GetValue("*LsoV2IPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*LsoV2IPv4");                         // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*LsoV2IPv4", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*LsoV2IPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*LsoV2IPv6");                         // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*LsoV2IPv6", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // The media type code is printed as stored, not translated into a name.
            valueStr = instanceKey.GetValue("*MediaType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("*MediaType");                         // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*MediaType", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // The queue count is shown as stored, with no check against any limit; the on/off *RSS
            // switch is read separately further down.
            valueStr = instanceKey.GetValue("*NumRssQueues", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("*NumRssQueues");                      // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*NumRssQueues", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*PhysicalMediaType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("*PhysicalMediaType");                 // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*PhysicalMediaType", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // Buffer counts here and in *TransmitBuffers below are printed raw, with no range
            // check.
            valueStr = instanceKey.GetValue("*ReceiveBuffers", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("*ReceiveBuffers");                 // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*ReceiveBuffers", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*RSCIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*RSCIPv4");                         // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*RSCIPv4", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*RSCIPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*RSCIPv6");                         // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*RSCIPv6", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*RSS", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*RSS");                             // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*RSS", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // Follows the same 0/1 rule; any other text, including an empty string, is flagged as
            // invalid.
            valueStr = instanceKey.GetValue("*Sriov", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*Sriov");                           // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*Sriov", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // IPv4 and IPv6 TCP checksum offload are separate values, each mapped with the 0 to 3
            // table and printed on its own row.
            valueStr = instanceKey.GetValue("*TCPChecksumOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Tx Enabled";
                    break;
                case "2":
                    valueStr = "(2) - Rx Enabled";
                    break;
                case "3":
                    valueStr = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*TCPChecksumOffloadIPv4");                    // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*TCPChecksumOffloadIPv4", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*TCPChecksumOffloadIPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Tx Enabled";
                    break;
                case "2":
                    valueStr = "(2) - Rx Enabled";
                    break;
                case "3":
                    valueStr = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*TCPChecksumOffloadIPv6");                    // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*TCPChecksumOffloadIPv6", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*TCPConnectionOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*TCPConnectionOffloadIPv4");              // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*TCPConnectionOffloadIPv4", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // Printed raw like *ReceiveBuffers above.
            valueStr = instanceKey.GetValue("*TransmitBuffers", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("*TransmitBuffers");                 // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*TransmitBuffers", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*UDPChecksumOffloadIPv4", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Tx Enabled";
                    break;
                case "2":
                    valueStr = "(2) - Rx Enabled";
                    break;
                case "3":
                    valueStr = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*UDPChecksumOffloadIPv4");                    // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*UDPChecksumOffloadIPv4", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*UDPChecksumOffloadIPv6", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Tx Enabled";
                    break;
                case "2":
                    valueStr = "(2) - Rx Enabled";
                    break;
                case "3":
                    valueStr = "(3) - Rx & Tx Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*UDPChecksumOffloadIPv6");                    // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*UDPChecksumOffloadIPv6", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // *VMQ, *VMQVlanFiltering and *VMQLookaheadSplit are three separate 0/1 values.
            // VMQTransmit further down is printed raw with no mapping.
            valueStr = instanceKey.GetValue("*VMQ", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*VMQ");                                     // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*VMQ", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*VMQVlanFiltering", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*VMQVlanFiltering");                        // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*VMQVlanFiltering", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*VMQLookaheadSplit", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*VMQLookaheadSplit");                       // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*VMQLookaheadSplit", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // *WakeOnMagicPacket and *WakeOnPattern are mapped to 0/1 labels, while WakeOnLan
            // further down is printed raw.
            valueStr = instanceKey.GetValue("*WakeOnMagicPacket", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*WakeOnMagicPacket");                // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*WakeOnMagicPacket", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("*WakeOnPattern", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("*WakeOnPattern");                   // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*WakeOnPattern", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // From here the names lack the leading asterisk and most are printed raw. The order of
            // the blocks sets the order of the rows, because each row is written as soon as its
            // value is read.
            valueStr = instanceKey.GetValue("BusType", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("BusType");                          // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "BusType", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("Characteristics", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("Characteristics");                         // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "Characteristics", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("ClassOfServiceMode", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("ClassOfServiceMode");                         // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "ClassOfServiceMode", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("ComponentId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("ComponentId");                              // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "ComponentId", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("DeviceInstanceID", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("DeviceInstanceID");                         // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "DeviceInstanceID", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // DriverDate is printed as stored text and no date parsing is done, so malformed text
            // cannot throw here.
            valueStr = instanceKey.GetValue("DriverDate", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("DriverDate");                               // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "DriverDate", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("DriverDesc", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("DriverDesc");                              // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "DriverDesc", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // Stored in the shared driverVersion member rather than in valueStr, because the same
            // text is printed again under the live details below. When the value is missing, the
            // member holds "-", which later suppresses that second row.
            driverVersion = instanceKey.GetValue("DriverVersion", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (driverVersion != "-")
            {
                checkList.Remove("DriverVersion");                      // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "DriverVersion", driverVersion);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("EnumPropPages32", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("EnumPropPages32");                           // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "EnumPropPages32", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // The registry name is "ETS", but the printed label is "*ETS"; it is the only row
            // whose label adds an asterisk the name does not have.
            valueStr = instanceKey.GetValue("ETS", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Disabled";
                    break;
                case "1":
                    valueStr = "(1) - Enabled";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("ETS");                                  // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "*ETS", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // FairnessMode has its own three labels: "0" is maximum performance, "1" dynamically
            // balanced and "2" statically balanced. "3" or any other text is flagged as invalid.
            valueStr = instanceKey.GetValue("FairnessMode", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            switch (valueStr)
            {
                case "0":
                    valueStr = "(0) - Maximum Performance";
                    break;
                case "1":
                    valueStr = "(1) - Dynamically Balanced";
                    break;
                case "2":
                    valueStr = "(2) - Statically Balanced";
                    break;
                case "-":
                    break;
                default:
                    valueStr = $"*** INVALID VALUE --> {valueStr}";
                    break;
            }
            if (valueStr != "-")
            {
                checkList.Remove("FairnessMode");                      // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "FairnessMode", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // IfTypePreStart is a different value from *IfType above and is likewise printed raw.
            valueStr = instanceKey.GetValue("IfTypePreStart", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("IfTypePreStart");                    // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "IfTypePreStart", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // InfPath goes into the shared member because the INF file is opened from it after the
            // registry rows. If the value is missing, the member holds "-", so the later read
            // looks for a file named "-" under the Inf folder, fails and prints an error.
            InfPath = instanceKey.GetValue("InfPath", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (InfPath != "-")
            {
                checkList.Remove("InfPath");                           // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "InfPath", InfPath);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("InfSection", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("InfSection");                        // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "InfSection", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("InterruptModerationLevel", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("InterruptModerationLevel");          // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "InterruptModerationLevel", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("MatchingDeviceId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("MatchingDeviceId");             // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "MatchingDeviceId", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // Printed only. The NetCfgInstanceId member used by the driver queries below is not
            // updated from this value.
            valueStr = instanceKey.GetValue("NetCfgInstanceId", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("NetCfgInstanceId");                  // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "NetCfgInstanceId", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("NetLuidIndex", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("NetLuidIndex");                       // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "NetLuidIndex", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // ProviderName is shown as stored, with no comparison against any expected text.
            valueStr = instanceKey.GetValue("ProviderName", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("ProviderName");                      // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "ProviderName", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("ToeOptLevel", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("ToeOptLevel");                        // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "ToeOptLevel", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("VMQTransmit", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("VMQTransmit");                        // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "VMQTransmit", valueStr);
                Console.WriteLine(stringToWrite);
            }

            valueStr = instanceKey.GetValue("WakeOnLan", "-", RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueStr != "-")
            {
                checkList.Remove("WakeOnLan");                          // remove to find any unknown keys
                stringToWrite = string.Format(fmtString40, "WakeOnLan", valueStr);
                Console.WriteLine(stringToWrite);
            }

            // An existing but empty NetworkAddress equals the empty default. It therefore prints
            // nothing and stays in checkList for ExtraParameters.
            valueCompare = instanceKey.GetValue("NetworkAddress", string.Empty, RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
            if (valueCompare != string.Empty)
            {
                // Inserts a dash after every two characters, and each index already counts the
                // dashes added before it: "001122334455" becomes "00-11-22-33-44-55". Every Insert
                // needs its index within the current length, so text shorter than 10 characters
                // throws ArgumentOutOfRangeException. Exactly 10 characters end with a trailing
                // dash, and characters beyond 12 stay joined to the last group.
                string formattedMacAddress = valueCompare.Insert(2, "-").Insert(5, "-").Insert(8, "-").Insert(11, "-").Insert(14, "-");
                stringToWrite = string.Format(fmtString40, "Locally Administered Address", formattedMacAddress);
                checkList.Remove("NetworkAddress");                        // remove to find any unknown keys
                Console.WriteLine(stringToWrite);
            }

            // Receives only the names not handled above, so anything it reports is a value this
            // method does not recognise.
            ExtraParameters(instanceKey, checkList);

            // *** Extra Info ***
            Console.WriteLine("");

            // A fresh MiniportDriver is created on every call. Every query below passes
            // NetCfgInstanceId, so that member must name the same adapter as instanceKey for both
            // halves of the report to describe one device.
            MiniportDriver driver = new MiniportDriver();

            // Nothing from the link state and MAC queries is stored by this method; only the
            // firmware query below has its result used.
            driver.GetLinkState(NetCfgInstanceId);

            driver.GetCurrentMAC(NetCfgInstanceId);
            driver.GetPermanentMAC(NetCfgInstanceId);

            // '=' is a separator, so an INF line such as CatalogFile=name.cat yields the file name
            // as a word of its own. Tabs are not separators, so tab-joined text stays inside one
            // larger word.
            char[] delimiterChars = { ' ', '\n', '\r', '=' };
            string inputLine = string.Empty;
            try
            {
                // If windir is unset, the variable is null and string concatenation treats it as
                // empty. The path then starts at "\Inf\" on the current drive.
                string windirVar = System.Environment.GetEnvironmentVariable("windir");
                // Any read failure, such as a missing file, a bad path or denied access, is
                // caught. inputLine then stays empty and the method carries on.
                inputLine = File.ReadAllText(windirVar + @"\Inf\" + InfPath);
            }
            catch (Exception ex)
            {
                // Only the message is shown. The DriverName row below still prints, with an empty
                // value.
                Console.WriteLine("ERROR: " + ex.Message);
                Console.WriteLine(" ");
            }

            // Split the input string separated by characters.
            string[] words = inputLine.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

            // idx advances in step with the foreach, so words[idx - 1] after the increment is the
            // same word as s.
            int idx = 0;
            string driverName = string.Empty;
            foreach (string s in words)
            {
                // Matches ".cat" anywhere in a word, ignoring case through ToLower. Every match
                // overwrites driverName, so when the file holds several catalog words, the last
                // one wins.
                if (words[idx++].ToLower().Contains(".cat"))
                {
                    // Replaces every ".cat" in the word with ".sys", ignoring case, and keeps the
                    // surrounding text: "Name.CAT" becomes "Name.sys".
                    driverName = Regex.Replace(words[idx - 1], @"\.cat", ".sys", RegexOptions.IgnoreCase);
                }
            }
            // Printed even when no catalog word was found, with an empty value column.
            stringToWrite = string.Format(fmtString40, "DriverName", driverName);
            Console.WriteLine(stringToWrite);

            // Second printing of the version. Write leaves the line open, and the WriteLine("")
            // after the block ends it. When the version is missing, that same WriteLine produces a
            // blank line instead.
            if (driverVersion != "-")                 
            {
                stringToWrite = string.Format(fmtString40, "DriverVersion", driverVersion);
                Console.Write(stringToWrite);
            }

            Console.WriteLine("");

            // This is the one driver query whose returned text this method uses.
            string EmulexFirmwareVersion = driver.GetEmulexFirmwareVersion(NetCfgInstanceId);
            // Keeps only digits and dots: "v4.2.1 (rel)" becomes "4.2.1". Any letters inside the
            // reported version are dropped as well.
            EmulexFirmwareVersion = Regex.Replace(EmulexFirmwareVersion, @"[^0123456789.]", "");
            stringToWrite = string.Format(fmtString40, "Firmware Version", EmulexFirmwareVersion);
            // Write, not WriteLine: no line break follows the firmware row here, so the statistics
            // output begins on the same line unless that query starts with one.
            Console.Write(stringToWrite);

            driver.GetStatistics(NetCfgInstanceId);

            // Each WriteLine("") before a query puts a blank separator line ahead of that section.
            Console.WriteLine("");
            driver.GetReceiveScaleCapabilities(NetCfgInstanceId);

            Console.WriteLine("");
            driver.GetReceiveScaleParameters(NetCfgInstanceId);

            Console.WriteLine("");
            driver.GetMulticastTable(NetCfgInstanceId);

            Console.WriteLine("");
            driver.GetPacketFilter(NetCfgInstanceId);

            // Ends the report with a blank line.
            Console.WriteLine("");
        }
    }
}
