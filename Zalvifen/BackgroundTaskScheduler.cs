/*
 * Runs queued jobs on one background thread, polling a time-ordered list every IntervalSeconds.
 * Start runs three importers synchronously on the caller's thread, then starts the worker and
 * queues a ReminderTask. ScheduleAt keeps ScheduledEntries sorted by start time, and
 * DequeueDueTask takes only the head. Both lock the list, because callers on other threads add
 * entries while the worker removes them. Stop waits for Run to signal Stopped, then disposes the
 * resources registered through Track.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
namespace Zalvifen {
	public class BackgroundTaskScheduler {
		public ManualResetEvent Stopped;
		public List<JobRun> ScheduledEntries= new List<JobRun>();
		public List<DisposableResource> Resources= new List<DisposableResource>();
		public Thread Worker= null;
		/// <summary>
		/// Value is in seconds; Run truncates it to whole milliseconds, so 0.5 gives a 500 ms wait
		/// and 0.0004 gives 0.
		/// </summary>
		public float IntervalSeconds= 0.5F;
		public BackgroundTaskScheduler(){}
		public float Interval{
			get { return IntervalSeconds;}
			set { IntervalSeconds= value;}
		}
		public void Start(){
			// A non-null Worker means Start has already run, so a second call returns before the
			// importers and thread start again.
			bool running = Worker != null;
			if( running) return;
			JobProcessor.RunSafely( this);
			FavoritesImporter.RunImport( this);
			FirefoxBookmarkImporter.ScanProfiles( this);
			// Stopped must exist before the thread starts, because Run sets it when the loop ends
			// and Stop waits on it.
			Stopped= new ManualResetEvent( false);
			Worker= new Thread( new ThreadStart( Run));
			Worker.Start();
			Enqueue( new ReminderTask());
		}
		public void Stop(){
			bool notRunning = Worker == null;
			if( notRunning) return;
			// Stop does not end the loop itself. Run leaves its loop only when
			// TraceHub.WaitForShutdown returns true, so this waits up to one second for that to
			// happen.
			bool done= Stopped.WaitOne( 1000, false);
			if( !done){
				bool alive= Worker.IsAlive;
				if( alive){
					try {
						Worker.Abort();
					} catch {
						// do nothing.
					}
				}
			}
			// If one Dispose throws, the remaining resources are skipped and the list is not
			// cleared.
			try {
				foreach( DisposableResource resource in Resources) {
					resource.Dispose();
				}
				Resources.Clear();
			} catch {
				// do nothing.
			}
		}
		public IFolderVisitor DequeueDueTask(){
			lock( ScheduledEntries){
				bool due = ScheduledEntries.Count== 0;
				if( due) return null;
				JobRun entry = ScheduledEntries[ 0];
				// Only the head is checked because the list is sorted, and it counts as due only
				// once its start time is strictly before now.
				due= entry.StartTime< DateTime.Now;
				if( due){
					ScheduledEntries.RemoveAt( 0);
					return entry.Job;
				}
			}
			return null;
		}
		public void Enqueue( IFolderVisitor task){
			ScheduleAt( task, DateTime.Now);
		}
		/// <summary>
		/// For example, minutes 1 and seconds 30 give now plus 90 seconds; negative values give a
		/// past time, which is due at the next poll.
		/// </summary>
		public void EnqueueDelayed( IFolderVisitor task, int minutes, int seconds){
			IFolderVisitor delayed = task;
			var tim= DateTime.Now;
			tim= tim.AddMinutes( minutes);
			ScheduleAt( delayed, tim.AddSeconds( seconds));
		}
		public void ScheduleAt( IFolderVisitor task, DateTime time){
			var entry = new JobRun( task, time);
			lock( ScheduledEntries){
				// The entry goes before the first entry with a strictly later time, so entries
				// with equal times keep insertion order. For example, with 10:00 and 10:05 queued,
				// a new 10:05 is appended and a new 10:02 goes at index 1.
				for( int i= 0; i< ScheduledEntries.Count; i++){
					bool earlier= entry.StartTime< ScheduledEntries[ i].StartTime;
					if( earlier){
						ScheduledEntries.Insert( i, entry);
						return;
					}
				}
				ScheduledEntries.Add( entry);
			}
		}

		public void Track (DisposableResource resource) {
			if ( resource != null)
				Resources.Add (resource);
		}

		public void Run(){
			try {
				// Each cycle waits one interval or until shutdown. The inner loop then drains
				// every due task, checking for shutdown with a zero wait between tasks.
				while( !TraceHub.WaitForShutdown( ( int) ( IntervalSeconds* 1000))){
					IFolderVisitor task;
					while( (task= DequeueDueTask())!= null && !TraceHub.WaitForShutdown( 0)){
						try {
							task.Visit( this);
						} catch {
							// The failed task has already been removed and is not queued again;
							// other due tasks wait for the next cycle.
							break;
						}
					}
				}
				// This is reached only after a normal shutdown. An abort or another exception
				// skips it, so Stop then falls back to its timeout.
				Stopped.Set();
			} catch ( ThreadAbortException) {
				// Don't want to report this.
			} catch( Exception ex){ 
				Log.LogExceptionChain( ex);
				TraceHub.LogException( this, ex);
			} 
		}
	}
}
