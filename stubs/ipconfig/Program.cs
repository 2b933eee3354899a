// Stand-in for Windows' ipconfig.exe: "ipconfig /all" prints this machine's real interfaces
// in the layout of Windows' ipconfig /all.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace IpConfig
{
    class Program
    {
        const string fmtLine = "   {0} : {1}";

        /// <summary>
        /// Arguments are ignored, so any call prints this listing, whereas ipconfig without /all
        /// prints less.
        /// </summary>
        static void Main(string[] args)
        {
            Console.WriteLine("");
            Console.WriteLine("Windows IP Configuration");
            Console.WriteLine("");
            Console.WriteLine(fmtLine, "Host Name . . . . . . . . . . . .", Environment.MachineName);
            Console.WriteLine("");

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }

                // Every adapter is labelled Ethernet whatever its type, unlike ipconfig, which
                // labels wireless adapters Wireless LAN.
                Console.WriteLine("Ethernet adapter " + nic.Name + ":");
                Console.WriteLine("");
                byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                Console.WriteLine(fmtLine, "Physical Address. . . . . . . . .", string.Join("-", mac.Select(b => b.ToString("X2"))));
                foreach (UnicastIPAddressInformation ip in nic.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        Console.WriteLine(fmtLine, "IPv4 Address. . . . . . . . . . .", ip.Address + "(Preferred)");
                    }
                    else if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        Console.WriteLine(fmtLine, "IPv6 Address. . . . . . . . . . .", ip.Address + "(Preferred)");
                    }
                }
                Console.WriteLine("");
            }
        }
    }
}
