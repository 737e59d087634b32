/*
 * Wraps a nullable date-time picker as a panel editor that exchanges values with its host as
 * DateTimeValue objects. The picker holds local time: DateValue converts to universal time on the
 * way out and back to local time on the way in. Any change in the picker marks the control as
 * modified and raises Validated so the host can react.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
	public class DateTimeControl : UserControl, IPanelHost
	{
		public DateTimeControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Reading a non-null value also sets the picker to the custom display format. The picker's
		/// time is treated as local; for example, 14:00 at UTC+2 is returned as 12:00 UTC.
		/// </summary>
		public DateTimeValue DateValue
		{
			get
			{
				object value = this.DatePicker.NullableValue;
				DateTimeValue result;
				if (value == null)
				{
					result = null;
				}
				else
				{
					this.DatePicker.DisplayFormat = DateTimePickerFormat.Custom;
					DateTime universalTime = DataTypeUtil.CastTo<DateTime>(value).ToUniversalTime();
					result = new DateTimeValue(universalTime);
				}
				return result;
			}
			// value itself must be non-null, and its RawValue is expected to hold a universal
			// DateTime. A null RawValue clears the picker.
			set
			{
				bool flag = value.RawValue == null;
				if (flag)
				{
					this.DatePicker.NullableValue = null;
				}
				else
				{
					DateTime dateTime = DataTypeUtil.CastTo<DateTime>(value.RawValue).ToLocalTime();
					this.DatePicker.NullableValue = dateTime;
				}
			}
		}

		IDataHolder IPanelHost.PanelItem
		{
			get
			{
				return this.DateValue;
			}
		}

		UserControl IPanelHost.HostControl
		{
			get
			{
				return this;
			}
		}

		public bool Modified
		{
			get
			{
				return this.isModified;
			}
			set
			{
				this.isModified = value;
			}
		}

		public BorderStyle Border
		{
			get
			{
				return this.BorderStyle;
			}
			set
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			bool flag = disposing;
			if (flag)
			{
				flag = (this.components != null);
				if (flag)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		public void InitializeComponent()
		{
			this.DatePicker = new NullableDateTimePicker2();
			this.SuspendLayout();
			this.DatePicker.CustomPattern = "yyyy'-'MM'-'dd hh:mm tt";
			this.DatePicker.Dock = DockStyle.Fill;
			this.DatePicker.DisplayFormat = DateTimePickerFormat.Custom;
			this.DatePicker.Location = new Point(0, 0);
			this.DatePicker.Name = "datePicker";
			this.DatePicker.Size = new Size(186, 20);
			this.DatePicker.TabIndex = 0;
			this.DatePicker.NullableValue = DateTime.Now;
			this.DatePicker.ValueChanged += new System.EventHandler(this.OnPickerValueChanged);
			this.Controls.Add(this.DatePicker);
			this.MaximumSize = new Size(1024, 24);
			this.Name = "DateTimeControl";
			this.Size = new Size(186, 22);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Modified is set to true here and not cleared by this control, so the host resets it
		/// after saving.
		/// </summary>
		public void OnPickerValueChanged(object sender, EventArgs e)
		{
			this.Modified = true;
			this.OnValidated(e);
		}

		public void OnIgnoredEvent(object sender, EventArgs e)
		{
		}

		public NullableDateTimePicker2 DatePicker;

		public Container components = null;

		public bool isModified = false;
	}
}
