/*
 * Reads a tab-separated, CRLF-terminated text stream from a serial port and checks each frame with
 * a running byte sum. The fields of good frames are turned into a DataRow and raised through
 * PublishNewReading. The constructor and PortChange ask for a port through a selection dialog,
 * build the schema tables and open the port. The DataReceived handler then assembles lines byte by
 * byte and passes each one to ParseDataLine. Closing is coordinated through the shared
 * blnAboutToClose flag, which the handler checks after each burst of reads, and frame counts and
 * errors go to the supplied DebugWindow.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;


namespace Braratia.BMV602BatteryMonitor
{
  public class ComPortReader
  {
    private static SerialPortC _ActivePort;
    private static string _ComPortName;
    private string TAB;
    /// <summary>
    /// Running sum of every received byte, wrapping at 256; a frame is good when the sum is zero as
    /// its checksum line ends.
    /// </summary>
    private byte _Checksum;
    /// <summary>
    /// Time of the last published reading; Connected compares the time since then with tsTimeOut.
    /// </summary>
    private static DateTime dtmLastSuccess;
    private static TimeSpan tsTimeOut;
    /// <summary>
    /// Set when a close is requested; whichever of the data handler or PortCloseNow runs next
    /// performs the close and clears it.
    /// </summary>
    private static bool blnAboutToClose;
    /// <summary>
    /// Describes each reading column by name, type name, unit and key flag; InitiateDataTable
    /// builds the Readings table from it.
    /// </summary>
    private static DataTable _dtRecordStructure;
    private static DataTable _dtReadings;
    /// <summary>
    /// Reading being filled line by line; it stays null until ParseDataLine first creates it.
    /// </summary>
    private static DataRow _drLastReading;
    private long _GoodFrameCount;
    private long _BadFrameCount;
    /// <summary>
    /// Bytes received since the last CRLF, kept across DataReceived calls.
    /// </summary>
    private string _NextLine;

    public delegate void PublishNewReadingDelegate(
        object sender, DataRow _drLastReading);
    public event PublishNewReadingDelegate
        PublishNewReading;

    private DebugWindow _dbw;



    //Properties

    public bool ComportIsOpen
    {
      get { return _ActivePort.IsOpen; }
    }

    public string ComportName
    {
      get { return _ComPortName; }
      set { _ComPortName = value; }
    }

    public bool Connected
    {
      get
      {
        // True only while the port is open and a reading was published within the timeout. For
        // example, with a 10-second timeout, a reading 12 seconds ago gives false.
        TimeSpan tsSinceLastSuccess = DateTime.Now.Subtract(dtmLastSuccess);
        return tsSinceLastSuccess < tsTimeOut && _ActivePort.IsOpen.Equals(true) ? true : false;
      }
    }

    public DataTable RecordStructure
    {
      get { return _dtRecordStructure; }
    }

    //Public Methods

    public ComPortReader(DebugWindow debugWindow)
    {
      _dbw = debugWindow;
      // The dialog is given this reader and is expected to set ComportName; an empty name after it
      // closes aborts construction.
      Form sps = new SerialPortSelect(this);
      _ComPortName = String.Empty;
      sps.ShowDialog();
      if (String.IsNullOrEmpty(_ComPortName))
        throw new NotSupportedException();

      TAB = Convert.ToString('\t');
      tsTimeOut = new TimeSpan(0, 0, 0, Properties.Settings.Default.ConnectionTimeOutSecs);
      InitiateDataTable();
      InitiateSerialPort();
      // Backdating the last success by one full timeout makes Connected false until the first
      // reading is published.
      dtmLastSuccess = DateTime.Now.Subtract(tsTimeOut);
      _ActivePort.DataReceived += new SerialDataReceivedEventHandler(
          ActPortDataReceived);
    }

    public void PortChange()
    {
      DateTime TimeoutTime = DateTime.Now;
      blnAboutToClose = true;
      // Waits up to one second, pumping UI messages, for the data handler to see the flag and
      // close the port itself; PortCloseNow then closes it if the handler did not.
      while (_ActivePort.IsOpen.Equals(true) && TimeoutTime.AddSeconds(1) > DateTime.Now)
        Application.DoEvents();
      PortCloseNow();

      Form sps = new SerialPortSelect(this);
      sps.ShowDialog();
      if (String.IsNullOrEmpty(_ComPortName))
        throw new NotSupportedException();

      TAB = Convert.ToString('\t');
      tsTimeOut = new TimeSpan(
          0, 0, 0, Properties.Settings.Default.ConnectionTimeOutSecs);

      // The tables are rebuilt only if Readings has no columns; otherwise the existing schema is
      // kept.
      if (_dtReadings.Columns.Count.Equals(0))
        InitiateDataTable();

      // A new port object replaces the old one, and the counters and partial line are reset.
      InitiateSerialPort();
      dtmLastSuccess = DateTime.Now.Subtract(tsTimeOut);
      _dbw.portChanged();
      _ActivePort.DataReceived += new SerialDataReceivedEventHandler(
          ActPortDataReceived);
    }

    public void PortClose()
    {
      blnAboutToClose = true;
      DateTime TimeoutTime = DateTime.Now;
      while (_ActivePort.IsOpen.Equals(true) && TimeoutTime.AddSeconds(1) > DateTime.Now)
        Application.DoEvents();
      PortCloseNow();
    }

    //Private methods

    private void PortCloseNow()
    {
      // When the handler has already closed the port it has also cleared the flag, so this call
      // then does nothing.
      if (blnAboutToClose.Equals(true))
      {
        blnAboutToClose = false;
        if (_ActivePort.IsOpen.Equals(true))
          try
          {
            // The handler is detached before the close so no further reads start, and DoEvents
            // lets pending UI work run first.
            _ActivePort.DataReceived -= new SerialDataReceivedEventHandler(
                ActPortDataReceived);
            Application.DoEvents();
            _ActivePort.Close();
          }
          catch (ObjectDisposedException) { }
      }
    }

    private void InitiateDataTable()
    {
      DataColumn dc;
      DataColumn[] PrimaryKeyColumns = new DataColumn[1];

      // ColumnName is the key, so each column name may appear only once in the schema.
      _dtRecordStructure = new DataTable("RecordStructure");
      dc = new DataColumn("ColumnName", System.Type.GetType("System.String"));
      _dtRecordStructure.Columns.Add(dc);
      PrimaryKeyColumns[0] = dc;
      _dtRecordStructure.PrimaryKey = PrimaryKeyColumns;
      dc = new DataColumn("DataType", System.Type.GetType("System.String"));
      _dtRecordStructure.Columns.Add(dc);
      dc = new DataColumn("Unit", System.Type.GetType("System.String"));
      _dtRecordStructure.Columns.Add(dc);
      dc = new DataColumn("IsKey", System.Type.GetType("System.Boolean"));
      _dtRecordStructure.Columns.Add(dc);
      _dtRecordStructure.Rows.Add(new object[] {  "TimeStamp"    , "DateTime", "", true});
      _dtRecordStructure.Rows.Add(new object[] {  "V"            , "Double", "V", false});
      _dtRecordStructure.Rows.Add(new object[] {  "VS"           , "Double", "V", false});
      _dtRecordStructure.Rows.Add(new object[] {  "I"            , "Double", "A", false});
      _dtRecordStructure.Rows.Add(new object[] {  "CE"           , "Double", "Ah", false });
      _dtRecordStructure.Rows.Add(new object[] {  "SOC"          , "Double", "%", false });
      _dtRecordStructure.Rows.Add(new object[] {  "TTG"          , "Int32", "Minutes", false });
      _dtRecordStructure.Rows.Add(new object[] {  "ALARM"        , "String", "", false });
      _dtRecordStructure.Rows.Add(new object[] {  "RELAY"        , "String", "", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H1"           , "Double", "Ah", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H2"           , "Double", "Ah", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H3"           , "Double", "Ah", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H4"           , "Int32", "", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H5"           , "Int32", "", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H6"           , "Double", "Ah", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H7"           , "Double", "m", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H8"           , "Double", "V", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H9"           , "Int32", "Seconds", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H10"          , "Int32", "", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H11"          , "Int32", "", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H12"          , "Int32", "", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H13"          , "Int32", "", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H14"          , "Int32", "", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H15"          , "Double", "V", false });
      _dtRecordStructure.Rows.Add(new object[] {  "H16"          , "Double", "V", false });

      // Each schema row becomes a typed column, and unknown type names fall back to String.
      // TimeStamp is the only row marked IsKey, so it becomes the primary key.
      _dtReadings = new DataTable("Readings");
      foreach (DataRow dr in _dtRecordStructure.Rows)
      {
        dc = new DataColumn(dr["ColumnName"].ToString());
        switch (dr["DataType"].ToString().ToUpper())
        {
          case "INT32":
            dc.DataType = Type.GetType("System.Int32");
            break;
          case "STRING":
            dc.DataType = Type.GetType("System.String");
            break;
          case "DATETIME":
            dc.DataType = Type.GetType("System.DateTime");
            break;
          case "DOUBLE":
            dc.DataType = Type.GetType("System.Double");
            break;
          default:
            dc.DataType = Type.GetType("System.String");
            break;
        }
        _dtReadings.Columns.Add(dc);
        if (Convert.ToBoolean(dr["IsKey"]))
        {
          PrimaryKeyColumns[0] = dc;
          _dtReadings.PrimaryKey = PrimaryKeyColumns;
        }
      }
    }

    private void InitiateSerialPort()
    {
      // Resetting these drops any half-received frame and counts from a previous port.
      _Checksum = 0;
      _GoodFrameCount = 0;
      _BadFrameCount = 0;
      _NextLine = "";

      try
      {
        blnAboutToClose = false;

        // Unrecognised setting text falls back to no parity and one stop bit.
        Parity sParity;
        switch (Properties.Settings.Default.SerialParity.ToUpper())
        {
          case "EVEN":
            sParity = Parity.Even;
            break;
          case "MARK":
            sParity = Parity.Mark;
            break;
          case "NONE":
            sParity = Parity.None;
            break;
          case "ODD":
            sParity = Parity.Odd;
            break;
          case "SPACE":
            sParity = Parity.Space;
            break;
          default:
            sParity = Parity.None;
            break;
        }
        StopBits sStopBits;
        switch (Properties.Settings.Default.SerialStopBits.ToUpper())
        {
          case "NONE":
            sStopBits = StopBits.None;
            break;
          case "ONE":
            sStopBits = StopBits.One;
            break;
          case "ONEPOINTFIVE":
            sStopBits = StopBits.OnePointFive;
            break;
          case "TWO":
            sStopBits = StopBits.Two;
            break;
          default:
            sStopBits = StopBits.One;
            break;
        }

        _ActivePort = new SerialPortC(
            _ComPortName, Properties.Settings.Default.SerialBaudRate,
            sParity,
            Properties.Settings.Default.SerialDataBits,
            sStopBits);
        // The 100 ms timeout bounds each read, and the handler ignores TimeoutException. The
        // handler also uses the CRLF NewLine to split lines.
        _ActivePort.ReadTimeout = 100;
        _ActivePort.NewLine = "\r\n";
        _ActivePort.Open();
        // Bytes buffered before the open are dropped, so parsing starts with newly received data.
        _ActivePort.DiscardInBuffer();
      }
      catch (Exception ex)
      {
        // Failures are only shown, not rethrown, so the caller continues with a port that may not
        // be open.
        MessageBox.Show(
            ex.Message, "Warning",
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning);
      }
    }

    private void NewRow()
    {
      // Strings start empty and numbers start at zero. The DateTime column is left null, which
      // ParseDataLine reads as an empty string meaning the row has no timestamp yet.
      _drLastReading = _dtReadings.NewRow();
      foreach (DataRow dr in _dtRecordStructure.Rows)
      {
        switch (dr["DataType"].ToString().ToUpper())
        {
          case "STRING":
            _drLastReading[dr["ColumnName"].ToString()] = "";
            break;
          case "DATETIME":
            break;
          default:
            _drLastReading[dr["ColumnName"].ToString()] = 0;
            break;
        }
      }
    }

    private void ParseDataLine(string LineIn)
    {
      string Line;
      string sColumn;
      bool blnPublish = false;

      if (_drLastReading == null)
        NewRow();

      // Lines of two characters or fewer are ignored.
      if (LineIn != null && LineIn.Length > 2)
      {
        Line = LineIn;
        if (Line.StartsWith("Checksum"))
        {
          // A zero sum counts a good frame. A nonzero sum resets the sum, discards the partly
          // filled row and counts a bad frame without publishing.
          if (_Checksum == 0)
            _GoodFrameCount++;
          else
          {
            _Checksum = 0;
            NewRow();
            _BadFrameCount++;
            _dbw.updateSerialStats(_GoodFrameCount, _BadFrameCount);
            return;
          }
          _dbw.updateSerialStats(_GoodFrameCount, _BadFrameCount);
          // A row with no timestamp is only stamped here; the next good frame publishes it. So
          // after each publish, one good frame stamps the fresh row, and its fields are
          // overwritten by the following frame before that frame publishes.
          if (_drLastReading["TimeStamp"].ToString().Length == 0)
            _drLastReading["TimeStamp"] = DateTime.Now;
          else
          {
            blnPublish = true;
            dtmLastSuccess = DateTime.Now;
          }
        }

        // The label is the text before the first tab. A line with no tab makes Substring throw
        // here, outside the try, so nothing is stored and the handler logs the exception.
        sColumn = Line.Substring(0, Line.IndexOf(TAB)).ToUpper();

        try
        {
          switch (sColumn)
          {
            // These values are sent as whole thousandths, for example "12850" becomes 12.85.
            case "V":
            case "VS":
            case "I":
              _drLastReading[sColumn] =
                  Convert.ToInt32(Line.Substring(Line.IndexOf(TAB) + 1)) / 1000.0;
              break;
            case "CE":
            case "SOC":
            case "TTG":
              // A value containing "--" is stored as -999999. Otherwise CE is divided by 1000 and
              // SOC by 10, for example 987 becomes 98.7; TTG stays in whole minutes.
              if (Line.Substring(Line.IndexOf(TAB) + 1).Contains("--"))
              {
                _drLastReading[sColumn] = -999999;
              }
              else
              {
                double val = Convert.ToInt32(Line.Substring(Line.IndexOf(TAB) + 1));
                if (sColumn.Equals("CE"))
                  val /= 1000.0;
                else if (sColumn.Equals("SOC"))
                  val /= 10.0;
                _drLastReading[sColumn] = val;
              }
              break;

            case "ALARM":
            case "RELAY":
              _drLastReading[sColumn] = Line.Substring(Line.IndexOf(TAB) + 1);
              break;

            case "H1":
            case "H2":
            case "H3":
            case "H6":
            case "H7":
            case "H8":
            case "H15":
            case "H16":
              // These values are scaled by 1/1000 as doubles, for example "-52345" becomes
              // -52.345.
              _drLastReading[sColumn] =
                  Convert.ToDouble((Line.Substring(Line.IndexOf(TAB) + 1))) / 1000.0;
              break;

            case "H4":
            case "H5":
            case "H9":
            case "H10":
            case "H11":
            case "H12":
            case "H13":
            case "H14":
              _drLastReading[sColumn] = Convert.ToInt32((Line.Substring(Line.IndexOf(TAB) + 1)));
              break;

            // Unknown labels, including Checksum itself, are ignored.
            default:
              break;
          }
        }
        finally
        {
          // Only a good checksum line on an already stamped row sets blnPublish.
          if (blnPublish)
          {
            // Subscribers get the row before it is added to the table.
            PublishNewReading(
              this, _drLastReading);   //This method broadcasts the new reading to all subscribers

            // The row is added and the table is cleared at once, so Readings never keeps more than
            // this one row. Adding it still enforces the column types and the TimeStamp key, and a
            // fresh row then starts the next frame.
            _dtReadings.Rows.Add(_drLastReading);
            _dtReadings.AcceptChanges();
            _dtReadings.Clear();
            _dtReadings.AcceptChanges();
            _drLastReading = null;
            NewRow();
          }
        }
      }
    }

    //Delegates and event handlers

    private void ActPortDataReceived(
        object sender, SerialDataReceivedEventArgs e)
    {
      string thisLine = "";
      try
      {
        if (_ActivePort.IsOpen.Equals(true))
        {
          while (_ActivePort.BytesToRead != 0)
          {
            // Every byte, CR and LF included, goes into the checksum. Each byte is appended as one
            // char without text decoding.
            byte b = (byte)_ActivePort.ReadByte();
            _Checksum += b;
            _NextLine += (char)b;
            if (_NextLine.EndsWith(_ActivePort.NewLine))
            {
              // The CRLF terminator is stripped before parsing, so ParseDataLine sees only the
              // line's text.
              _NextLine = _NextLine.Substring
                  (0, _NextLine.Length - (_ActivePort.NewLine).Length);
              try
              {
                ParseDataLine(_NextLine);
              }
              finally
              {
                // thisLine keeps the last processed line for the error message, even when parsing
                // threw.
                thisLine = _NextLine;
                _NextLine = "";
              }
            }
          }
        }
      }
      catch (System.TimeoutException) { }
      catch (Exception ex)
      {
        // The message shows the last completed line, or the partial line if none completed in this
        // call, followed by the stack trace.
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(ex.Message);
        sb.AppendLine();
        sb.Append("Current line:");
        if (thisLine.Equals(""))
          sb.AppendLine(_NextLine);
        else
          sb.AppendLine(thisLine);
        sb.AppendLine();
        sb.AppendLine(ex.StackTrace);
        _dbw.logError(sb.ToString());
      }

      // Closing here, after the read loop, happens between reads; it clears the flag and ends the
      // one-second wait in PortClose and PortChange.
      if (blnAboutToClose.Equals(true))
        PortCloseNow();
    }
  }
}
