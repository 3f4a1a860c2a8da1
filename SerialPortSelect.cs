/*
 * Lets the user pick a listed serial port or type any name, starting from the last one saved; OK
 * writes the name into the given ComPortReader and saves it before closing.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace Braratia.BMV602BatteryMonitor
{
    public partial class SerialPortSelect : Form
    {
        private ComPortReader comPortReader;

        public SerialPortSelect(ComPortReader reader)
        {
            InitializeComponent();

            comPortReader = reader;
            // Pseudo terminals and links are not listed, so a port name can also be typed.
            cboPortName.Items.AddRange(SerialPort.GetPortNames());
            cboPortName.Text = Properties.Settings.Default.LastUsedSerialPort;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            comPortReader.ComportName = cboPortName.Text;
            Properties.Settings.Default.LastUsedSerialPort = cboPortName.Text;
            // Saved so the next dialog, even in a later run, starts from this name.
            Properties.Settings.Default.Save();
            this.Close();
        }
    }
}
