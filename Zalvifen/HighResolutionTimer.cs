using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Zalvifen
{
	/// <summary>
	/// 
	/// 适用于高精度的计时操作。 
	/// 
	/// 简单使用方法：
	/// // 1. 创建计时后自动开始计时。
	/// HighResolutionTimer timer = HighResolutionTimer.StartNew();
	/// // 调用Stop暂停计时。
	/// timer.Stop();
	/// // 调用Start重新开始计时。
	/// timer.Start();
	/// // 时间数（毫秒）。
	/// long timespan = timer.ElapsedMilliseconds;
	/// </summary>
    public class HighResolutionTimer
    {
		[DllImport("Kernel32.dll")]
		private static extern bool
		    QueryPerformanceCounter(out long lpPerformanceCount);

		[DllImport("Kernel32.dll")]
		private static extern bool
		    QueryPerformanceFrequency(out long lpFrequency);

		/// <summary>
		/// 开始计数（最近一次开始计时的时间戳）。
		/// </summary>
		public long StartTicks;
		
		/// <summary>
		/// 暂停计数（调用Stop后的时间数）。
		/// </summary>
		public long StopTicks;
		
		/// <summary>
		/// 计数时长（保持一直累计的计数时长）。
		/// </summary>
		public long ElapsedTicks;
		
		/// <summary>
		/// 高精度时间频率（每秒计数次数）。
		/// </summary>
		public long Frequency;
		
		/// <summary>
		/// true-计数正在进行中，false-计数已暂停。
		/// </summary>
		public bool IsRunning;

		/// <summary>
		/// 创建一个新的高精度时间计算方法。
		/// </summary>
        public HighResolutionTimer() {
			// 默认开始时间戳为0。
			this.StartTicks = 0L;
			// 默认暂停时间戳为0。
			this.StopTicks = 0L;
			// 计时数保存为0。
			this.ElapsedTicks = 0L;
			// 默认计时是未开始状态。
			this.IsRunning = false;

			// 获取高精度时间频率。
			if (!QueryPerformanceFrequency(out this.Frequency))
				throw new Win32Exception();
		}

		/// <summary>
		/// 获取当前高精度时间值（单位：秒）。
		/// </summary>
		/// <returns>一个以秒为单位的浮点数。</returns>
		public static double CurrentSeconds
		{
			get
			{
				// Returns 0 instead of throwing when the counter is unavailable, so 0 is a
				// possible value.
				long li = 0;

				bool bRet = QueryPerformanceCounter(out li);
				if (!bRet)
					return 0;

				long frequency = 0;
				bRet = QueryPerformanceFrequency(out frequency);
				if (!bRet)
					return 0;

				if (frequency == 0)
					return 0;

				// For example, 30,000,000 ticks at 10,000,000 ticks per second gives 3.0 seconds.
				return li * 1.0 / frequency;
			}
		}

		/// <summary>
		/// 创建一个新的马上开始计时的HighResolutionTimer。
		/// </summary>
		public static HighResolutionTimer StartNew() {
			HighResolutionTimer timer = new HighResolutionTimer();
			// Returns a timer that is already running.
			timer.Start();
			return timer;
		}

		/// <summary>
		/// 开始或继续计时。
		/// </summary>
		public void Start() {
			// 最近一次计时过程的起始时间戳
			System.Threading.Thread.Sleep(0);
			// Calling Start while already running resets StartTicks and loses the time since the
			// previous start.
			QueryPerformanceCounter(out this.StartTicks);

			// 表示正在计时
			this.IsRunning = true;
		}

		/// <summary>
		/// 暂停计时。
		/// </summary>
		public void Stop() {
			if (!this.IsRunning)
				return;

			// 表示暂停计时
			this.IsRunning = false;

			QueryPerformanceCounter(out this.StopTicks);
			// Adds the time since the most recent start to the accumulated time.
			this.ElapsedTicks += (this.StopTicks - this.StartTicks);
		}

		/// <summary>
		/// 获取当前计数时长（单位毫秒）。
		/// </summary>
		public long ElapsedMilliseconds {
			get {
				long l = this.StartTicks;
				if (this.IsRunning)
					QueryPerformanceCounter(out l);

				// When stopped, l equals StartTicks, so only the accumulated time counts. For
				// example, 5,000 ticks at 1,000,000 ticks per second gives 5 ms, with integer
				// division.
				return (l - this.StartTicks + this.ElapsedTicks) * 1000 / this.Frequency;
			}
		}
    }
}
