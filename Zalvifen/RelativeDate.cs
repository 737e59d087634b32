using System;
using System.Xml;

namespace Zalvifen {
	/// <summary>
	/// A date relative to today, offset by a number of months and days
	/// </summary>
	public class RelativeDate : Criterion2 {
		/// <summary>
		/// A zero offset, so Value gives today's date.
		/// </summary>
		public RelativeDate() : this(0, 0) {
		}
		/// <summary>
		/// The months part of the period
		/// </summary>
		public int Months = 0;

		/// <summary>
		/// The days part of the period
		/// </summary>
		public int Days = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="RelativeDate"/> class.
		/// </summary>
		/// <param name="months">The months.</param>
		/// <param name="days">The days.</param>
		public RelativeDate(int months, int days) {
			Months = months;
			Days = days;
		}

		/// <summary>
		/// The name of the months attribute
		/// </summary>
		public const string AttrMonths = "months";

		/// <summary>
		/// The name of the days attribute
		/// </summary>
		public const string AttrDays = "days";

		/// <summary>
		/// Initializes a new instance of the <see cref="RelativeDate"/> class.
		/// </summary>
		/// <param name="xmlreader">The xmlreader.</param>
		/// <param name="cache">The cache.</param>
		public RelativeDate(System.Xml.XmlReader xmlreader, MetadataStore cache) {
			// A missing or unreadable attribute falls back to 0, which matches what WriteContent
			// leaves out.
			Months = DataTypeUtil.ToInt32OrDefault(xmlreader.GetAttribute(AttrMonths), 0);
			Days = DataTypeUtil.ToInt32OrDefault(xmlreader.GetAttribute(AttrDays), 0);

			// Moves the reader past this element so the next criterion starts on the following
			// node.
			xmlreader.Read();
		}

		/// <summary>
		/// XMLs the name of the element.
		/// </summary>
		/// <value>The name of the XML element.</value>
		public override string TypeName {
			get {
				return "today";
			}
		}

		/// <summary>
		/// Gets the name of the primitive.
		/// </summary>
		/// <value>The name of the primitive.</value>
		public override string DisplayName {
			get {
				return "datetime";
			}
		}

		/// <summary>
		/// Gets the months.
		/// </summary>
		/// <value>The months.</value>
		public int MonthCount {
			get {
				return Months;
			}
		}

		/// <summary>
		/// Gets the days.
		/// </summary>
		/// <value>The days.</value>
		public int DayCount {
			get {
				return Days;
			}
		}

		/// <summary>
		/// Gets the period.
		/// </summary>
		/// <value>The period.</value>
		public DateTime Value {
			get {
				// Months are added before days. Adding a month to Jan 31 gives Feb 28 or 29, so
				// the 1 month 1 day offset from Jan 31 lands on Mar 1 in a non-leap year.
				DateTime ret = DateTimeUtil.TodayUtc;

				ret = ret.AddMonths(Months);

				return ret.AddDays(Days);
			}
		}

		/// <summary>
		/// Writes the XML.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public override void WriteContent(System.Xml.XmlWriter writer) {
			base.WriteContent(writer);

			// Only non-zero values are written. A zero offset is left out and is read
			// back as 0.
			if (Months != 0)
				writer.WriteAttributeString(AttrMonths, Months.ToString());
			if (Days != 0)
				writer.WriteAttributeString(AttrDays, Days.ToString());
		}

		/// <summary>
		/// Evaluates this period into a date/time value
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override object GetValue(DomainObject context) {
			return Value;
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="RelativeDate"/> is scalar.
		/// </summary>
		/// <value><c>true</c> if scalar; otherwise, <c>false</c>.</value>
		public override bool HasChildren {
			get {
				return true;
			}
		}

		/// <summary>
		/// Evaluate and expression engine component into a SQL string which 
		/// is to be appended to the SQL string being composed
		/// </summary>
		/// <param name="formatter">The formatter.</param>
		/// <param name="plan">The plan.</param>
		/// <returns></returns>
		public override string Format(IStringFormatter formatter, QueryPlan plan) {
			// The date is worked out at the moment of formatting, so a plan formatted on two
			// different days gives two different dates.
			return formatter.FormatValue("datetime", Value);
		}
	}
}
