/*
 * Static hub wiring background work and notices to the main form. Start records the form as Sink,
 * creates the shutdown signal and starts the request queue and, only for the "pim" active entity,
 * the background scheduler. Stop signals shutdown, stops both and exits the application. The
 * forwarding methods silently drop calls while Sink, Scheduler or Monitor is null.
 */
using System;
using System.Threading;


namespace Zalvifen
{
	public static class TraceHub
	{
		public static MainForm Sink;
		public static RequestQueue Scheduler = null;
		public static BackgroundTaskScheduler Monitor = null;
		public static ManualResetEvent ShutdownSignal;
		public static bool Exiting;
		public static void Start( MainForm mainForm )
		{
			Sink = mainForm;

			// A new, unsignaled event is made on every Start, so WaitForShutdown must not run
			// before the first Start, when this field is still null.
			ShutdownSignal = new ManualResetEvent(false);
			if (AppConstants.ActiveEntity.Name == "pim" && Monitor == null)
			{
				Monitor = new BackgroundTaskScheduler();
				Monitor.Start();
			}
			// Stop does not clear Scheduler or Monitor, so a later Start reuses the stopped
			// instances rather than creating new ones.
			if (Scheduler == null)
			{
				Scheduler = new RequestQueue();
				Scheduler.Start();
			}
		}

		/// <summary>
		/// Returns true once Stop has set the signal, or false when the timeout in milliseconds
		/// passes first.
		/// </summary>
		public static bool WaitForShutdown( int timeout )
		{
			return ShutdownSignal.WaitOne(timeout, false);
		}

		public static void Stop()
		{
			try
			{
				ShutdownSignal.Set();
				if (Monitor != null) Monitor.Stop();
				if (Scheduler != null) Scheduler.Stop();
				Log.Detach();
			}
			catch
			{
			}
			// Application.Exit raises the forms' closing events, and MainForm's comes back here;
			// .NET's Exit ignores a nested call, Mono's does not, so the nested call is skipped here.
			if (Exiting) return;
			Exiting = true;
			try
			{
				System.Windows.Forms.Application.Exit();
			}
			finally
			{
				Exiting = false;
			}
		}

		public static void Enqueue( PagedLoader loader )
		{
			if( Scheduler == null ) return;
			Scheduler.Enqueue( loader );
		}

		public static void RecordMetric( IFolderVisitor visitor )
		{
			if( Monitor == null ) return;
			Monitor.ScheduleAt( visitor, DateTime.Now );
		}

		/// <summary>
		/// The three log methods differ only in grade: Low for info, High for warnings, Critical
		/// for exceptions, which show just the message.
		/// </summary>
		public static void LogInfo( object sender, string message )
		{
			if( Sink == null ) return;
			Sink.ShowStatusMessage( sender, Grade.Low, message );
		}

		public static void LogWarning( object sender, string message )
		{
			if( Sink == null ) return;
			Sink.ShowStatusMessage( sender, Grade.High, message );
		}

		public static void LogException( object sender, Exception exception )
		{
			if( Sink == null ) return;
			Sink.ShowStatusMessage( sender, Grade.Critical, exception.Message );
		}

		public static void Report( IRefreshable item )
		{
			if( Sink == null ) return;
			Sink.ExecuteOnUiThread( item );
		}

		public static void NotifyInserted(object sender, EntityKey key)
		{
			// Null keys are skipped; inserted, updated and deleted go to the view handlers, while
			// loaded, saved and rejected go to the tree handlers.
			if (Sink != null && !EntityKey.AreEqual(key, null))
			   Sink.ForwardViewAdded(sender, key);
		}


		public static void NotifyUpdated( object sender, EntityKey key )
		{
			if (Sink != null && !EntityKey.AreEqual(key, null))
				Sink.ForwardViewUpdated(sender, key);
		}

		public static void NotifyDeleted( object sender, EntityKey key )
		{
			if (Sink != null && !EntityKey.AreEqual(key, null))
				Sink.ForwardViewRemoved(sender, key);
		}

		public static void NotifyLoaded(object sender, EntityKey key)
		{
			if (Sink != null && !EntityKey.AreEqual(key, null))
				Sink.ForwardTreeAdded(sender, key);
		}

		public static void NotifySaved( object sender, EntityKey key )
		{
			if (Sink != null && !EntityKey.AreEqual(key, null))
				Sink.ForwardTreeChanged(sender, key);
		}

		public static void NotifyRejected( object sender, EntityKey key )
		{
			if (Sink != null && !EntityKey.AreEqual(key, null))
				Sink.ForwardTreeRemoved(sender, key);
		}

        public static void NotifyRefresh(object sender, EventArgs e)
        {
            if (Sink == null) return;
            Sink.ApplyFontToControls(sender, e);
        }
	}
}
