/*
 * A date picker that can show a null state. The base Format stays Custom, and IsNull decides what
 * CustomFormat holds: SetNullState puts in a quoted null text, while ActivateValue restores the
 * pattern chosen by DisplayFormat and raises ValueChanged. NullableValue maps null and DBNull to
 * that state, and pressing Delete clears it.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.ComponentModel;


namespace Zalvifen
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class NullableDateTimePicker2 : System.Windows.Forms.DateTimePicker 
	{
		public bool IsNull = false;
		public string NullTextValue = null;	
		public string CustomPatternText = null;
		public string FormatPatternValue = null;	
		public DateTimePickerFormat FormatValue = DateTimePickerFormat.Long;

		public NullableDateTimePicker2()
		{
			this.IsNull = true;
			base.Format = DateTimePickerFormat.Custom;
			this.NullText = " ";
			this.DisplayFormat = DateTimePickerFormat.Long;
			// DisplayFormat put the date pattern in place; the new picker shows its null text.
			this.SetNullState();
			// Mono's picker never raises CloseUp, nor repaints for a new format: there its drop-down
			// calendar (a field Windows' picker lacks, so Windows is unchanged) reports a day or
			// Today picked by DateSelected.
			System.Reflection.FieldInfo calendar = typeof( System.Windows.Forms.DateTimePicker ).GetField( "month_calendar", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic );
			if ( calendar != null )
			{
				( ( MonthCalendar ) calendar.GetValue( this ) ).DateSelected += delegate { this.ActivateValue(); this.Invalidate(); };
			}
		}
	
		/// <summary>
		/// The getter returns null while IsNull is set, whatever Value holds. A non-null value that
		/// is not a DateTime fails the cast in the setter.
		/// </summary>
		public object NullableValue 
		{
			get 
			{
				return ( this.IsNull ) ? null : ( object ) Value;
			}
			set 
			{ 
				if ( value == null || ( value is System.DBNull ) )
				{
					this.SetNullState();
				}
				else
				{
					this.ActivateValue();
					Value = ( System.DateTime ) value;
				}
			}
		}

		[TypeConverterAttribute(typeof(System.Enum))]
		[BrowsableAttribute(true)]
		[DefaultValueAttribute(DateTimePickerFormat.Long)]
		public DateTimePickerFormat DisplayFormat
		{
			get
			{
				return this.FormatValue;
			}
			set
			{
				this.FormatValue = value;
				this.UpdateFormatPattern();
				OnFormatChanged( System.EventArgs.Empty );
			}
		}

		public string CustomPattern 
		{
			get 
			{
				return this.CustomPatternText;
			}
			set 
			{
				this.CustomPatternText = value;
			}
		}

		[DefaultValueAttribute(" ")]
		[BrowsableAttribute(true)]
		[Description("The string used to display null values in the control")]
		[CategoryAttribute("Behavior")]
		public string NullText 
		{
			get 
			{
				return this.NullTextValue;
			}
			set 
			{
				this.NullTextValue = value;
			}
		}
		
		/// <summary>
		/// Writing the pattern also sets the base CustomFormat, which is what the control displays.
		/// </summary>
		public string FormatPattern
		{
		    get 
		    {
				return this.FormatPatternValue;
		    }
		    set 
		    {
				this.FormatPatternValue = value; 
				CustomFormat = value;
		    }
		}
		
		/// <summary>
		/// Long, Short and Time take the current thread culture's patterns. Custom takes
		/// CustomPattern, so a changed CustomPattern shows only after this runs again.
		/// </summary>
		public void UpdateFormatPattern()
		{
			CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			DateTimeFormatInfo formatInfo = culture.DateTimeFormat;
			switch ( FormatValue )
			{
			case DateTimePickerFormat.Long:
				FormatPattern = formatInfo.LongDatePattern;
				break;
			case DateTimePickerFormat.Short:
				FormatPattern = formatInfo.ShortDatePattern;
				break;
			case DateTimePickerFormat.Time:
				FormatPattern = formatInfo.ShortTimePattern;
				break;
			case DateTimePickerFormat.Custom:
				FormatPattern = CustomPattern;
				break;
			}
		}
		
		/// <summary>
		/// Single quotes make the custom format show the text literally, so NullText "none" gives
		/// 'none'. A null or empty NullText falls back to a single space.
		/// </summary>
		public void SetNullState()
		{
			this.IsNull = true;
			CustomFormat = ( ( NullTextValue == null ) || ( this.NullTextValue == string.Empty ) ) ? " " : "'" + this.NullTextValue + "'";
		}
		
		/// <summary>
		/// Does nothing unless the picker is null, so repeated calls raise ValueChanged at most
		/// once each time the null state is left.
		/// </summary>
		public void ActivateValue()
		{
		    if ( this.IsNull )
		    {
		        this.UpdateFormatPattern();
			    this.IsNull = false;
			    OnValueChanged( new EventArgs() );
			}
		}
		
		/// <summary>
		/// Closing the drop-down with no mouse button held turns a null picker into a shown value.
		/// </summary>
		protected override void OnCloseUp( System.EventArgs e )
		{
			if ( Control.MouseButtons == MouseButtons.None ) 
			{
			    if ( this.IsNull ) 
			    {
					this.ActivateValue();
					this.IsNull = false;
			    }
			}
			base.OnCloseUp( e );
		}

		/// <summary>
		/// Delete clears the picker to the null state and raises ValueChanged even when it was
		/// already null.
		/// </summary>
		protected override void OnKeyUp( System.Windows.Forms.KeyEventArgs e )
		{
			if( e.KeyCode == Keys.Delete ) 
			{
				NullableValue = null;
				OnValueChanged( System.EventArgs.Empty );
			}
			base.OnKeyUp( e );
		}
	}
}
