/*
 * Checks the serial channel that MainForm composes, and the commands tab that drives it, against a
 * port that echoes every byte back. Each channel test opens the port named by GTT_PORT and closes
 * it in finally, so a failed assertion still releases the port for the next test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GTT;
using GTTCore;
using GTTInterfaces;
using Xunit;

namespace GTTTests
{
    // runs on the loopback display of stubs/display/loopback.sh, whose port is GTT_PORT
    public class SerialTests
    {
        [Fact]
        public void SerialCommsGetsBackWhatItWrites()
        {
            using (MainForm form = new MainForm())
            {
                ICommunicationChannel channel = form.Composition.GetExportedValue<ICommunicationChannel>();
                List<byte> sent = new List<byte>();
                List<byte> received = new List<byte>();
                channel.OnPreSend += data => sent.AddRange(data);
                channel.OnPostRecieve += data => { lock (received) received.AddRange(data); };
                channel.Open(Environment.GetEnvironmentVariable("GTT_PORT"));
                try
                {
                    channel.Write(254);
                    channel.Write(88);
                    channel.Write(7);
                    Assert.Equal(254, channel.SyncReadTimeOut());
                    // Waits up to two seconds until all three echoed bytes are reported, so the
                    // plain Read calls below find them already buffered.
                    Assert.True(SpinWait.SpinUntil(() => { lock (received) return received.Count == 3; }, 2000));
                    Assert.Equal(88, channel.Read());
                    Assert.Equal(7, channel.Read());
                    // -1 means the timed read found nothing, which here proves the echo added no
                    // extra byte.
                    Assert.Equal(-1, channel.SyncReadTimeOut());
                }
                finally
                {
                    channel.Close();
                }
                Assert.Equal(new byte[] { 254, 88, 7 }, sent);
                Assert.Equal(sent, received);
            }
        }

        [Fact]
        public void SerialCommsLosesNoByteReadWhileTheReaderReceives()
        {
            using (MainForm form = new MainForm())
            {
                ICommunicationChannel channel = form.Composition.GetExportedValue<ICommunicationChannel>();
                channel.Open(Environment.GetEnvironmentVariable("GTT_PORT"));
                try
                {
                    // Writing on its own thread makes reads overlap sends; (byte)i wraps, so the
                    // stream is 0 to 255 repeated.
                    Thread writer = new Thread(() => { for (int i = 0; i < 50000; i++) channel.Write((byte)i); });
                    writer.Start();
                    List<byte> received = new List<byte>();
                    for (int b = channel.SyncReadTimeOut(); b != -1; b = channel.SyncReadTimeOut())
                    {
                        received.Add((byte)b);
                    }
                    writer.Join();
                    Assert.Equal(Enumerable.Range(0, 50000).Select(i => (byte)i), received);
                }
                finally
                {
                    channel.Close();
                }
            }
        }

        [Fact]
        public void CommandsTabLogsTheBytesAndReportsAPortThatDoesNotOpen()
        {
            using (MainForm form = new MainForm())
            {
                CommandsGui gui = (CommandsGui)form.GetTab(typeof(CommandsTab)).Controls[0];
                gui.OpenFile("Script.txt");
                gui.PortName.Text = Environment.GetEnvironmentVariable("GTT_PORT");
                gui.Send();
                // The Sent line must be followed directly by a Received line with identical bytes.
                Assert.Contains("Sent: 254 88 254 12 255 255 255 254" + Environment.NewLine + "Received: 254 88 254 12 255 255 255 254", gui.Log.Text);
                gui.PortName.Text = "";
                // An empty port name must fail, and the message quotes the name as given.
                gui.Send();
                Assert.Contains("Send to port '' failed", gui.Log.Text);
                gui.New();
                // A port name expected not to exist, giving the same failure message.
                gui.PortName.Text = "/dev/ttyGTT9";
                gui.Send();
                Assert.Contains("Send to port '/dev/ttyGTT9' failed", gui.Log.Text);
            }
        }
    }
}
