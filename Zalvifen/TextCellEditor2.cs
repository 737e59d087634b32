/*
 * Attribute editor for a text form cell; it hands the form and the cell's attribute to the
 * composite editor base and adds no behaviour of its own.
 */
using System;
using System.Windows.Forms; 

namespace Zalvifen
{
	public class TextCellEditor2 : CompositeAttributeEditor, IPanelHost, IExtendedPanelHost
	{
		public TextCellEditor2(FormControl cform, TextFormCell textCell) : base(cform, textCell.Attribute)
		{
		}

	}
}
