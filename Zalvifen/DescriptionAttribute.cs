using System;
using System.ComponentModel;

namespace Zalvifen
{
	/// <summary>
	/// This Attribute provides class with the ability to spcify an optional
	/// description for the thing being attributed.  
	/// This attribute can be used for Zalvifen MetaObjects as well as for properties in bindable or control classes
	/// </summary>
	public class DescriptionAttribute : Attribute
	{
		/// <summary>
		/// The description text for the target of this Attribute
		/// </summary>
		public string Description;

		/// <summary>
		/// Initializes a new instance of the <see cref="DescriptionAttribute"/> class.
		/// </summary>
		/// <param name="description">The description.</param>
		public DescriptionAttribute(string description)
		{
			Description = description;
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string DisplayText
		{
			// DisplayText and Description are the same value.
			get
			{
				return Description;
			}
			set
			{
				Description = value;
			}
		}

	}
}
