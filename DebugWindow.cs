/*
 * Shows counts of good and bad serial frames, both for the current port session and summed over
 * every session, alongside a timestamped error log that can be copied to the clipboard.
 * updateSerialStats and logError can be called from any thread and hop onto the UI thread before
 * touching controls. portChanged folds the current session counts into the past-session sums. The
 * session counts are then kept until the next updateSerialStats call replaces them.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Braratia.BMV602BatteryMonitor
{
    public partial class DebugWindow : Form
    {
        /// <summary>
        /// Past-session fields only grow through portChanged; each displayed total is the past
        /// value plus the matching this-session value.
        /// </summary>
        private long goodFramesPastSessions;
        private long goodFramesThisSession;
        private long badFramesPastSessions;
        private long badFramesThisSession;

        public DebugWindow()
        {
            InitializeComponent();

            goodFramesPastSessions = 0;
            goodFramesThisSession = 0;
            badFramesPastSessions = 0;
            badFramesThisSession = 0;
        }

        public void portChanged()
        {
            // Example: with 100 past and 40 session good frames, past becomes 140, and a later
            // update of 5 shows 5 for the session and 145 in total.
            goodFramesPastSessions += goodFramesThisSession;
            badFramesPastSessions += badFramesThisSession;
        }

        private delegate void updateSerialStatsCallback(long goodFrames, long badFrames);
        public void updateSerialStats(long goodFrames, long badFrames)
        {
            // Invoke blocks the caller until the UI thread has run this same method with the same
            // arguments.
            if (this.InvokeRequired)
            {
                updateSerialStatsCallback d = new updateSerialStatsCallback(updateSerialStats);
                this.Invoke(d, new object[] { goodFrames, badFrames });
            }
            else
            {
                // The incoming values replace the session counts rather than add to them, so
                // callers pass running counts for the current port.
                goodFramesThisSession = goodFrames;
                badFramesThisSession = badFrames;

                txtGoodFramesSession.Text = goodFramesThisSession.ToString();
                txtGoodFramesTotal.Text = (goodFramesPastSessions + goodFramesThisSession).ToString();
                txtBadFramesSession.Text = badFramesThisSession.ToString();
                txtBadFramesTotal.Text = (badFramesPastSessions + badFramesThisSession).ToString();
            }
        }

        private delegate void logErrorCallback(string message);
        public void logError(string message)
        {
            if(this.InvokeRequired)
            {
                logErrorCallback d = new logErrorCallback(logError);
                this.Invoke(d, new object[] { message });
            }
            else
            {
                // The whole text is rebuilt on every call, and the log is never trimmed.
                StringBuilder messageLog = new StringBuilder();
                messageLog.Append(txtErrorLog.Text);
                // Local time, day-month-year with a 24-hour clock.
                messageLog.AppendLine(String.Format("{0:dd-MM-yyyy HH:mm:ss}", DateTime.Now));
                messageLog.AppendLine();
                messageLog.AppendLine(message);
                messageLog.AppendLine();

                txtErrorLog.Text = messageLog.ToString();
            }
        }

        private void DebugWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling and hiding a user's close keeps this instance alive, so the counters and the
            // log survive until the window is shown again. An application exit or a shutdown closes it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        private void cmdCopyToClipboard_Click(object sender, EventArgs e)
        {
            StringBuilder statsString = new StringBuilder();

            // The report reads the text boxes, so it matches what is on screen.
            statsString.AppendLine("Good frames (session): " + txtGoodFramesSession.Text);
            statsString.AppendLine("Bad frames (session):  " + txtBadFramesSession.Text);
            statsString.AppendLine();
            statsString.AppendLine("Good frames (total):   " + txtGoodFramesTotal.Text);
            statsString.AppendLine("Bad frames (total):    " + txtBadFramesTotal.Text);
            statsString.AppendLine();
            statsString.Append(txtErrorLog.Text);

            Clipboard.SetText(statsString.ToString());
        }
    }
}
