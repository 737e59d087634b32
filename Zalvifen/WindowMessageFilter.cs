using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary>
	/// Window message numbers and tests for groups of them
	/// </summary>
	public class WindowMessageFilter
	{
		/// <summary>
		/// These are the Win32 window message numbers.
		/// </summary>
		public const int MouseMove = 512;
		/// <summary>
		/// This has the same number as MouseMove, so testing for both matches nothing extra.
		/// </summary>
		public const int MouseMoveAlt = 512;
		public const int LeftButtonDown = 513;
		public const int LeftButtonUp = 514;
		public const int LeftButtonDoubleClick = 515;
		public const int RightButtonDown = 516;
		public const int RightButtonUp = 517;
		public const int RightButtonDoubleClick = 518;
		public const int MiddleButtonDown = 519;
		public const int MiddleButtonUp = 520;
		public const int MiddleButtonDoubleClick = 521;
		public const int MouseHover = 673;
		public const int MouseLeave = 675;
		public const int KeyDown = 256;
		public const int KeyUp = 257;
		public const int FocusGained = 7;
		public const int FocusLost = 8;

		/// <summary>
		/// Determines whether the message is one of the handled mouse messages.
		/// </summary>
		/// <param name="m">The message.</param>
		/// <returns></returns>
		public static bool IsMouseMessage(Message m)
		{
			// The middle button double click is not in the list.
			return m.Msg == MouseMove || m.Msg == MouseMoveAlt || m.Msg == LeftButtonDown || m.Msg == LeftButtonUp
				|| m.Msg == LeftButtonDoubleClick || m.Msg == RightButtonDown || m.Msg == RightButtonUp
				|| m.Msg == RightButtonDoubleClick || m.Msg == MiddleButtonDown || m.Msg == MiddleButtonUp
				|| m.Msg == MouseHover || m.Msg == MouseLeave;
		}

		/// <summary>
		/// Determines whether the message is one of the handled mouse messages, not counting the left button release.
		/// </summary>
		/// <param name="m">The message.</param>
		/// <returns></returns>
		public static bool IsMouseMessageAlt(Message m)
		{
			// Same set as above minus LeftButtonUp, so a left release passes through.
			return m.Msg == MouseMove || m.Msg == MouseMoveAlt || m.Msg == LeftButtonDown
				|| m.Msg == LeftButtonDoubleClick || m.Msg == RightButtonDown || m.Msg == RightButtonUp
				|| m.Msg == RightButtonDoubleClick || m.Msg == MiddleButtonDown || m.Msg == MiddleButtonUp
				|| m.Msg == MouseHover || m.Msg == MouseLeave;
		}

		/// <summary>
		/// Determines whether the message is a key press or release.
		/// </summary>
		/// <param name="m">The message.</param>
		/// <returns></returns>
		public static bool IsKeyMessage(Message m)
		{
			return m.Msg == KeyDown || m.Msg == KeyUp;
		}
	}
}
