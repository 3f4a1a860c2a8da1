using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Braratia.BMV602BatteryMonitor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            DebugWindow debugWindow = new DebugWindow();
            ComPortReader reader;
            try
            {
                reader = new ComPortReader(debugWindow);
            }
            catch (NotSupportedException)
            {
                // No port was chosen in the dialog.
                return;
            }

            string[] columns = reader.RecordStructure.Rows.Cast<DataRow>().Select(dr => dr["ColumnName"].ToString()).ToArray();
            Console.WriteLine(String.Join("\t", columns));
            reader.PublishNewReading += (sender, reading) =>
                Console.WriteLine(String.Join("\t", columns.Select(column => reading[column])));
            // Closing the debug window only hides it, so hiding it closes the port and ends the program.
            debugWindow.VisibleChanged += (sender, e) =>
            {
                if (!debugWindow.Visible)
                {
                    reader.PortClose();
                    Application.ExitThread();
                }
            };
            Application.Run(debugWindow);
        }
    }
}
