/*
 * Queries one network adapter's NDIS miniport for single OIDs and prints each decoded answer as a
 * label and value row through fmtString40. Each OID method calls QueryOid. QueryOid opens the
 * device by its GUID path, grows a buffer until the answer fits, closes the handle, and returns
 * the bytes trimmed to the returned length, or null after printing an error line. The methods then
 * read fields at fixed byte offsets with BitConverter and render them with ToSpeed, ToMAC and
 * ToNames. The firmware methods skip the driver and take the FirmwareVersion property of a
 * PowerShell cmdlet's first result. The class keeps no state between calls, so the methods can run
 * in any order.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Management.Automation;
using System.Runtime.InteropServices;

using static QuadaZo.Program;

namespace NDIS
{
    //*********************************************************
    // Asks an adapter's NDIS miniport (\\.\{NetCfgInstanceId}) for its OIDs and prints the answers
    //*********************************************************
    class MiniportDriver
    {
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error return the failure code of these calls,
        /// which QueryOid prints in its error lines.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr CreateFileW(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);
        /// <summary>
        /// The OID travels as a 4-byte input passed by reference. The answer lands in outBuffer,
        /// and its length in bytesReturned.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        public static extern bool DeviceIoControl(IntPtr device, uint ioControlCode, ref uint inBuffer, uint inBufferSize, byte[] outBuffer, uint outBufferSize, out uint bytesReturned, IntPtr overlapped);
        [DllImport("kernel32", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        const uint IOCTL_NDIS_QUERY_GLOBAL_STATS = 0x00170002;
        /// <summary>
        /// Read and write sharing combined (1 | 2), so the open does not conflict with other
        /// handles already open on the device.
        /// </summary>
        const uint FILE_SHARE_READ_WRITE = 0x00000003;
        const uint OPEN_EXISTING = 3;
        /// <summary>
        /// The one error that makes QueryOid retry with a doubled buffer instead of giving up.
        /// </summary>
        const int ERROR_INSUFFICIENT_BUFFER = 122;

        const uint OID_GEN_LINK_STATE = 0x00010247;
        const uint OID_802_3_PERMANENT_ADDRESS = 0x01010101;
        const uint OID_802_3_CURRENT_ADDRESS = 0x01010102;
        const uint OID_802_3_MULTICAST_LIST = 0x01010103;
        const uint OID_802_3_MAXIMUM_LIST_SIZE = 0x01010104;
        const uint OID_GEN_STATISTICS = 0x00020106;
        const uint OID_GEN_RECEIVE_SCALE_CAPABILITIES = 0x00010203;
        const uint OID_GEN_RECEIVE_SCALE_PARAMETERS = 0x00010204;
        const uint OID_GEN_CURRENT_PACKET_FILTER = 0x0001010E;

        //*********************************************************
        //*********************************************************
        private byte[] QueryOid(string guid, uint oid, string oidName)
        {
            // Each query opens its own handle, with no read or write access requested, and closes
            // it in the finally below. A failed open is therefore reported under the name of the
            // OID being asked, not the adapter.
            IntPtr device = CreateFileW(@"\\.\" + guid, 0, FILE_SHARE_READ_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            // CreateFileW signals failure with INVALID_HANDLE_VALUE (-1), not zero. The caller
            // gets null and prints nothing for this OID.
            if (device == new IntPtr(-1))
            {
                Console.WriteLine("ERROR: " + oidName + " - cannot open " + guid + " (Windows error " + Marshal.GetLastWin32Error() + ")");
                return null;
            }

            try
            {
                // The size starts at 256 and doubles on each too-small answer: 256, 512 and so on
                // up to 65536. That makes at most nine calls before the size cap below ends the
                // loop.
                for (uint size = 256; ; size *= 2)
                {
                    byte[] buffer = new byte[size];
                    uint bytesReturned;
                    if (DeviceIoControl(device, IOCTL_NDIS_QUERY_GLOBAL_STATS, ref oid, 4, buffer, size, out bytesReturned, IntPtr.Zero))
                    {
                        // The answer is trimmed to the bytes actually written, so callers that
                        // walk the array by Length see only real data. For example, a 12-byte
                        // multicast answer yields two addresses, not a 256-byte buffer of them.
                        Array.Resize(ref buffer, (int)bytesReturned);
                        return buffer;
                    }

                    // Any other error, or a too-small answer even at 64 KiB, ends the query. The
                    // error number is printed under the OID name, and null is returned.
                    int error = Marshal.GetLastWin32Error();
                    if (error != ERROR_INSUFFICIENT_BUFFER || size >= 0x10000)
                    {
                        Console.WriteLine("ERROR: " + oidName + " not available (Windows error " + error + ")");
                        return null;
                    }
                }
            }
            finally
            {
                // Runs on both returns and on any exception, so no handle outlives the query.
                CloseHandle(device);
            }
        }

        private static string ToMAC(byte[] data, int offset)
        {
            // Six bytes from offset become dash-joined upper-case hex pairs, such as
            // 3C-FD-FE-A1-B2-01. BitConverter throws if fewer than six bytes remain.
            return BitConverter.ToString(data, offset, 6);
        }

        private static string ToSpeed(ulong bitsPerSecond)
        {
            // An all-ones speed is shown as Unknown rather than as a number.
            if (bitsPerSecond == ulong.MaxValue)
                return "Unknown";
            // Division is done in double, so 2500000000 prints as "2.5 Gbps" and 100000000 falls
            // through to "100 Mbps". Values under one million print raw in bps.
            if (bitsPerSecond >= 1000000000)
                return (bitsPerSecond / 1000000000.0) + " Gbps";
            if (bitsPerSecond >= 1000000)
                return (bitsPerSecond / 1000000.0) + " Mbps";
            return bitsPerSecond + " bps";
        }

        /// <summary>
        /// bits and names are parallel arrays matched by index, and names appear in array order.
        /// Set bits missing from the bits array still show in the hex but get no name.
        /// </summary>
        private static string ToNames(uint flags, uint[] bits, string[] names)
        {
            List<string> found = new List<string>();
            for (int i = 0; i < bits.Length; i++)
            {
                if ((flags & bits[i]) != 0)
                    found.Add(names[i]);
            }
            // Example: flags 0x0B against the packet-filter table name bits 0x1, 0x2 and 0x8,
            // giving "0x0000000B - Directed, Multicast, Broadcast". Zero flags give "0x00000000 -
            // None".
            return string.Format("0x{0:X8} - {1}", flags, found.Count == 0 ? "None" : string.Join(", ", found));
        }

        //*********************************************************
        // NDIS_LINK_STATE
        //*********************************************************
        public void GetLinkState(string guid)
        {
            // The banner is printed before the query, so it heads the adapter's section even when
            // the query fails.
            Console.WriteLine("");
            Console.WriteLine("++++++++++++++++++++++++++++ Adapter Information ++++++++++++++++++++++++++++++++++++++");
            Console.WriteLine("");

            byte[] data = QueryOid(guid, OID_GEN_LINK_STATE, "OID_GEN_LINK_STATE");
            if (data == null)
                return;

            string[] connectStates = { "(0) - Unknown", "(1) - Connected", "(2) - Disconnected" };
            string[] duplexStates = { "(0) - Unknown", "(1) - Half Duplex", "(2) - Full Duplex" };
            string[] pauseFunctions = { "(0) - Unsupported", "(1) - Send and Receive", "(2) - Send Only", "(3) - Receive Only", "(4) - Unknown" };

            // Fields are read at offsets 4, 8, 16, 24, 32 and 36 after the 4-byte header. Offset
            // 12 is skipped, so the 64-bit speeds start at 16, and the answer must hold at least
            // 40 bytes.
            uint connectState = BitConverter.ToUInt32(data, 4);
            uint duplexState = BitConverter.ToUInt32(data, 8);
            uint pause = BitConverter.ToUInt32(data, 32);
            // An out-of-range state prints as "*** UNKNOWN VALUE --> n" instead of indexing past
            // the array. For example, 2 maps to "(2) - Disconnected".
            string linkState = connectState < 3 ? connectStates[connectState] : "*** UNKNOWN VALUE --> " + connectState;

            Console.WriteLine(string.Format(fmtString40, "Media Connect State", linkState));
            Console.WriteLine(string.Format(fmtString40, "Media Duplex State", duplexState < 3 ? duplexStates[duplexState] : "*** UNKNOWN VALUE --> " + duplexState));
            Console.WriteLine(string.Format(fmtString40, "Transmit Link Speed", ToSpeed(BitConverter.ToUInt64(data, 16))));
            Console.WriteLine(string.Format(fmtString40, "Receive Link Speed", ToSpeed(BitConverter.ToUInt64(data, 24))));
            Console.WriteLine(string.Format(fmtString40, "Pause Functions", pause < 5 ? pauseFunctions[pause] : "*** UNKNOWN VALUE --> " + pause));
            Console.WriteLine(string.Format(fmtString40, "Auto Negotiation", ToNames(BitConverter.ToUInt32(data, 36),
                new uint[] { 0x1, 0x2, 0x4, 0x8 },
                new[] { "Transmit Speed", "Receive Speed", "Duplex", "Pause Functions" })));
        }

        //*********************************************************
        //*********************************************************
        public void GetCurrentMAC(string guid)
        {
            // The current address is the first six bytes of the answer, with no header.
            byte[] data = QueryOid(guid, OID_802_3_CURRENT_ADDRESS, "OID_802_3_CURRENT_ADDRESS");
            if (data == null)
                return;

            Console.WriteLine(string.Format(fmtString40, "Current MAC Address", ToMAC(data, 0)));
        }

        //*********************************************************
        //*********************************************************
        public string GetPermanentMAC(string guid)
        {
            // Returns the formatted address as well as printing it. On failure it returns an empty
            // string rather than null.
            byte[] data = QueryOid(guid, OID_802_3_PERMANENT_ADDRESS, "OID_802_3_PERMANENT_ADDRESS");
            if (data == null)
                return string.Empty;

            Console.WriteLine(string.Format(fmtString40, "Permanent MAC Address", ToMAC(data, 0)));
            return ToMAC(data, 0);
        }

        //*********************************************************
        // Firmware versions come from the vendors' PowerShell cmdlets
        //*********************************************************
        private string GetFirmwareVersion(string cmdlet, string parameter, string value)
        {
            // The using block disposes the PowerShell instance on every path, including the early
            // return inside the loop.
            using (PowerShell ps = PowerShell.Create())
            {
                ps.AddCommand(cmdlet).AddParameter(parameter, value);

                try
                {
                    // Any exception from running the cmdlet or reading the property is discarded,
                    // so the method falls through to an empty string.
                    Collection<PSObject> PSOutput = ps.Invoke();

                    foreach (PSObject outputItem in PSOutput)
                    {
                        // Only the first output object is read. Empty output skips the loop and
                        // gives the empty string below.
                        return outputItem.Members["FirmwareVersion"].Value.ToString();
                    }
                }
                catch (Exception)
                {
                }
            }
            return string.Empty;
        }

        public void GetIntelFirmwareVersion(string guid)
        {
            Console.WriteLine(string.Format(fmtString40, "Firmware Version", GetFirmwareVersion("Get-IntelNetAdapter", "InterfaceGuid", guid)));
        }

        /// <summary>
        /// Returns the version without printing it, unlike its sibling methods, which each print a
        /// Firmware Version row.
        /// </summary>
        public string GetEmulexFirmwareVersion(string guid)
        {
            return GetFirmwareVersion("Get-EmulexNetAdapter", "InterfaceGuid", guid);
        }

        public void GetQLogicFirmwareVersion(string guid)
        {
            Console.WriteLine(string.Format(fmtString40, "Firmware Version", GetFirmwareVersion("Get-QLogicNetAdapter", "InterfaceGuid", guid)));
        }

        public void GetBroadcomFirmwareVersion(string driverDescription, bool isProSetInstalled, string permanentMAC)
        {
            // When isProSetInstalled is true, the cmdlet looks the adapter up by its permanent MAC
            // address. Otherwise it looks it up by interface description.
            string version = isProSetInstalled
                ? GetFirmwareVersion("Get-BroadcomNetAdapter", "PermanentAddress", permanentMAC)
                : GetFirmwareVersion("Get-BroadcomNetAdapter", "InterfaceDescription", driverDescription);
            Console.WriteLine(string.Format(fmtString40, "Firmware Version", version));
        }

        //*********************************************************
        // NDIS_STATISTICS_INFO
        //*********************************************************
        public void GetStatistics(string guid)
        {
            // The blank line is printed before the query, so it appears even if the statistics are
            // unavailable.
            Console.WriteLine("");

            byte[] data = QueryOid(guid, OID_GEN_STATISTICS, "OID_GEN_STATISTICS");
            if (data == null)
                return;

            // The names are in field order. Counter i is the 64-bit value at 8 + 8i, after the
            // header and a 4-byte word at offset 4 that is not read.
            string[] counters = { "ifInDiscards", "ifInErrors", "ifHCInOctets", "ifHCInUcastPkts", "ifHCInMulticastPkts",
                "ifHCInBroadcastPkts", "ifHCOutOctets", "ifHCOutUcastPkts", "ifHCOutMulticastPkts", "ifHCOutBroadcastPkts",
                "ifOutErrors", "ifOutDiscards", "ifHCInUcastOctets", "ifHCInMulticastOctets", "ifHCInBroadcastOctets",
                "ifHCOutUcastOctets", "ifHCOutMulticastOctets", "ifHCOutBroadcastOctets" };

            // The loop stops at the end of the names or of the data, whichever comes first. For
            // example, a 100-byte answer prints counters 0 to 10, because the twelfth would need
            // bytes up to 104.
            for (int i = 0; i < counters.Length && 8 + i * 8 + 8 <= data.Length; i++)
            {
                // Right-aligns each count in 15 characters so the columns line up.
                Console.WriteLine(string.Format(fmtString40, counters[i], BitConverter.ToUInt64(data, 8 + i * 8).ToString().PadLeft(15)));
            }
        }

        //*********************************************************
        // NDIS_RECEIVE_SCALE_CAPABILITIES
        //*********************************************************
        public void GetReceiveScaleCapabilities(string guid)
        {
            byte[] data = QueryOid(guid, OID_GEN_RECEIVE_SCALE_CAPABILITIES, "OID_GEN_RECEIVE_SCALE_CAPABILITIES");
            if (data == null)
                return;

            // The flags word at offset 4 mixes high interrupt and MSI bits with low hash-type
            // bits. Both groups go through one ToNames table.
            Console.WriteLine(string.Format(fmtString40, "RSS Capabilities", ToNames(BitConverter.ToUInt32(data, 4),
                new uint[] { 0x01000000, 0x02000000, 0x04000000, 0x08000000, 0x10000000, 0x20000000, 0x100, 0x200, 0x400, 0x800, 0x1000, 0x2000 },
                new[] { "MessageSignaledInterrupts", "ClassificationAtIsr", "ClassificationAtDpc", "UsingMsiX", "RssAvailableOnPorts", "SupportsMsiX",
                    "TcpIPv4", "TcpIPv6", "TcpIPv6Ex", "UdpIPv4", "UdpIPv6", "UdpIPv6Ex" })));
            Console.WriteLine(string.Format(fmtString40, "Number Of Interrupt Messages", BitConverter.ToUInt32(data, 8)));
            Console.WriteLine(string.Format(fmtString40, "Number Of Receive Queues", BitConverter.ToUInt32(data, 12)));
            // data[1] is the header revision. From revision 2 on, the answer also carries a 16-bit
            // indirection table entry count at offset 16.
            if (data[1] >= 2)
            {
                Console.WriteLine(string.Format(fmtString40, "Number Of Indirection Table Entries", BitConverter.ToUInt16(data, 16)));
            }
        }

        //*********************************************************
        // NDIS_RECEIVE_SCALE_PARAMETERS: the table and the key are found by their offsets
        //*********************************************************
        public void GetReceiveScaleParameters(string guid)
        {
            byte[] data = QueryOid(guid, OID_GEN_RECEIVE_SCALE_PARAMETERS, "OID_GEN_RECEIVE_SCALE_PARAMETERS");
            if (data == null)
                return;

            // Table and key sizes are in bytes, and their offsets count from the start of the
            // answer. They are not assumed to follow the fixed fields.
            ushort tableSize = BitConverter.ToUInt16(data, 12);
            int tableOffset = (int)BitConverter.ToUInt32(data, 16);
            ushort keySize = BitConverter.ToUInt16(data, 20);
            int keyOffset = (int)BitConverter.ToUInt32(data, 24);
            int entrySize = data[1] >= 2 ? 4 : 1;    // revision 2 holds PROCESSOR_NUMBER entries

            Console.WriteLine(string.Format(fmtString40, "RSS Flags", ToNames(BitConverter.ToUInt16(data, 4),
                new uint[] { 0x1, 0x2, 0x4, 0x8, 0x10 },
                new[] { "BaseCpuUnchanged", "HashInfoUnchanged", "ITableUnchanged", "HashKeyUnchanged", "DisableRss" })));
            Console.WriteLine(string.Format(fmtString40, "Base CPU Number", BitConverter.ToUInt16(data, 6)));
            Console.WriteLine(string.Format(fmtString40, "Hash Information", string.Format("0x{0:X8}", BitConverter.ToUInt32(data, 8))));
            // The byte size is divided by the entry width. For example, a 512-byte revision 2
            // table holds 128 entries, and a 4-byte revision 1 table holds 4.
            Console.WriteLine(string.Format(fmtString40, "Indirection Table Entries", tableSize / entrySize));

            List<string> entries = new List<string>();
            // Entries are printed 16 per row. A row is also flushed at the last entry, so a short
            // final group still prints. Only the first flush happens while i is below 16, so only
            // the first row carries the label.
            for (int i = 0; i < tableSize / entrySize; i++)
            {
                int entry = tableOffset + i * entrySize;
                // A 4-byte entry prints as its 16-bit group, a slash, then the byte at +2, such as
                // "0/5". A 1-byte entry prints the byte alone.
                entries.Add(entrySize == 4 ? BitConverter.ToUInt16(data, entry) + "/" + data[entry + 2] : data[entry].ToString());
                if (entries.Count == 16 || i == tableSize / entrySize - 1)
                {
                    Console.WriteLine(string.Format(fmtString40, i < 16 ? "Indirection Table" : "", string.Join(" ", entries)));
                    entries.Clear();
                }
            }

            Console.WriteLine(string.Format(fmtString40, "Hash Secret Key Size", keySize));
            Console.WriteLine("Hash Secret Key:");
            // The key is printed 16 bytes per row, with spaces for dashes. A 40-byte key gives
            // rows of 16, 16 and 8.
            for (int i = 0; i < keySize; i += 16)
            {
                Console.WriteLine(string.Format(fmtString40, "", BitConverter.ToString(data, keyOffset + i, Math.Min(16, keySize - i)).Replace("-", " ")));
            }
        }

        //*********************************************************
        //*********************************************************
        public void GetMulticastTable(string guid)
        {
            // Both OIDs are queried before either is checked, so both error lines can print. If
            // either fails, nothing at all is printed for the table.
            byte[] list = QueryOid(guid, OID_802_3_MULTICAST_LIST, "OID_802_3_MULTICAST_LIST");
            byte[] maximum = QueryOid(guid, OID_802_3_MAXIMUM_LIST_SIZE, "OID_802_3_MAXIMUM_LIST_SIZE");
            if (list == null || maximum == null)
                return;

            Console.WriteLine("Multicast Table");
            Console.WriteLine(string.Format(fmtString40, "Maximum List Size", BitConverter.ToUInt32(maximum, 0)));
            // The list is back-to-back 6-byte addresses, numbered from 1. A trailing partial
            // address is skipped, so 12 bytes give addresses 1 and 2.
            for (int i = 0; i + 6 <= list.Length; i += 6)
            {
                Console.WriteLine(string.Format(fmtString40, "Multicast Address " + (i / 6 + 1), ToMAC(list, i)));
            }
        }

        //*********************************************************
        //*********************************************************
        public void GetPacketFilter(string guid)
        {
            byte[] data = QueryOid(guid, OID_GEN_CURRENT_PACKET_FILTER, "OID_GEN_CURRENT_PACKET_FILTER");
            if (data == null)
                return;

            // The filter is a bare 32-bit value at offset 0, with no header. For example,
            // 0x000100A1 names Directed, Promiscuous, AllLocal and NoLocal.
            Console.WriteLine(string.Format(fmtString40, "Packet Filter", ToNames(BitConverter.ToUInt32(data, 0),
                new uint[] { 0x1, 0x2, 0x4, 0x8, 0x10, 0x20, 0x40, 0x80, 0x1000, 0x2000, 0x4000, 0x8000, 0x10000 },
                new[] { "Directed", "Multicast", "AllMulticast", "Broadcast", "SourceRouting", "Promiscuous", "Smt",
                    "AllLocal", "Group", "AllFunctional", "Functional", "MacFrame", "NoLocal" })));
        }
    }
}
