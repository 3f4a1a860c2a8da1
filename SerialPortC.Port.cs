using System;

namespace Braratia.BMV602BatteryMonitor
{
	public partial class SerialPortC
	{
		#region methods


		public unsafe void Open()
		{
			// GENERIC_READ | GENERIC_WRITE, no sharing, OPEN_EXISTING, FILE_FLAG_OVERLAPPED.
			this.hCom = Module1.CreateFileW(this._portName, 0xC0000000, 0, null, 3, 0x40000000, null);
			if (this.hCom == (void*)-1)
			{
				throw new System.IO.IOException("The port '" + this._portName + "' does not exist.");
			}
			_DCB dcb;
			dcb.BaudRate = (uint)this._baudRate;
			dcb.ByteSize = (byte)this._dataBits;
			dcb.Parity = (byte)this._parity;
			// The DCB's StopBits 0, 1 and 2 stand for one, one and a half and two stop bits.
			dcb.StopBits = (byte)(this._stopBits == System.IO.Ports.StopBits.Two ? 2 : this._stopBits == System.IO.Ports.StopBits.OnePointFive ? 1 : 0);
			_COMMTIMEOUTS timeouts;
			timeouts.ReadTotalTimeoutConstant = (uint)this._readTimeout;
			if (Module1.SetCommState(this.hCom, &dcb) == 0 || Module1.SetCommTimeouts(this.hCom, &timeouts) == 0)
			{
				Module1.CloseHandle(this.hCom);
				throw new System.IO.IOException("The port '" + this._portName + "' does not take its settings.");
			}
			this.ov = (_OVERLAPPED*)Module1.@new((uint)sizeof(_OVERLAPPED));
			this.ov->hEvent = this.ovHandle;
			this._IsOpen = true;
			this.listenerStart();
		}

		public unsafe int BytesToRead
		{
			get
			{
				_COMSTAT stat;
				Module1.ClearCommError(this.hCom, null, &stat);
				return (int)stat.cbInQue;
			}
		}

		public unsafe int ReadByte()
		{
			byte b;
			uint read;
			if (Module1.ReadFile(this.hCom, &b, 1, &read, this.ov) == 0)
			{
				throw new System.IO.IOException();
			}
			// Open set ReadTimeout as the port's read timeout: a read that ran out of time read nothing.
			if (read == 0)
			{
				throw new System.TimeoutException();
			}
			return b;
		}

		private unsafe void listenThread()
		{
			// Every 10 ms until Close signals threadEnd, bytes waiting raise DataReceived; then the port
			// handle is closed and ov freed.
			while (Module1.WaitForSingleObject(this.threadEnd, 10) != 0)
			{
				if (this.BytesToRead > 0)
				{
					this.raise_DataReceived(this, null);
				}
			}
			Module1.CloseHandle(this.hCom);
			Module1.delete(this.ov);
			this._IsOpen = false;
		}

		#endregion
	}
}
