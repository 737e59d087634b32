/*
 * Holds the names of field types as lowercase string constants, read through the class name;
 * instances carry no state because the constructor is empty.
 */
using System;

namespace Zalvifen
{
	/// <summary>
	/// Summary description for FieldTypeNames.
	/// </summary>
	public class FieldTypeNames
	{
		public FieldTypeNames()
		{
		}
		public const string Text = "text";
		public const string DateTime = "datetime";
		public const string Lookup = "lookup";
		public const string Boolean = "boolean";
		public const string Picklist = "picklist";
		public const string File = "file";
		public const string Custom = "custom";
		public const string Null = "null";
	}
}
