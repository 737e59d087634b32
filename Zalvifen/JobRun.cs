/*
 * Pairs a folder visitor job with the time it started. Only code in the same assembly can
 * construct one, and the properties return the stored fields.
 */
namespace Zalvifen
{
    using System;

    public class JobRun
    {
        public DateTime StartTimeValue;
        public IFolderVisitor JobValue;

        internal JobRun(IFolderVisitor job, DateTime startTime)
        {
            StartTimeValue = startTime;
            JobValue = job;
        }

        public DateTime StartTime
        {
            get
            {
                return StartTimeValue;
            }
        }

        public IFolderVisitor Job
        {
            get
            {
                return JobValue;
            }
        }
    }
}
