/*
 * DateTimePicker that can display null. The base control always runs in Custom format. In null
 * state CustomFormat holds NullText as a quoted literal, which hides the date while Value keeps
 * its last date. Otherwise it holds the current-culture pattern that ApplyFormatPattern picks for
 * DisplayFormat. NullableValue reads and writes null or a DateTime, the Delete key switches to
 * null, and closing the drop-down with no mouse button held brings the date back.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace Zalvifen {
[ComVisible(false)]
public class NullableDateTimePicker : DateTimePicker  {  
    public bool IsNullSet; 
    public string NullText = " ";
    public string StoredFormat;
    public string CustomFormatValue;
    public DateTimePickerFormat FormatKind = DateTimePickerFormat.Long;

    public NullableDateTimePicker() {
        Format = DateTimePickerFormat.Custom;
        NullDisplayText = " ";
        DisplayFormat = DateTimePickerFormat.Long;
    }

    public object NullableValue {
        get {return (IsNullSet) ? null : (object)Value; }    

        set {
            // Null and DBNull.Value both enter null state. Any other value must be a DateTime, or
            // the cast throws.
            if (value == null || value == DBNull.Value) {
                ShowNullText();
            }
            else {
                // Leaving null state first restores the date pattern, so the assigned date becomes
                // visible.
                ClearNullState();
                Value = (DateTime)value;
            }
        }
    }

    [Browsable(true)]
    [DefaultValue(DateTimePickerFormat.Long)]
    [TypeConverter(typeof(Enum))]
    public DateTimePickerFormat DisplayFormat { get { return FormatKind; }
        set {
            FormatKind = value;
            ApplyFormatPattern(); 
			OnFormatChanged(EventArgs.Empty);             
        }
    }

    public string CustomFormatString {
        get { return StoredFormat; } 
        set {  StoredFormat = value; }
    }

    [Browsable (true)]
    [Category("Behavior")]
    [DefaultValue(" ")]
    [Description("The string used to display null values in the control")]
    public string NullDisplayText { get { return NullText; } set { NullText = value; } }

    public string CustomPattern { get { return CustomFormatValue; }
        set { CustomFormatValue = value; CustomFormat = value; }
    }

    public void ApplyFormatPattern() {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        System.Globalization.DateTimeFormatInfo formatInfo = culture.DateTimeFormat;
        switch(FormatKind) {
                case DateTimePickerFormat.Long: CustomPattern = formatInfo.LongDatePattern; break;
                case DateTimePickerFormat.Short: CustomPattern = formatInfo.ShortDatePattern; break;
                case DateTimePickerFormat.Time: CustomPattern = formatInfo.ShortTimePattern; break;
                case DateTimePickerFormat.Custom: CustomPattern = CustomFormatString; break;
        }
    } 

    public void ShowNullText() {
        IsNullSet = true;
        // The quotes make the text print literally rather than be read as format specifiers. Null
        // or empty text shows as one space.
        CustomFormat = (NullText == null || NullText == string.Empty)?" ":"'" + NullText + "'";
    }

    public void ClearNullState() {
        if (IsNullSet) {
            ApplyFormatPattern();
            IsNullSet = false;
            // ValueChanged fires on leaving null state even when Value itself is unchanged.
            base.OnValueChanged(new EventArgs());
        }
    }

    protected override void OnCloseUp(EventArgs e) {
        if (MouseButtons == MouseButtons.None) {
            if (IsNullSet) {
                ClearNullState();
                IsNullSet = false;
            }
        }
        base.OnCloseUp(e);
    }

    protected override void OnKeyUp(KeyEventArgs e) {
        if (e.KeyCode == Keys.Delete) {
            NullableValue = null;  
			// Raised here because entering null state only changes CustomFormat, not Value.
			OnValueChanged(EventArgs.Empty);    
        }
        base.OnKeyUp(e);
    }
}
}
