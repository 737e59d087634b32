/*
 * Periodic check for due reminders. The filter selects task items that are not deleted, whose
 * reminder time is before now and that have not been reminded yet. When any match, it reports
 * itself. Each visit queues a fresh instance, so the check repeats. Refresh lazily creates one
 * shared reminder form and reloads it.
 */
namespace Zalvifen
{
    using System;
	using System.Windows.Forms;
    using System.Resources;



    /// <summary>
    /// ReminderTask
    /// </summary>
    internal class ReminderTask : IFolderVisitor, IRefreshable
    {
        #region Fields
        /// <summary>
        /// Static so that every refresh reloads the same form.
        /// </summary>
        public static ReminderForm sharedTask;
		public static int Priority = 1;
        #endregion

        #region Constructors
        public ReminderTask()
        {
        }
        #endregion

        #region Public functions
        public static QueryPlan BuildFilter()
        {
            QueryPlan filter = new QueryPlan(AppConstants.TaskItem, new string[0]);
			EntityAttributes attributes = filter.Definition.Attributes;
            filter.AddCondition(new EqualityFilter(attributes.CreateAttribute("itembase", new string[] { "isdeleted" }), (object)"false"));
			// The UTC cutoff is fixed when the filter is built.
			DateTime now = DateTimeUtil.NowUtc;
            filter.AddCondition(new LessThanCondition((IRowCollection)attributes["remindertime"], (object)now));
            filter.AddCondition(new EqualityFilter((IRowCollection)attributes["remindered"], (object)false));
            return filter;
        }
        public void Visit(BackgroundTaskScheduler scheduler)
        {
            ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);
			QueryPlan filter = ReminderTask.BuildFilter();
			int count = workspace.GetModelService().ExecuteScalar(filter);
			if(count > 0)
				TraceHub.Report(this);
			// Re-queued after every visit, whatever the count.
			scheduler.EnqueueDelayed(new ReminderTask(), ReminderTask.Priority, 0);
        }
        #endregion
        
        #region Implementing IRefreshable
        void IRefreshable.Refresh()
        {
			if(ReminderTask.sharedTask == null)
				ReminderTask.sharedTask = new ReminderForm();
			ReminderTask.sharedTask.LoadReminders();
        }
        #endregion
    }    
}
