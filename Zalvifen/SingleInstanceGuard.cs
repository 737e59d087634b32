/*
 * Detects a running copy through a named event. The first instance creates the event and a
 * background thread that waits on it, while later instances open the existing event and call
 * Signal, which makes that thread invoke RestoreRequested on the form given to SetCallback.
 */
using Zalvifen;
using System;
using System.Windows.Forms;
using System.Threading;

namespace Zalvifen
{
	public class SingleInstanceGuard : System.IDisposable
	{
		public MainForm Handler;
		public bool Disposed = false;
		public System.IntPtr EventHandle = System.IntPtr.Zero;
		public bool AlreadyRunning = false;

		public SingleInstanceGuard(string eventName)
		{
			// A successful open means the named event already exists, so this is not the first
			// instance.
			EventHandle = NativeMethods.OpenEvent(0x100002, false, eventName);
			if ((EventHandle) == (System.IntPtr.Zero))
			{
				EventHandle = NativeMethods.CreateEvent(System.IntPtr.Zero, true, false, eventName);
				if ((EventHandle) != (System.IntPtr.Zero))
				{
					System.Threading.Thread waiter = new System.Threading.Thread(WaitForSignal);
					waiter.IsBackground = true;
					waiter.Start();
				}
			}
			else
			{
				AlreadyRunning = true;
			}
		}

		~SingleInstanceGuard()
		{
			ReleaseResources(false);
		}

		public bool IsSecondInstance()
		{
			return AlreadyRunning;
		}

		public void Signal()
		{
			if ((EventHandle) != (System.IntPtr.Zero))
				NativeMethods.SetEvent(EventHandle);
		}

		public void SetCallback(MainForm form)
		{
			Handler = form;
		}

		public void WaitForSignal()
		{
			while (true)
			{
				uint result = NativeMethods.WaitForSingleObject(EventHandle, uint.MaxValue);
				// A zero result is handled as a signal, and any other result ends the thread. The
				// event is reset before invoking so the next Signal wakes it again. Errors, such
				// as Handler still being null, are swallowed.
				if ((result) == (0))
				{
					NativeMethods.ResetEvent(EventHandle);
					try
					{
						Handler.Invoke(Handler.RestoreRequested, null);
					}
					catch
					{
					}
					continue;
				}
				break;
			}
		}

		public virtual void ReleaseResources(bool disposing)
		{
			// Disposed makes repeat calls do nothing; the form is disposed only from Dispose,
			// while the handle is closed on both paths.
			if (!(Disposed))
			{
				if (disposing)
				{
					if ((Handler) != (null))
					{
						Handler.Dispose();
						Handler = null;
					}
				}
				if ((EventHandle) != (System.IntPtr.Zero))
					NativeMethods.CloseHandle(EventHandle);
				EventHandle = System.IntPtr.Zero;
				Disposed = true;
			}
		}

		public void Dispose()
		{
			ReleaseResources(true);
			System.GC.SuppressFinalize(this);
		}
	}

}
