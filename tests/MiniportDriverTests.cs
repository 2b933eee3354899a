/*
 * Runs the whole program against a copied sample host and checks the miniport rows of one
 * adapter's output section. Each test either reads the shared sample output or first overwrites
 * one OID answer with Answer, then looks rows up with Section and Has. A row therefore matches
 * regardless of how many spaces separate label and value. The byte helpers lay out answers in the
 * machine's byte order, which BitConverter reads back, so each field sits at the offset
 * MiniportDriver reads.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static Tests.Run;

namespace Tests
{
    public class MiniportDriverTests
    {
        /// <summary>
        /// Concatenates the parts in argument order, so the answer's layout follows the order of
        /// the arguments.
        /// </summary>
        static byte[] Join(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        /// <summary>
        /// The value is cast to ushort, so only values up to 65535 keep their meaning.
        /// </summary>
        static byte[] U16(int value) { return BitConverter.GetBytes((ushort)value); }
        static byte[] U32(uint value) { return BitConverter.GetBytes(value); }
        static byte[] U64(ulong value) { return BitConverter.GetBytes(value); }

        [Fact]
        public void PrintsTheMiniportSectionOfEveryAdapter()
        {
            // The sample output is produced once and shared by every test that reads it. Tests
            // that need other answers run their own copy instead.
            string survey = SampleSurvey.Value;
            string intel = Section(survey, "Ethernet 1");
            // Blank lines around the banner are checked as \n because the runner turns \r\n into
            // \n.
            Assert.Contains("\n\n++++++++++++++++++++++++++++ Adapter Information ++++++++++++++++++++++++++++++++++++++\n\n", intel);
            Assert.True(Has(intel, "Media Connect State", "(1) - Connected"));
            Assert.True(Has(intel, "Transmit Link Speed", "10 Gbps"));
            Assert.True(Has(intel, "Current MAC Address", "3C-FD-FE-A1-B2-01"));
            Assert.True(Has(intel, "DriverName", "i40ea68.sys"));
            Assert.True(Has(intel, "Firmware Version", "8.30 0x8000a4e8 1.2879.0"));
            Assert.True(Has(intel, "ifInErrors", "17"));
            Assert.True(Has(intel, "Number Of Indirection Table Entries", "128"));
            Assert.Contains("Hash Secret Key:\n", intel);
            Assert.True(Has(intel, "Multicast Address 3", "33-33-00-00-00-01"));
            Assert.True(Has(intel, "Packet Filter", "0x0000000B - Directed, Multicast, Broadcast"));

            // Ethernet 2 to 4 take their firmware rows from the cmdlet path, not from the driver.
            Assert.True(Has(Section(survey, "Ethernet 2"), "Firmware Version", "7.15.24"));
            Assert.True(Has(Section(survey, "Ethernet 3"), "Firmware Version", "8.50.9.0"));
            Assert.True(Has(Section(survey, "Ethernet 4"), "Firmware Version", "11.4.204.25"));
            string mellanox = Section(survey, "Ethernet 5");
            Assert.True(Has(mellanox, "Current MAC Address", "02-15-5D-0A-0B-05"));
            // The sample adapter's current address differs from its permanent one, so the two rows
            // must come from separate OIDs.
            Assert.True(Has(mellanox, "Permanent MAC Address", "24-8A-07-2A-3B-05"));
        }

        [Fact]
        public void DecodesTheLinkState()
        {
            // The answer is a 4-byte header, then connect 2, duplex 1, a zero word at offset 12,
            // transmit 100000000, receive all-ones, pause 3 and auto-negotiation 0x4. This gives
            // Disconnected, Half Duplex, 100 Mbps, Unknown, Receive Only and Duplex.
            string survey = PrivoTo(host => Answer(host, Intel, 0x00010247, Join(
                new byte[] { 0x80, 1, 40, 0 }, U32(2), U32(1), U32(0), U64(100000000), U64(ulong.MaxValue), U32(3), U32(0x4))));
            string intel = Section(survey, "Ethernet 1");
            Assert.True(Has(intel, "Media Connect State", "(2) - Disconnected"));
            Assert.True(Has(intel, "Media Duplex State", "(1) - Half Duplex"));
            Assert.True(Has(intel, "Transmit Link Speed", "100 Mbps"));
            Assert.True(Has(intel, "Receive Link Speed", "Unknown"));
            Assert.True(Has(intel, "Pause Functions", "(3) - Receive Only"));
            Assert.True(Has(intel, "Auto Negotiation", "0x00000004 - Duplex"));
            // Ethernet 2 keeps its sample answer, which shows the fractional Gbps format.
            Assert.True(Has(Section(survey, "Ethernet 2"), "Transmit Link Speed", "2.5 Gbps"));
        }

        [Fact]
        public void DecodesEveryStatisticsCounterFromItsOffset()
        {
            // 18 counters of i × 1000 follow the header and a flags word, filling exactly 8 + 18 ×
            // 8 = 152 bytes. The eleventh counter, ifOutErrors, must therefore read 11000.
            string survey = PrivoTo(host => Answer(host, Intel, 0x00020106, Join(
                new byte[] { 0x80, 1, 152, 0 }, U32(0x3FFFFF), Join(Enumerable.Range(1, 18).Select(i => U64((ulong)i * 1000)).ToArray()))));
            string intel = Section(survey, "Ethernet 1");
            Assert.True(Has(intel, "ifInDiscards", "1000"));
            Assert.True(Has(intel, "ifInErrors", "2000"));
            Assert.True(Has(intel, "ifOutErrors", "11000"));
            Assert.True(Has(intel, "ifOutDiscards", "12000"));
            Assert.True(Has(intel, "ifHCOutBroadcastOctets", "18000"));
            // The exact spacing checks the 15-character right alignment of the count.
            Assert.Contains("ifOutDiscards                                      12000\n", intel);
        }

        [Fact]
        public void FindsTheIndirectionTableAndKeyByTheirOffsets()
        {
            // Revision 1: a table of processor bytes, placed after the key
            byte[] key = Enumerable.Range(0x10, 40).Select(b => (byte)b).ToArray();
            // The fixed part is 28 bytes: flags 0, base CPU 2, hash information 0x101, table size
            // 4 at offset 68, and key size 40 at offset 28. So the key fills bytes 28 to 67 and
            // the four one-byte entries follow it.
            string survey = PrivoTo(host => Answer(host, Intel, 0x00010204, Join(
                new byte[] { 0x89, 1, 28, 0 }, U16(0), U16(2), U32(0x101), U16(4), U16(0), U32(68), U16(40), U16(0), U32(28),
                key, new byte[] { 3, 5, 7, 9 })));
            string intel = Section(survey, "Ethernet 1");
            Assert.True(Has(intel, "Base CPU Number", "2"));
            Assert.True(Has(intel, "Indirection Table Entries", "4"));
            Assert.True(Has(intel, "Indirection Table", "3 5 7 9"));
            // The first key row has an empty label, so the test expects 41 spaces before the hex.
            Assert.Contains("Hash Secret Key:\n" + new string(' ', 41) + "10 11 12 13 14 15 16 17 18 19 1A 1B 1C 1D 1E 1F\n", intel);
            // The third key row holds the last 8 of the 40 key bytes.
            Assert.True(Has(intel, "", "30 31 32 33 34 35 36 37"));
        }

        [Fact]
        public void ListsTheMulticastTable()
        {
            string survey = PrivoTo(host =>
            {
                // Twelve bytes make exactly two addresses, and the maximum list size answer is 16.
                Answer(host, Intel, 0x01010103, new byte[] { 0x01, 0x00, 0x5E, 0x7F, 0xFF, 0xFA, 0x33, 0x33, 0xFF, 0xA1, 0xB2, 0x01 });
                Answer(host, Intel, 0x01010104, U32(16));
            });
            string intel = Section(survey, "Ethernet 1");
            Assert.Contains("Multicast Table\n", intel);
            Assert.True(Has(intel, "Maximum List Size", "16"));
            Assert.True(Has(intel, "Multicast Address 1", "01-00-5E-7F-FF-FA"));
            Assert.True(Has(intel, "Multicast Address 2", "33-33-FF-A1-B2-01"));
            Assert.DoesNotContain("Multicast Address 3", intel);
        }

        [Fact]
        public void NamesThePacketFilterBits()
        {
            string survey = PrivoTo(host => Answer(host, Intel, 0x0001010E, U32(0x000100A1)));
            Assert.True(Has(Section(survey, "Ethernet 1"), "Packet Filter", "0x000100A1 - Directed, Promiscuous, AllLocal, NoLocal"));
        }

        [Fact]
        public void ReportsAnOidOrDeviceThatDoesNotAnswer()
        {
            string survey = PrivoTo(host =>
            {
                // Removing one answer file leaves the device openable but the OID unanswered.
                // Removing a device's whole directory makes the open fail.
                File.Delete(Path.Combine(host, "ndis", Intel, "00020106"));
                Directory.Delete(Path.Combine(host, "ndis", Emulex), true);
            });
            string intel = Section(survey, "Ethernet 1");
            Assert.Contains("ERROR: OID_GEN_STATISTICS not available (Windows error 50)\n", intel);
            Assert.DoesNotContain("ifInErrors", intel);
            // The packet filter still prints after statistics fail, showing that each query stands
            // alone.
            Assert.True(Has(intel, "Packet Filter", "0x0000000B - Directed, Multicast, Broadcast"));
            Assert.Contains("ERROR: OID_GEN_LINK_STATE - cannot open " + Emulex + " (Windows error 2)\n", Section(survey, "Ethernet 4"));
            // The sample host gives Ethernet 3 no RSS parameters answer, so the error appears even
            // without a change.
            Assert.Contains("ERROR: OID_GEN_RECEIVE_SCALE_PARAMETERS not available (Windows error 50)\n", Section(survey, "Ethernet 3"));
        }
    }
}
