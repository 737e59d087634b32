/*
 * Wraps a data view control's definition for display in lists: ToString shows the definition's
 * title, and GetEditor builds a new DataViewControl over that same definition on each call.
 */
using System.Web;

namespace Zalvifen
{
	/// <summary>
	/// Summary description for ViewItem.
	/// </summary>
	public class ViewItem : IEditorProvider
	{
		public ViewItem( DataViewControl dataView )
		{
			Source = dataView.DataViewSource;
		}
		
		public ViewDefinition Source;

		public override string ToString()
		{
			return Source.Title;
		}

		public IEditorView GetEditor()
		{
			DataViewControl control = new DataViewControl( Source );
			return control;
		}
	}
}
