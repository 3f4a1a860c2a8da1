namespace Braratia.BMV602BatteryMonitor
{
    partial class DebugWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebugWindow));
            this.txtGoodFramesSession = new System.Windows.Forms.TextBox();
            this.txtBadFramesSession = new System.Windows.Forms.TextBox();
            this.lblGoodFramesSession = new System.Windows.Forms.Label();
            this.grpSerialStats = new System.Windows.Forms.GroupBox();
            this.grpSerialStatsTotal = new System.Windows.Forms.GroupBox();
            this.txtBadFramesTotal = new System.Windows.Forms.TextBox();
            this.txtGoodFramesTotal = new System.Windows.Forms.TextBox();
            this.lblBadFramesTotal = new System.Windows.Forms.Label();
            this.lblGoodFramesTotal = new System.Windows.Forms.Label();
            this.grpSerialStatsSession = new System.Windows.Forms.GroupBox();
            this.lblBadFramesSession = new System.Windows.Forms.Label();
            this.grpErrorLog = new System.Windows.Forms.GroupBox();
            this.txtErrorLog = new System.Windows.Forms.TextBox();
            this.cmdCopyToClipboard = new System.Windows.Forms.Button();
            this.grpSerialStats.SuspendLayout();
            this.grpSerialStatsTotal.SuspendLayout();
            this.grpSerialStatsSession.SuspendLayout();
            this.grpErrorLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtGoodFramesSession
            // 
            this.txtGoodFramesSession.Location = new System.Drawing.Point(86, 18);
            this.txtGoodFramesSession.Name = "txtGoodFramesSession";
            this.txtGoodFramesSession.ReadOnly = true;
            this.txtGoodFramesSession.Size = new System.Drawing.Size(88, 20);
            this.txtGoodFramesSession.TabIndex = 0;
            this.txtGoodFramesSession.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBadFramesSession
            // 
            this.txtBadFramesSession.Location = new System.Drawing.Point(86, 48);
            this.txtBadFramesSession.Name = "txtBadFramesSession";
            this.txtBadFramesSession.ReadOnly = true;
            this.txtBadFramesSession.Size = new System.Drawing.Size(88, 20);
            this.txtBadFramesSession.TabIndex = 1;
            this.txtBadFramesSession.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblGoodFramesSession
            // 
            this.lblGoodFramesSession.AutoSize = true;
            this.lblGoodFramesSession.Location = new System.Drawing.Point(6, 25);
            this.lblGoodFramesSession.Name = "lblGoodFramesSession";
            this.lblGoodFramesSession.Size = new System.Drawing.Size(67, 13);
            this.lblGoodFramesSession.TabIndex = 2;
            this.lblGoodFramesSession.Text = "Good frames";
            // 
            // grpSerialStats
            // 
            this.grpSerialStats.Controls.Add(this.grpSerialStatsTotal);
            this.grpSerialStats.Controls.Add(this.grpSerialStatsSession);
            this.grpSerialStats.Location = new System.Drawing.Point(2, 8);
            this.grpSerialStats.Name = "grpSerialStats";
            this.grpSerialStats.Size = new System.Drawing.Size(388, 111);
            this.grpSerialStats.TabIndex = 3;
            this.grpSerialStats.TabStop = false;
            this.grpSerialStats.Text = "Serial port statistics";
            // 
            // grpSerialStatsTotal
            // 
            this.grpSerialStatsTotal.Controls.Add(this.txtBadFramesTotal);
            this.grpSerialStatsTotal.Controls.Add(this.txtGoodFramesTotal);
            this.grpSerialStatsTotal.Controls.Add(this.lblBadFramesTotal);
            this.grpSerialStatsTotal.Controls.Add(this.lblGoodFramesTotal);
            this.grpSerialStatsTotal.Location = new System.Drawing.Point(197, 19);
            this.grpSerialStatsTotal.Name = "grpSerialStatsTotal";
            this.grpSerialStatsTotal.Size = new System.Drawing.Size(182, 80);
            this.grpSerialStatsTotal.TabIndex = 1;
            this.grpSerialStatsTotal.TabStop = false;
            this.grpSerialStatsTotal.Text = "Total";
            // 
            // txtBadFramesTotal
            // 
            this.txtBadFramesTotal.Location = new System.Drawing.Point(86, 48);
            this.txtBadFramesTotal.Name = "txtBadFramesTotal";
            this.txtBadFramesTotal.ReadOnly = true;
            this.txtBadFramesTotal.Size = new System.Drawing.Size(88, 20);
            this.txtBadFramesTotal.TabIndex = 3;
            this.txtBadFramesTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtGoodFramesTotal
            // 
            this.txtGoodFramesTotal.Location = new System.Drawing.Point(86, 18);
            this.txtGoodFramesTotal.Name = "txtGoodFramesTotal";
            this.txtGoodFramesTotal.ReadOnly = true;
            this.txtGoodFramesTotal.Size = new System.Drawing.Size(88, 20);
            this.txtGoodFramesTotal.TabIndex = 2;
            this.txtGoodFramesTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBadFramesTotal
            // 
            this.lblBadFramesTotal.AutoSize = true;
            this.lblBadFramesTotal.Location = new System.Drawing.Point(20, 51);
            this.lblBadFramesTotal.Name = "lblBadFramesTotal";
            this.lblBadFramesTotal.Size = new System.Drawing.Size(60, 13);
            this.lblBadFramesTotal.TabIndex = 1;
            this.lblBadFramesTotal.Text = "Bad frames";
            // 
            // lblGoodFramesTotal
            // 
            this.lblGoodFramesTotal.AutoSize = true;
            this.lblGoodFramesTotal.Location = new System.Drawing.Point(10, 21);
            this.lblGoodFramesTotal.Name = "lblGoodFramesTotal";
            this.lblGoodFramesTotal.Size = new System.Drawing.Size(70, 13);
            this.lblGoodFramesTotal.TabIndex = 0;
            this.lblGoodFramesTotal.Text = "Good Frames";
            // 
            // grpSerialStatsSession
            // 
            this.grpSerialStatsSession.Controls.Add(this.lblBadFramesSession);
            this.grpSerialStatsSession.Controls.Add(this.txtGoodFramesSession);
            this.grpSerialStatsSession.Controls.Add(this.lblGoodFramesSession);
            this.grpSerialStatsSession.Controls.Add(this.txtBadFramesSession);
            this.grpSerialStatsSession.Location = new System.Drawing.Point(9, 19);
            this.grpSerialStatsSession.Name = "grpSerialStatsSession";
            this.grpSerialStatsSession.Size = new System.Drawing.Size(182, 80);
            this.grpSerialStatsSession.TabIndex = 0;
            this.grpSerialStatsSession.TabStop = false;
            this.grpSerialStatsSession.Text = "Since port was opened";
            // 
            // lblBadFramesSession
            // 
            this.lblBadFramesSession.AutoSize = true;
            this.lblBadFramesSession.Location = new System.Drawing.Point(13, 51);
            this.lblBadFramesSession.Name = "lblBadFramesSession";
            this.lblBadFramesSession.Size = new System.Drawing.Size(60, 13);
            this.lblBadFramesSession.TabIndex = 3;
            this.lblBadFramesSession.Text = "Bad frames";
            // 
            // grpErrorLog
            // 
            this.grpErrorLog.Controls.Add(this.txtErrorLog);
            this.grpErrorLog.Location = new System.Drawing.Point(2, 125);
            this.grpErrorLog.Name = "grpErrorLog";
            this.grpErrorLog.Size = new System.Drawing.Size(388, 282);
            this.grpErrorLog.TabIndex = 4;
            this.grpErrorLog.TabStop = false;
            this.grpErrorLog.Text = "Error log";
            // 
            // txtErrorLog
            // 
            this.txtErrorLog.Location = new System.Drawing.Point(9, 19);
            this.txtErrorLog.Multiline = true;
            this.txtErrorLog.Name = "txtErrorLog";
            this.txtErrorLog.ReadOnly = true;
            this.txtErrorLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtErrorLog.Size = new System.Drawing.Size(370, 254);
            this.txtErrorLog.TabIndex = 0;
            // 
            // cmdCopyToClipboard
            // 
            this.cmdCopyToClipboard.Location = new System.Drawing.Point(285, 413);
            this.cmdCopyToClipboard.Name = "cmdCopyToClipboard";
            this.cmdCopyToClipboard.Size = new System.Drawing.Size(105, 23);
            this.cmdCopyToClipboard.TabIndex = 5;
            this.cmdCopyToClipboard.Text = "Copy to clipboard";
            this.cmdCopyToClipboard.UseVisualStyleBackColor = true;
            this.cmdCopyToClipboard.Click += new System.EventHandler(this.cmdCopyToClipboard_Click);
            // 
            // DebugWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(393, 440);
            this.Controls.Add(this.cmdCopyToClipboard);
            this.Controls.Add(this.grpErrorLog);
            this.Controls.Add(this.grpSerialStats);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DebugWindow";
            this.Text = "DebugWindow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DebugWindow_FormClosing);
            this.grpSerialStats.ResumeLayout(false);
            this.grpSerialStatsTotal.ResumeLayout(false);
            this.grpSerialStatsTotal.PerformLayout();
            this.grpSerialStatsSession.ResumeLayout(false);
            this.grpSerialStatsSession.PerformLayout();
            this.grpErrorLog.ResumeLayout(false);
            this.grpErrorLog.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox txtGoodFramesSession;
        private System.Windows.Forms.TextBox txtBadFramesSession;
        private System.Windows.Forms.Label lblGoodFramesSession;
        private System.Windows.Forms.GroupBox grpSerialStats;
        private System.Windows.Forms.GroupBox grpSerialStatsTotal;
        private System.Windows.Forms.GroupBox grpSerialStatsSession;
        private System.Windows.Forms.TextBox txtBadFramesTotal;
        private System.Windows.Forms.TextBox txtGoodFramesTotal;
        private System.Windows.Forms.Label lblBadFramesTotal;
        private System.Windows.Forms.Label lblGoodFramesTotal;
        private System.Windows.Forms.Label lblBadFramesSession;
        private System.Windows.Forms.GroupBox grpErrorLog;
        private System.Windows.Forms.TextBox txtErrorLog;
        private System.Windows.Forms.Button cmdCopyToClipboard;
    }
}
