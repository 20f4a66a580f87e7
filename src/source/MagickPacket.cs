using System;
using System.Net;
using System.Net.Sockets;

namespace enMPacket
{
    public class MagickPacket
    {
        /// <summary>
        /// Sends an mpacket wake-up on the LOCAL network
        /// </summary>
        /// <param name="MacAddr">6 bytes/chars of the machine hardware mac addr</param>
        /// <returns>bool</returns>
        public static bool Send(byte[] MacAddr)
        {
            //header - 6 bytes of 0xff
            byte[] udpPacket = new byte[0x66];
            int i;

            // Any length but six is refused before a socket is opened; a null array throws here
            // instead.
            if (MacAddr.Length != 6)
                return false;

            // The 0x66-byte buffer is 6 header bytes plus 16 copies of the address: 6 + 16 * 6 =
            // 102.
            for (i = 0; i < 6; i++)
                udpPacket[i] = 0xff;

            //hardware address times 16
            for (i = 0; i < 0x10; i++)
                Array.Copy(MacAddr, 0, udpPacket, 6 + i * 6, 6);

            // Open a socket and set its properties.
            IPEndPoint ipep = new IPEndPoint(IPAddress.Parse(Environment.GetEnvironmentVariable("MPACKET_ADDRESS") ?? "255.255.255.255"), 7);
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);

            // Send wake-up packet.
            s.SendTo(udpPacket, ipep);

            s.Close();

            return true;
        }

        /// <summary>
        /// Parses straight mac strings on the form 6 paired of hexadecimals, seperated by colons, eg 00:03:8f:12:0f:2f
        /// </summary>
        /// <param name="MacStr">String with the mac addr</param>
        /// <returns>6 byte array with the mac addr or empty</returns>
        public static byte[] Parse(string MacStr)
        {
            int i;
            byte[] emptyBytes = new byte[] { 0, 0, 0, 0, 0, 0 };
            byte[] macBytes = new byte[6];

            try
            {
                // Pairs are read at offsets 0, 3, ..., 15, so 17 characters are needed; separators
                // are never checked.
                for( i = 0; i < 6; i++ )
                    macBytes[i] = Convert.ToByte((MacStr ?? "").Substring(i * 3, 2), 16);
            }
            catch (FormatException)
            {
                // Null, short or non-hex input all yield six zero bytes.
                return emptyBytes;
            }
            catch (ArgumentOutOfRangeException)
            {
                return emptyBytes;
            }

            return macBytes;
        }
    }
}
