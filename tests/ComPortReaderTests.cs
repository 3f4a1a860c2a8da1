/*
 * Runs ComPortReader, SerialPortC, SerialPortSelect and DebugWindow end to end over
 * pseudo-terminal pairs made by socat, which must be on the path. xUnit builds a new test object
 * for each test, so each test gets its own debug window and pty, and Dispose closes the reader,
 * kills socat and disposes the window. Open answers the port dialog with a WinForms timer and
 * records each published reading. WaitFor pumps messages while polling. Tests run one at a time
 * because reader state and saved settings are shared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Braratia.BMV602BatteryMonitor.Tests
{
    // A pseudo-terminal pair from socat: the program opens Name, the test writes to the other end.
    internal sealed class Pty : IDisposable
    {
        /// <summary>
        /// Unique per instance so pairs from different tests never share a link; the written end is
        /// this name plus ".device".
        /// </summary>
        public readonly string Name = Path.Combine(Path.GetTempPath(), "battery-monitor-" + Guid.NewGuid().ToString("N"));
        private readonly Process socat;
        private readonly FileStream device;

        public Pty()
        {
            // Two raw ptys with echo off, linked to each other, so bytes written to one end arrive
            // at Name unchanged.
            socat = Process.Start("socat", "pty,raw,echo=0,link=" + Name + " pty,raw,echo=0,link=" + Name + ".device");
            // socat makes the links on its own schedule, so this polls every 20 ms until the
            // second link exists before opening it.
            while (!File.Exists(Name + ".device"))
                Thread.Sleep(20);
            device = new FileStream(Name + ".device", FileMode.Open, FileAccess.Write);
        }

        public void Write(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            device.Write(bytes, 0, bytes.Length);
            device.Flush();
        }

        // Sends the lines as a block closed by its Checksum line; checksumError is added to the right byte.
        public void Send(int checksumError, params string[] lines)
        {
            string block = string.Concat(lines.Select(line => line + "\r\n")) + "Checksum\t";
            // The sum adds 13 and 10 for the CR LF after the check byte. Example: a sum of 1000
            // leaves 232 mod 256, so the byte is 24 and everything sent sums to 1024, a multiple
            // of 256. A remainder of 0 gives 256, which the outer % 256 turns into 0.
            int sum = Encoding.ASCII.GetBytes(block).Sum(b => b) + 13 + 10;
            Write(block + (char)((256 - sum % 256 + checksumError) % 256) + "\r\n");
        }

        public void Dispose()
        {
            device.Dispose();
            socat.Kill();
        }
    }

    public class ComPortReaderTests : IDisposable
    {
        private readonly DebugWindow debugWindow = new DebugWindow();
        private readonly Pty port = new Pty();
        private ComPortReader reader;
        private Dictionary<string, object> reading;

        public ComPortReaderTests()
        {
            debugWindow.Show();
        }

        public void Dispose()
        {
            if (reader != null)
                reader.PortClose();
            port.Dispose();
            debugWindow.Dispose();
        }

        private static bool WaitFor(Func<bool> condition)
        {
            // Polls every 10 ms for up to five seconds, pumping Windows messages so timers and UI
            // work queued to this thread can run; the final check makes a timeout fail the
            // Assert.True around it.
            for (DateTime end = DateTime.Now.AddSeconds(5); !condition() && DateTime.Now < end; Thread.Sleep(10))
                Application.DoEvents();
            return condition();
        }

        // Answers the next SerialPortSelect dialog: types portName (unless null) and presses OK.
        private static System.Windows.Forms.Timer Answering(string portName)
        {
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
            answer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.OfType<SerialPortSelect>().FirstOrDefault();
                if (dialog == null)
                    return;
                // Stopped before answering so one timer answers only one dialog.
                answer.Stop();
                // A null port leaves the text the dialog took from LastUsedSerialPort.
                if (portName != null)
                    dialog.Controls.Find("cboPortName", true)[0].Text = portName;
                ((Button)dialog.AcceptButton).PerformClick();
            };
            answer.Start();
            // Returned so the caller's using disposes it once the constructor returns or throws.
            return answer;
        }

        private void Open(string portName)
        {
            // ComPortReader's fields are static and shared by every instance; a program starts with no
            // reading row, where a reader before this one left a row of its own table.
            typeof(ComPortReader).GetField("_drLastReading", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            using (Answering(portName))
                reader = new ComPortReader(debugWindow);
            // Copies every column of the published row, so each publication replaces the whole
            // dictionary.
            reader.PublishNewReading += (sender, row) =>
                reading = row.Table.Columns.Cast<DataColumn>().ToDictionary(column => column.ColumnName, column => row[column]);
        }

        private string Field(string name)
        {
            return debugWindow.Controls.Find(name, true)[0].Text;
        }

        [Fact]
        public void OpensThePortChosenInTheDialogAndOffersItAgain()
        {
            Open(port.Name);
            Assert.True(reader.ComportIsOpen);
            Assert.Equal(port.Name, reader.ComportName);
            Assert.Equal(port.Name, Properties.Settings.Default.LastUsedSerialPort);

            reader.PortClose();
            // No text is typed, so OK takes the name saved by the first dialog.
            Open(null);
            Assert.Equal(port.Name, reader.ComportName);
            Assert.True(reader.ComportIsOpen);

            // An empty name makes the constructor throw, the case Program treats as no port
            // chosen.
            Assert.Throws<NotSupportedException>(() => Open(""));
        }

        [Fact]
        public void PublishesOneReadingFromTwoGoodBlocksWithTheValuesScaled()
        {
            Open(port.Name);
            port.Send(0, "V\t12850", "VS\t-10", "I\t-1520", "CE\t-3400", "SOC\t968", "TTG\t--", "Alarm\tOFF", "Relay\tON");
            port.Send(0, "H1\t-10350", "H4\t4", "H9\t86400");
            Assert.True(WaitFor(() => reading != null));

            Assert.IsType<DateTime>(reading["TimeStamp"]);
            Assert.Equal(12.85, reading["V"]);
            Assert.Equal(-0.01, reading["VS"]);
            Assert.Equal(-1.52, reading["I"]);
            Assert.Equal(-3.4, reading["CE"]);
            Assert.Equal(96.8, reading["SOC"]);
            Assert.Equal(-999999, reading["TTG"]);
            Assert.Equal("OFF", reading["ALARM"]);
            Assert.Equal("ON", reading["RELAY"]);
            Assert.Equal(-10.35, reading["H1"]);
            Assert.Equal(4, reading["H4"]);
            Assert.Equal(86400, reading["H9"]);
            Assert.True(reader.Connected);
        }

        [Fact]
        public void DropsABlockWithAWrongChecksumAndCountsItAsABadFrame()
        {
            // Bytes waiting before the port opens are dropped, so they make no bad frame.
            port.Write("V\t1\r\n");
            Open(port.Name);
            port.Send(0, "V\t12000");
            // One over the right check byte, so this block is dropped and its Relay ON never
            // reaches a reading, leaving RELAY empty.
            port.Send(1, "V\t99999", "Relay\tON");
            Assert.True(WaitFor(() => Field("txtBadFramesSession") == "1"));
            port.Send(0, "V\t12500");
            port.Send(0, "H1\t1000");
            Assert.True(WaitFor(() => reading != null));

            // V comes from the later good block, which replaced 12.0.
            Assert.Equal(12.5, reading["V"]);
            Assert.Equal("", reading["RELAY"]);
            Assert.Equal("3", Field("txtGoodFramesSession"));
            Assert.Equal("1", Field("txtBadFramesSession"));
            Assert.Equal("3", Field("txtGoodFramesTotal"));
            Assert.Equal("1", Field("txtBadFramesTotal"));
        }

        [Fact]
        public void LogsALineWithNoTabWithThatLine()
        {
            Open(port.Name);
            port.Write("NOTAB\r\n");
            Assert.True(WaitFor(() => Field("txtErrorLog").Contains("Current line:NOTAB")));
        }

        [Fact]
        public void ReadsFromTheNewPortAfterPortChangeAndKeepsTheTotals()
        {
            Open(port.Name);
            port.Send(0, "V\t12000");
            port.Send(0, "H1\t1000");
            Assert.True(WaitFor(() => reading != null));

            using (Pty second = new Pty())
            {
                // PortChange shows the dialog again, answered with the second pty's name.
                using (Answering(second.Name))
                    reader.PortChange();
                // Cleared after the change so the wait sees only a reading from the new port.
                reading = null;
                second.Send(0, "V\t13000");
                second.Send(0, "H1\t1000");
                Assert.True(WaitFor(() => reading != null));
                reader.PortClose();
            }
            Assert.Equal(13.0, reading["V"]);
            // Session counts restart with the new port at its two blocks, while the total of 4
            // adds the two from the first port.
            Assert.Equal("2", Field("txtGoodFramesSession"));
            Assert.Equal("4", Field("txtGoodFramesTotal"));
        }

        [Fact]
        public void PortCloseClosesThePort()
        {
            Open(port.Name);
            reader.PortClose();
            // The listener thread clears the open flag only after its wait loop ends, so the flag
            // may still be set right after PortClose returns.
            Assert.True(WaitFor(() => !reader.ComportIsOpen));

            // Dispose closes an open port and waits for its listener.
            SerialPortC serialPort = new SerialPortC(port.Name, 19200, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
            serialPort.Open();
            serialPort.Dispose();
            Assert.False(serialPort.IsOpen);
        }

        [Fact]
        public void DebugWindowHidesOnCloseAndCopiesItsCountsAndLog()
        {
            debugWindow.updateSerialStats(3, 1);
            debugWindow.logError("Port lost");
            debugWindow.Close();
            // Close only hides the window, which Program relies on.
            Assert.False(debugWindow.Visible);

            debugWindow.Show();
            ((Button)debugWindow.Controls.Find("cmdCopyToClipboard", true)[0]).PerformClick();
            string copied = Clipboard.GetText();
            Assert.Contains("Good frames (session): 3", copied);
            Assert.Contains("Bad frames (total):    1", copied);
            Assert.Contains("Port lost", copied);

            // An application exit is not cancelled.
            FormClosingEventArgs exit = new FormClosingEventArgs(CloseReason.ApplicationExitCall, false);
            // OnFormClosing is protected, so it is called through reflection with an exit reason.
            typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(debugWindow, new object[] { exit });
            Assert.False(exit.Cancel);
        }
    }
}
