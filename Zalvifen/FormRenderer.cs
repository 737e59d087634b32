/*
 * Writes a read-only HTML view of one domain object's form. RenderFormTable walks each tab and
 * each of its sections, sending grid sections to RenderSection, single-field text sections to
 * RenderSingleFieldSection and HTML sections to RenderEmptySection. RenderSection lays the cells
 * onto a two-column grid. It then calls RenderCell once per cell, using a shared flag to skip
 * slots a rowspan already covers. Encrypted user fields are decrypted through the active context's
 * password store before output, and field values are HTML-encoded.
 */
using System.Web;
using System.Web.UI;

namespace Zalvifen {
    public class FormRenderer {
        public FormRenderer() {
        }

		/// <summary>
		/// Fills one empty grid slot; colspan 2 because each grid column occupies a label td and a
		/// value td.
		/// </summary>
		public static void RenderNullCell (HtmlTextWriter writer) {
			writer.AddAttribute (HtmlTextWriterAttribute.Class, "nullelllabel");
			writer.AddAttribute (HtmlTextWriterAttribute.Colspan, "2");
			writer.RenderBeginTag (HtmlTextWriterTag.Td);
			writer.RenderEndTag ();
		}

		public static void RenderCell (FormCell cell, DomainObject source, HtmlTextWriter writer) {
			if (cell.ShowLabel) {
				writer.AddAttribute (HtmlTextWriterAttribute.Class, "formcelllabel");
				writer.AddAttribute (HtmlTextWriterAttribute.Rowspan, cell.RowSpan.ToString());
				writer.RenderBeginTag (HtmlTextWriterTag.Td);
				writer.Write (cell.Label);
				writer.RenderEndTag ();
			}
			
			// Each grid column is two tds, so a cell spanning ColSpan columns needs 2*ColSpan tds,
			// less the one the label took. Example: ColSpan 2 with a label gives a label td plus a
			// value td of colspan 3, four in all.
			int colspan = (cell.ShowLabel ? 2 * cell.ColSpan - 1: 2 * cell.ColSpan);
			writer.AddAttribute (HtmlTextWriterAttribute.Class, "formcelll");
			writer.AddAttribute (HtmlTextWriterAttribute.Colspan, colspan.ToString ());
			writer.AddAttribute (HtmlTextWriterAttribute.Rowspan, cell.RowSpan.ToString ());
			writer.RenderBeginTag (HtmlTextWriterTag.Td);
			if (cell.CellType == "text") {
				TextFormCell t = (TextFormCell) cell;
				ClassifiedAttribute tfield = (ClassifiedAttribute) t.Path.Last;
				// A one-row user-classified text cell shows a fixed mask; taller cells decrypt and
				// print the real value.
				if (tfield.IsUser && (cell.RowSpan == 1)) {
					writer.Write ("******");
				} else {
					object value = source.ReadPath (t.Path);
					if (AttributeDef.IsDifferentFrom (tfield, null) && tfield.IsUser) {
						value = GlobalState.ActiveContext.PasswordStore.Decrypt (tfield.TypeName2, value as byte[]);
					}
					TypedTextValue mask = new TypedTextValue (t.Path.Last.DataKind, value);
					writer.Write (HttpUtility.HtmlEncode (mask.ToString ()));
				}
			} else if (cell.CellType == "picklist") {
				FieldControlFactory p = (FieldControlFactory) cell;
				object value = source.ReadPath (p.Path);
				// A null picklist value leaves the cell empty.
				if (value != null) writer.Write (HttpUtility.HtmlEncode (value.ToString()));
			} else if (cell.CellType == "boolean") {
				RadioButtonDefinition l = (RadioButtonDefinition) cell;
				// Values that do not convert to a boolean fall back to false and print FALSE.
				if (DataTypeUtil.ToBooleanOrDefault (source.ReadPath (l.Path), false)) {
					writer.Write ("TRUE");
				} else {
					writer.Write ("FALSE");
				}
			} else if (cell.CellType == "datetime") {
				EditorFactory d = (EditorFactory) cell;
				writer.Write (HttpUtility.HtmlEncode (DataTypeUtil.ToStringValue (source.ReadPath (d.Path))));
			}
			writer.RenderEndTag ();
		}

		public static void RenderSection (GridLayoutPanel section, DomainObject source, HtmlTextWriter writer) {
			// construct a matrix of cells
			int n = 0;
			// The row count is the largest Row+RowSpan over all cells, 0 when there are none; a
			// cell at Row 3 with RowSpan 2 makes 5 rows.
			foreach (FormCell ec in section.Cells) {
				int g = ec.Row + ec.RowSpan;
				n = ( g > n ? g : n );
			}
			
			// Only two columns exist, so every cell must satisfy Col+ColSpan <= 2 or the indexing
			// below throws.
			object[,] matrix = new object[n, 2];
			for (int r = 0; r < n; ++r) {
				for (int c = 0; c < 2; ++c) {
					matrix[r, c] = null;
				}
			}
	
			foreach (FormCell ec in section.Cells) {
				// One wrapper per cell goes into every slot it covers, so all those slots share
				// one IsDirty flag. Here the flag means "already rendered", and it is set after
				// the first RenderCell.
				ItemChange hmask = new ItemChange();
				hmask.State = ec;
				hmask.IsDirty = false;
				for (int r = ec.Row; r < ec.Row + ec.RowSpan; ++r) {
					for (int c = ec.Col; c < ec.Col + ec.ColSpan; ++c) {
						matrix[r, c] = hmask;
					}
				}
			}
			
			// render the table
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ("_" + section.Id.ToString()));
			writer.AddAttribute (HtmlTextWriterAttribute.Class, "formsection");
			writer.AddAttribute (HtmlTextWriterAttribute.Cellpadding, "4");
			writer.AddAttribute (HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute (HtmlTextWriterAttribute.Rules, "none");
			writer.AddAttribute (HtmlTextWriterAttribute.Border, "0");
			writer.RenderBeginTag (HtmlTextWriterTag.Table);
			
			for (int r = 0; r < n; ++r) {
				// A row whose two slots both hold already-rendered cells gets a tr holding only the
				// trailing cell, so rowspans from earlier rows count it.
				if (
					matrix[r, 0] != null && matrix[r, 1] != null 
					&& ((ItemChange)matrix[r, 0]).IsDirty
					&& ((ItemChange)matrix[r, 1]).IsDirty
				) {
					writer.RenderBeginTag (HtmlTextWriterTag.Tr);
					writer.AddAttribute (HtmlTextWriterAttribute.Style, "width: 0px");
					writer.RenderBeginTag (HtmlTextWriterTag.Td);
					writer.RenderEndTag ();
					writer.RenderEndTag ();
					continue;
				}
				
				writer.RenderBeginTag (HtmlTextWriterTag.Tr);
				
				if (matrix[r, 0] == null) {
					RenderNullCell (writer);
				} else {
					ItemChange left = (ItemChange) matrix[r, 0];
					// A slot whose cell was rendered in an earlier row emits no td, because that
					// cell's rowspan already fills it.
					if (!left.IsDirty) {
						RenderCell (left.State, source, writer);
						left.IsDirty = true;
					}
				}
				
				if (matrix[r, 1] == null) {
					RenderNullCell (writer);
				} else {
					ItemChange left = (ItemChange) matrix[r, 1];
					if (!left.IsDirty) {
						RenderCell (left.State, source, writer);
						left.IsDirty = true;
					}
				}
				
				// Every row, including the skipped rows above, ends with this zero-width td.
				writer.AddAttribute (HtmlTextWriterAttribute.Style, "width: 0px");
				writer.RenderBeginTag (HtmlTextWriterTag.Td);
				writer.RenderEndTag ();
				
				writer.RenderEndTag ();
			}

			writer.RenderEndTag ();
		}

		/// <summary>
		/// The section's value comes from the last attribute of its descriptor. It is decrypted for
		/// user-classified attributes and is never masked, whatever the height.
		/// </summary>
		public static void RenderSingleFieldSection (MemoField section, DomainObject source, HtmlTextWriter writer) {
			writer.AddAttribute (HtmlTextWriterAttribute.Id, ("_" + section.Id.ToString()));
			writer.AddAttribute (HtmlTextWriterAttribute.Class, "formsection");
			writer.AddAttribute (HtmlTextWriterAttribute.Cellpadding, "4");
			writer.AddAttribute (HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute (HtmlTextWriterAttribute.Rules, "none");
			writer.AddAttribute (HtmlTextWriterAttribute.Border, "0");
			writer.RenderBeginTag (HtmlTextWriterTag.Table);
			writer.RenderBeginTag (HtmlTextWriterTag.Tr);
			writer.RenderBeginTag (HtmlTextWriterTag.Td);
			
			ClassifiedAttribute t = section.Descriptor.Last as ClassifiedAttribute;
			object value = source.ReadMember (t);
			if (AttributeDef.IsDifferentFrom (t, null) && t.IsUser) {
				value = GlobalState.ActiveContext.PasswordStore.Decrypt (t.TypeName2, value as byte[]);
			}
			TypedTextValue mask = new TypedTextValue (section.Descriptor.Last.DataKind, value);
			writer.Write (HttpUtility.HtmlEncode (mask.ToString ()));
						
			writer.RenderEndTag ();
			writer.RenderEndTag ();
			writer.RenderEndTag ();
		}

		/// <summary>
		/// Emits only the empty table shell with the section id; nothing is read from source.
		/// </summary>
		public static void RenderEmptySection (WebBrowserField section, DomainObject source, HtmlTextWriter writer) {
			writer.AddAttribute (HtmlTextWriterAttribute.Id, "_" + section.Id.ToString());
			writer.AddAttribute (HtmlTextWriterAttribute.Class, "formsection");
			writer.AddAttribute (HtmlTextWriterAttribute.Cellpadding, "4");
			writer.AddAttribute (HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute (HtmlTextWriterAttribute.Rules, "none");
			writer.AddAttribute (HtmlTextWriterAttribute.Border, "0");
			writer.RenderBeginTag (HtmlTextWriterTag.Table);
			writer.RenderBeginTag (HtmlTextWriterTag.Tr);
			writer.RenderBeginTag (HtmlTextWriterTag.Td);
			writer.RenderEndTag ();
			writer.RenderEndTag ();
			writer.RenderEndTag ();
		}

		public static void RenderFormTable (FormItem form, DomainObject source, HtmlTextWriter writer) {
			writer.AddAttribute (HtmlTextWriterAttribute.Id, "formtable");
			writer.AddAttribute (HtmlTextWriterAttribute.Class, "formtable");
			writer.AddAttribute (HtmlTextWriterAttribute.Cellpadding, "4");
			writer.AddAttribute (HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute (HtmlTextWriterAttribute.Rules, "none");
			writer.RenderBeginTag (HtmlTextWriterTag.Table);

			// Each tab gets a header row holding an empty bold element, then one row per section,
			// then a spacer row.
			foreach (Section eb in form.TabList) {
				writer.AddAttribute (HtmlTextWriterAttribute.Class, "formtab");
				writer.RenderBeginTag (HtmlTextWriterTag.Tr);
				writer.RenderBeginTag (HtmlTextWriterTag.Td);
				writer.RenderBeginTag (HtmlTextWriterTag.B);
				writer.RenderEndTag ();
				writer.RenderEndTag ();
				writer.RenderEndTag ();
				
				foreach (ReportSection eb1 in eb.Items) {
					writer.RenderBeginTag (HtmlTextWriterTag.Tr);
					writer.RenderBeginTag (HtmlTextWriterTag.Td);
					
					// A section that is none of the three kinds still gets its row and an empty
					// td.
					if (eb1.IsLineSection) {
						GridLayoutPanel tb = (GridLayoutPanel) eb1;
						RenderSection (tb, source, writer);
					} else if (eb1.IsTextSection) {
						MemoField tb = (MemoField) eb1;
						RenderSingleFieldSection (tb, source, writer);
					} else if (eb1.IsHtmlSection) {
						WebBrowserField tb = (WebBrowserField) eb1;
						RenderEmptySection (tb, source, writer);
					}
					
					writer.RenderEndTag ();
					writer.RenderEndTag ();
				}
				
				writer.RenderBeginTag (HtmlTextWriterTag.Tr);
				writer.RenderBeginTag (HtmlTextWriterTag.Td);
				// Written raw rather than encoded, so it reaches the page as a non-breaking space.
				writer.Write ("&nbsp;");
				writer.RenderEndTag ();
				writer.RenderEndTag ();
			}

			writer.RenderEndTag ();
		}
    }
}
