/*
 * Moves one attribute value, reached through a path of steps, between a domain record and an HTML
 * editor. Detach loads the record's value into the editor, and Attach writes the edited HTML back.
 * When the last step is a ClassifiedAttribute with IsUser set, the value is decrypted on load and
 * encrypted on save through the active context's password store.
 */
using System;
using System.Windows.Forms;

namespace Zalvifen {
	public class CompositeAttributeEditor : HtmlControl {

		public IRowCollection CompositeAttribute;
		public FormControl HostForm;

		public CompositeAttributeEditor(FormControl cform, IRowCollection compositeAttribute) {
			HostForm = cform;
			CompositeAttribute = compositeAttribute;
			Content = compositeAttribute.Last.DataKind;
		}

		public HtmlEditor Document {
			get {
				return editor;
			}
		}

		public void Detach(DomainObject record) {
			object value = record.ReadPath(CompositeAttribute);
			ClassifiedAttribute attribute = CompositeAttribute.Last as ClassifiedAttribute;

			if (null != attribute && attribute.IsUser) value = GlobalState.ActiveContext.PasswordStore.Decrypt(attribute.TypeName2, value as Byte[]);

			TypedTextValue text = new TypedTextValue(CompositeAttribute.Last.DataKind, value);

			editor.Document.OpenNew(true);

			Value = text;
			BrowserDropAllowed = false;
			// A newly created record starts out marked modified, so Attach writes its value back
			// even when the user never edits it.
			isModified = record.IsCreated;
		}

		public void Attach(DomainObject record) {

			// Nothing is written unless the editor is marked modified, and a successful write
			// clears the flag again.
			if (!isModified) return;

			object current = record.ReadPath(CompositeAttribute);
			ClassifiedAttribute attribute = CompositeAttribute.Last as ClassifiedAttribute;

			object result;

			if (null != attribute && attribute.IsUser) result = GlobalState.ActiveContext.PasswordStore.Encrypt(attribute.TypeName2, editor.HtmlText);
			else result = editor.HtmlText;

			record.WritePath(CompositeAttribute, result);
			BrowserDropAllowed = false;
			isModified = false;
		}
	}
}
