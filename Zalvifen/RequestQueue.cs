/*
 * Runs PagedLoader jobs one at a time on one background thread. Enqueue keeps at most two entries,
 * the one at index 0 being loaded and the latest one waiting, so a newer request replaces an older
 * waiting one. Start must come before Stop, and each may be called only once per worker.
 */
using System;
using System.Collections;
using System.Threading;

namespace Zalvifen
{
	public class RequestQueue
	{
		public RequestQueue()
		{
		}

		public Thread Worker = null;
		public ArrayList Queue = new ArrayList();
		public void Enqueue(PagedLoader loader)
		{
			lock(Queue)
			{
				// The waiting loader is dropped and its grid set to Dock before the new one takes
				// its place.
				if (Queue.Count==2)
				{
					PagedLoader pending = Queue[1] as PagedLoader;
					pending.Grid.DisplayMode = LayoutStyle.Dock;
					Queue.RemoveAt(1);
				}
				else if (Queue.Count==1)
				{
					PagedLoader pending = Queue[0] as PagedLoader;
					// The running loader has AutoLoad switched off when a new request arrives
					// behind it.
					pending.AutoLoad = false;
				}
				Queue.Add(loader);
			}
		}
		public void Start()
		{
			DebugAssert.AssertTrue(Worker == null);
			Worker = new Thread(new ThreadStart(this.ProcessQueue));
			Worker.Start();
		}
		public void Stop()
		{
			DebugAssert.AssertTrue(Worker != null);
			if (Worker.IsAlive)
			{
				try
				{
					Worker.Abort();
				}
				catch
				{
				}
			}
		}
		public void ProcessQueue()
		{
			try
			{
				// Checks every 250 ms and ends when TraceHub signals shutdown.
				while(!TraceHub.WaitForShutdown(250))
				{
					while(Queue.Count>0)
					{
						PagedLoader loader = Queue[0] as PagedLoader;
						loader.Load();
						// The entry is removed only after Load returns, so Enqueue sees it at
						// index 0 while it runs.
						lock(Queue)
							Queue.RemoveAt(0);
					}
				}
			}
			catch(ThreadAbortException)
			{
			}
			catch(Exception ex)
			{
				// The catch lies outside the loop, so after any exception the worker logs it and
				// ends.
				Log.LogExceptionChain(ex);
				TraceHub.LogException(this, ex);
			}
		}
	}
}
