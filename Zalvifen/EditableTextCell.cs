/*
 * Binds one text field of a form to an editable URL-style text box. Detach loads the field's value
 * from a domain object into the box, and Attach writes it back only after an edit. Classified user
 * attributes are decrypted on load and encrypted on save through the active context's password
 * store. Those attributes also show masked and read-only unless the form is highlighted. Browse
 * either auto-fills a login for the loaded object or opens the box's text as a URL.
 */
using System;
using System.Drawing;

namespace Zalvifen {
	public class EditableTextCell : UrlControl, IPanelHost, IExtendedPanelHost {

		public FormControl Form;			// parent <form>
		public TextFormCell TextCell;				// <text> cell
		public EntityKey BoundUser = null;
		
		public EditableTextCell (FormControl cform, TextFormCell textCell) {
			Form = cform;
			TextCell = textCell;
			// The attribute's length caps what can be typed, so an edit cannot exceed what the
			// field stores.
			valueTextBox.MaxLength = textCell.Attribute.Length;
			Url = textCell.Attribute.DataKind;
			
			valueTextBox.Font = new Font (this.Font, FontStyle.Underline);
			valueTextBox.ForeColor = Color.Blue;
			
			ClassifiedAttribute t = textCell.Attribute as ClassifiedAttribute;
			// The cast above yields null for a non-classified attribute, which is left unhighlighted.
			if (AttributeDef.IsDifferentFrom (t, null) && t.IsUser) {
				valueTextBox.BackColor = Color.LightYellow;
			}
		}
		
		public bool IsEncrypted {
			get {
				ClassifiedAttribute t = TextCell.Attribute as ClassifiedAttribute;
				return (AttributeDef.IsDifferentFrom (t, null) && t.IsUser);
			}
		}

		public override void Browse() {
			// Auto-fill applies only when the attribute belongs to the folder-item entity and a
			// Detach has already recorded an object id; otherwise the trimmed text is opened.
			if (
				TextCell.Attribute.Entity.Id == AppConstants.FolderItemTypeId &&
				EntityKey.AreNotEqual (BoundUser, null)
			) {
				ShellUtilities.AutoFillLogin (BoundUser);
			} else {
				ShellUtilities.OpenUrl (valueTextBox.Text.Trim());
			}
		}

		public void Detach (DomainObject source) {
			object value = source.ReadPath (TextCell.Path);
			
			ClassifiedAttribute t = TextCell.Attribute as ClassifiedAttribute;
			if (AttributeDef.IsDifferentFrom (t, null) && t.IsUser) {
				value = GlobalState.ActiveContext.PasswordStore.Decrypt (t.TypeName2, value as byte[]);
				// Masking is decided on each Detach from the form's current highlight state.
				if (!Form.IsHighlighted) {
					valueTextBox.PasswordChar = '*';
					valueTextBox.ReadOnly = true;
				} else {
					valueTextBox.PasswordChar = '\0';
					valueTextBox.ReadOnly = false;
				}
			} else {
				Enabled = !TextCell.CanAccess (source);
			}
			
			TypedTextValue mask = new TypedTextValue (TextCell.Attribute.DataKind, value);
			UrlValue = mask;
			IsDirty = false;
			browseButton.Enabled = (valueTextBox.Text != string.Empty);
			// The id recorded here is what Browse passes to auto-fill.
			BoundUser = DomainObject.GetId (source);
		}

		public void Attach (DomainObject target) {
			// Clearing IsDirty after the write means a second Attach without a new edit writes
			// nothing.
			if (!IsDirty) return;
			IDataHolder smask = UrlValue;
			object value = smask.Data;
			ClassifiedAttribute t = TextCell.Attribute as ClassifiedAttribute;
			if (AttributeDef.IsDifferentFrom (t, null) && t.IsUser) {
				value = GlobalState.ActiveContext.PasswordStore.Encrypt (t.TypeName2, value);
			}
			target.WritePath (TextCell.Path, value);
			IsDirty = false;
		}
	}
}
