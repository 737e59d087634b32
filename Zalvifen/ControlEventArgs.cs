/*
 * Event data holding one Windows Forms control, read or set through Control or its public backing
 * field.
 */
using System;
using System.Windows.Forms;

namespace Zalvifen {
	public class ControlEventArgs:EventArgs {
		public Control ControlReference = null;

		public ControlEventArgs(){
		}

		public Control Control {
			get{
				return ControlReference;
			}
			set{
				ControlReference = value;
			}
		}
	}
}
