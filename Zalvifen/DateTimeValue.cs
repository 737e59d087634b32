/*
 * Wraps a date value for data binding. A null input means "now" and is kept as a flag, so the raw
 * value and the text stay empty while TypeInfo still carries the current UTC time.
 */
using System;

namespace Zalvifen
{
    public class DateTimeValue : IDataHolder, IWidgetProvider
    {
        public bool UsesCurrentTime;
        public DateTime DateValue;

        public DateTimeValue(object dtValue)
        {
            if (dtValue == null)
            {
                this.UsesCurrentTime = true;
                this.DateValue = DateTime.UtcNow;
            }
            else
            {
                this.UsesCurrentTime = false;
                this.DateValue = DataTypeUtil.ToDateTime(dtValue);
            }
        }

        public ITerm TypeInfo
        {
            get
            {
                return new AttributeValue2("datetime", this.DateValue);
            }
        }

        public object RawValue
        {
            get
            {
                return this.UsesCurrentTime ? null : (object)this.DateValue;
            }
        }

        public override string ToString()
        {
            // Shows the stored time converted to local time as a short date, so the time of day is
            // dropped.
            return this.UsesCurrentTime ? string.Empty : this.DateValue.ToLocalTime().ToShortDateString();
        }

        object IDataHolder.Data { get { return RawValue; } }
        ITerm IWidgetProvider.Widget { get { return TypeInfo; } }
    }
}
