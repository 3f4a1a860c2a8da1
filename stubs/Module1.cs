// Stand-in for the Windows kernel32 calls and the C++ new/delete that SerialPortC makes, which this
// machine lacks. It is not kernel32: it holds only what SerialPortC calls. Events are managed wait
// handles; the port work is handed on to Mono's serial helper in libMonoPosixHelper.
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;

namespace Braratia.BMV602BatteryMonitor
{
	public unsafe struct _OVERLAPPED
	{
		public void* hEvent;
	}

	public struct _DCB
	{
		public uint BaudRate;
		public byte ByteSize;
		public byte Parity;
		public byte StopBits;
	}

	public struct _COMMTIMEOUTS
	{
		public uint ReadTotalTimeoutConstant;
	}

	public struct _COMSTAT
	{
		public uint cbInQue;
	}

	internal static unsafe class Module1
	{
		// A handle is a GCHandle on an EventWaitHandle or on the CommFile of an open port.
		private class CommFile
		{
			public int fd;
			public int readTimeout;
		}

		[DllImport("MonoPosixHelper")]
		private static extern int open_serial(string devfile);
		[DllImport("MonoPosixHelper")]
		private static extern bool set_attributes(int fd, int baudRate, Parity parity, int dataBits, StopBits stopBits, Handshake handshake);
		[DllImport("MonoPosixHelper")]
		private static extern int poll_serial(int fd, out int error, int timeout);
		[DllImport("MonoPosixHelper")]
		private static extern int read_serial(int fd, byte* buffer, int offset, int count);
		[DllImport("MonoPosixHelper")]
		private static extern int get_bytes_in_buffer(int fd, bool input);
		[DllImport("MonoPosixHelper")]
		private static extern int discard_buffer(int fd, bool input);
		[DllImport("MonoPosixHelper")]
		private static extern int close_serial(int fd);

		private static void* NewHandle(object target)
		{
			return (void*)GCHandle.ToIntPtr(GCHandle.Alloc(target));
		}

		private static object Target(void* handle)
		{
			return GCHandle.FromIntPtr((IntPtr)handle).Target;
		}

		public static void* CreateEventW(int eventAttributes, int manualReset, int initialState, int name)
		{
			return NewHandle(new EventWaitHandle(initialState != 0, manualReset != 0 ? EventResetMode.ManualReset : EventResetMode.AutoReset));
		}

		public static int SetEvent(void* hEvent)
		{
			return ((EventWaitHandle)Target(hEvent)).Set() ? 1 : 0;
		}

		public static int ResetEvent(void* hEvent)
		{
			return ((EventWaitHandle)Target(hEvent)).Reset() ? 1 : 0;
		}

		// Returns WAIT_OBJECT_0 (0) once the event is signaled, or WAIT_TIMEOUT (258).
		public static uint WaitForSingleObject(void* handle, uint milliseconds)
		{
			return ((WaitHandle)Target(handle)).WaitOne((int)milliseconds) ? 0u : 258u;
		}

		public static int CloseHandle(void* handle)
		{
			GCHandle gcHandle = GCHandle.FromIntPtr((IntPtr)handle);
			CommFile port = gcHandle.Target as CommFile;
			if (port != null)
				close_serial(port.fd);
			else
				((WaitHandle)gcHandle.Target).Close();
			gcHandle.Free();
			return 1;
		}

		public static void* @new(uint size)
		{
			return (void*)Marshal.AllocHGlobal((int)size);
		}

		public static void delete(void* block)
		{
			Marshal.FreeHGlobal((IntPtr)block);
		}

		// Opens the port for reading and writing whatever the access, share and flag arguments say;
		// returns INVALID_HANDLE_VALUE (-1) where it cannot be opened.
		public static void* CreateFileW(string fileName, uint desiredAccess, uint shareMode, void* securityAttributes, uint creationDisposition, uint flagsAndAttributes, void* templateFile)
		{
			int fd = open_serial(fileName);
			if (fd < 0)
				return (void*)-1;
			CommFile port = new CommFile();
			port.fd = fd;
			return NewHandle(port);
		}

		public static int SetCommState(void* hFile, _DCB* dcb)
		{
			// The DCB's StopBits 0, 1 and 2 stand for one, one and a half and two stop bits.
			StopBits[] stopBits = { StopBits.One, StopBits.OnePointFive, StopBits.Two };
			CommFile port = (CommFile)Target(hFile);
			return set_attributes(port.fd, (int)dcb->BaudRate, (Parity)dcb->Parity, dcb->ByteSize, stopBits[dcb->StopBits], Handshake.None) ? 1 : 0;
		}

		public static int SetCommTimeouts(void* hFile, _COMMTIMEOUTS* timeouts)
		{
			((CommFile)Target(hFile)).readTimeout = (int)timeouts->ReadTotalTimeoutConstant;
			return 1;
		}

		// Only the count of bytes waiting is reported; errors is not written and may be null.
		public static int ClearCommError(void* hFile, uint* errors, _COMSTAT* stat)
		{
			int waiting = get_bytes_in_buffer(((CommFile)Target(hFile)).fd, true);
			stat->cbInQue = waiting < 0 ? 0 : (uint)waiting;
			return waiting < 0 ? 0 : 1;
		}

		// PURGE_RXCLEAR (8) empties the input queue, otherwise the output queue is emptied.
		public static int PurgeComm(void* hFile, uint flags)
		{
			return discard_buffer(((CommFile)Target(hFile)).fd, (flags & 8) != 0) == 0 ? 1 : 0;
		}

		// The read completes before it returns: it waits up to the port's ReadTotalTimeoutConstant
		// for bytes, reads those waiting (none where the time ran out) and signals the event of the
		// OVERLAPPED.
		public static int ReadFile(void* hFile, byte* buffer, uint numberOfBytesToRead, uint* numberOfBytesRead, _OVERLAPPED* overlapped)
		{
			CommFile port = (CommFile)Target(hFile);
			int error;
			int read = poll_serial(port.fd, out error, port.readTimeout) > 0 ? read_serial(port.fd, buffer, 0, (int)numberOfBytesToRead) : 0;
			*numberOfBytesRead = read < 0 ? 0 : (uint)read;
			SetEvent(overlapped->hEvent);
			return read < 0 ? 0 : 1;
		}
	}
}
