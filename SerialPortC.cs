/*
 * Wraps a Win32 serial port behind a surface shaped like System.IO.Ports.SerialPort. The
 * constructor stores the line settings and creates two unsignaled events: one for overlapped I/O
 * and one that ends the listener. listenerStart runs listenThread on a background thread. Close
 * and listenerStop signal threadEnd and drop the thread reference, so a later start creates a new
 * thread. DataReceived handlers are called through raise_DataReceived. Dispose closes an open
 * port, waits until IsOpen turns false, then closes both events.
 */
using System;
using System.Collections.Generic;

namespace Braratia.BMV602BatteryMonitor
{
	public partial class SerialPortC : IDisposable
	{
		#region methods


		private string _newLine;
		private string _portName;
		private System.IO.Ports.SerialDataReceivedEventHandler _dataReceived;
		private int _readTimeout;
		private int _baudRate;
		private System.IO.Ports.Parity _parity;
		private int _dataBits;
		private System.IO.Ports.StopBits _stopBits;

		/// <summary>
		/// thread is null before any listener starts and after Close or listenerStop, which is what
		/// lets listenerStart create a fresh thread.
		/// </summary>
		private System.Threading.Thread thread;
		private bool _IsOpen;
		private unsafe void *threadEnd;
		private unsafe void *hCom;
		private unsafe void *ovHandle;
		private unsafe _OVERLAPPED *ov;
	
		// Methods
		public unsafe SerialPortC(string portName, int baudRate, System.IO.Ports.Parity parity, int dataBits, System.IO.Ports.StopBits stopBits)
		{
            this._IsOpen = false;
            this._portName = portName;
            this._newLine = "\r\n";
            this._baudRate = baudRate;
            this._parity = parity;
            this._dataBits = dataBits;
            this._stopBits = stopBits;
            // CreateEventW(0, 1, 0, 0) makes an unnamed manual-reset event that starts unsignaled
            // and stays signaled once set until ResetEvent.
            ovHandle = Module1.CreateEventW(0, 1, 0, 0);
            this.threadEnd = Module1.CreateEventW(0, 1, 0, 0);
        }

		private unsafe void closeHandles()
		{
			// Only the two events are closed here; the port handle hCom is left alone.
			Module1.CloseHandle(this.ovHandle);
			Module1.CloseHandle(this.threadEnd);
		}

		
		// Properties
		public bool IsOpen
		{
			get
			{
				return this._IsOpen;
			}
		}

		public string NewLine
		{
			set
			{
				this._newLine = value;
			}
			get
			{
				return this._newLine;
			}
		}

		public string PortName
		{
			set
			{
				this._portName = value;
			}
			get
			{
				return this._portName;
			}
		}

		public event System.IO.Ports.SerialDataReceivedEventHandler DataReceived
		{
			// Synchronized locks on this instance, so concurrent adds and removes can't lose each
			// other's handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this._dataReceived = (System.IO.Ports.SerialDataReceivedEventHandler)global::System.Delegate.Combine(this._dataReceived, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this._dataReceived = (System.IO.Ports.SerialDataReceivedEventHandler)global::System.Delegate.Remove(this._dataReceived, value);
			}
		}

		protected void raise_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
		{
			// Copying the delegate first means a handler removed on another thread after the null
			// check can't turn the call into a null invocation.
			System.IO.Ports.SerialDataReceivedEventHandler handler = this._dataReceived;
			if (handler == null)
			{
				return;
			}
			else
			{
				handler(sender, e);
			}
		}

		public unsafe void Close()
		{
			if (!this._IsOpen)
			{
				// Closing a port that is not open throws instead of signaling the listener.
				throw new System.InvalidOperationException();
			}
			// The listener may still be reading through ov, so it frees ov when it ends, as it closes
			// the port handle.
			Module1.SetEvent(this.threadEnd);
			this.thread = null;
		}

		public unsafe void DiscardInBuffer()
		{
			// 8 is PURGE_RXCLEAR: only the input queue is emptied.
			Module1.PurgeComm(this.hCom, 8);
		}

		public int ReadTimeout
		{
			set
			{
				// The value is only stored here, and the field is 0 until set.
				this._readTimeout = value;
			}
			get
			{
				return this._readTimeout;
			}
		}

		private unsafe void listenerStart()
		{
			if (this.thread == null)
			{
				// The event is manual-reset and stays set after a Close, so it is cleared first;
				// otherwise the new listener would see the old signal at once.
				Module1.ResetEvent(this.threadEnd);
				this.thread = new global::System.Threading.Thread(new global::System.Threading.ThreadStart(this.listenThread));
				this.thread.IsBackground = true;
				this.thread.Start();
			}
		}

		private unsafe void listenerStop()
		{
			Module1.SetEvent(this.threadEnd);
			this.thread = null;
		}

		protected virtual unsafe void Dispose(bool disposing)
		{
			if (disposing)
			{
				// An open port is closed and its listener waited for, since the listener waits on
				// threadEnd until it ends.
				if (this._IsOpen)
				{
					this.Close();
					// Close only signals, so this loop polls every 10 ms and ends only once
					// _IsOpen becomes false.
					while (this._IsOpen)
						System.Threading.Thread.Sleep(10);
				}
				Module1.CloseHandle(this.ovHandle);
				Module1.CloseHandle(this.threadEnd);
				return;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			global::System.GC.SuppressFinalize(this);
		}
		

        #endregion


        #region fields

		/// <summary>
		/// -1 is the same no-timeout value that System.IO.Ports.SerialPort uses.
		/// </summary>
		public static int InfiniteTimeout = -1;
		#endregion
	}
}
