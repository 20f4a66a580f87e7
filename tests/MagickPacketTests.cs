/*
 * Checks two ways of sending a wake packet, an unattended run of the program and a click in the
 * window, plus rejected input. Each sending test catches the datagram on a UDP socket bound to
 * loopback port 7 and compares it byte for byte. xUnit makes a fresh instance per test, so the
 * constructor binds the socket and sets MPACKET_ADDRESS first, and Dispose frees the port
 * afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace enMPacket.Tests
{
    public class MagickPacketTests : IDisposable
    {
        const string Mac = "00:03:8f:12:0f:2f";
        readonly UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 7));

        public MagickPacketTests()
        {
            Environment.SetEnvironmentVariable("MPACKET_ADDRESS", "127.0.0.1");
            // Without a timeout Receive would block forever, while with it a missing packet throws
            // after 20 seconds and fails the test.
            udp.Client.ReceiveTimeout = 20000;
        }

        public void Dispose()
        {
            udp.Close();
        }

        void AssertWakePacket()
        {
            IPEndPoint from = null;
            byte[] packet = udp.Receive(ref from);
            // A magic packet is six 0xff bytes followed by the MAC sixteen times, giving 6 + 16 ×
            // 6 = 102 bytes, with copies starting at offsets 6, 12, and so on up to 96.
            byte[] expected = new byte[102];
            for (int i = 0; i < 6; i++)
                expected[i] = 0xff;
            for (int i = 0; i < 16; i++)
                new byte[] { 0x00, 0x03, 0x8f, 0x12, 0x0f, 0x2f }.CopyTo(expected, 6 + i * 6);
            Assert.Equal(expected, packet);
        }

        [Fact]
        public void UnattendedWakeSendsTheConfiguredMac()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            File.WriteAllText(Path.Combine(dir, "enMPacket.config"), Mac + "\n");
            ProcessStartInfo start = new ProcessStartInfo("mono", "enMPacket.exe FILE=a ID=1");
            start.WorkingDirectory = dir;
            start.UseShellExecute = false;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(start))
            {
                AssertWakePacket();
                Assert.True(p.WaitForExit(20000));
            }
        }

        [Fact]
        public void WindowSendsTypedMacAndRejectsEmptyText()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                Button button1 = (Button)form.Controls["button1"];
                form.Controls["textBox1"].Text = Mac;
                button1.PerformClick();
                AssertWakePacket();
                Assert.Equal("Sent", form.Controls["label1"].Text);

                form.Controls["textBox1"].Text = "";
                button1.PerformClick();
                Assert.Equal("Invalid MAC address", form.Controls["label1"].Text);
                // Available is zero only when no datagram is queued, so the rejected click must
                // not have sent anything.
                Assert.Equal(0, udp.Available);
            }
        }

        [Fact]
        public void UnreadableMacIsEmptyAndSendRefusesWrongLength()
        {
            Assert.Equal(new byte[6], MagickPacket.Parse("00:03"));
            Assert.Equal(new byte[6], MagickPacket.Parse("zz:03:8f:12:0f:2f"));
            Assert.Equal(new byte[6], MagickPacket.Parse(null));
            Assert.False(MagickPacket.Send(new byte[5]));
        }
    }
}
