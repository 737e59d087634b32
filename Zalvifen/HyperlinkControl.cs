/*
 * Edits one TextFormCell's value as text; when the cell is a link, the text is underlined and
 * opens on double-click. Detach loads the value from a domain object into the control, decrypting
 * user-encrypted attributes. Attach writes the value back, encrypting it again, but only when the
 * user changed it.
 */
using System;
using System.Windows.Forms;

namespace Zalvifen {
	public class HyperlinkControl : TextDesignControl, IPanelHost, IExtendedPanelHost {
		public FormDesignControl ColumnForm;
		public TextFormCell TextCell;
		public HyperlinkControl(FormDesignControl cform, TextFormCell textCell) : base(){
			ColumnForm = cform;
			TextCell = textCell;
			base.Caption = textCell.Attribute.DataKind;
			if(textCell.IsLink) {
				this.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Underline);
				this.valueTextBox.DoubleClick += new EventHandler(OpenLink);
			}
		}

		public void OpenLink(object sender, EventArgs e) {
			Uri link;
			// Only absolute http, https or mailto URIs are opened, through the shell's default
			// handler; a bare host name without a scheme is not absolute and does nothing.
			if(!Uri.TryCreate(valueTextBox.Text.Trim(), UriKind.Absolute, out link)) return;
			if(link.Scheme != Uri.UriSchemeHttp && link.Scheme != Uri.UriSchemeHttps && link.Scheme != Uri.UriSchemeMailto) return;
			System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
			myProcess.StartInfo.FileName = link.AbsoluteUri;
			myProcess.StartInfo.UseShellExecute = true;
			myProcess.Start();
		}
		#region IPanelHost Members
		public void Detach(DomainObject source) {
			object value = source.ReadPath(TextCell.Path);
			ClassifiedAttribute attribute = TextCell.Attribute as ClassifiedAttribute;
			// Encryption and decryption use TypeName2, the underlying kind, since DataKind reports
			// "image" for user attributes.
			if(AttributeDef.IsDifferentFrom(attribute, null) && attribute.IsUser) value = GlobalState.ActiveContext.Encryption.Decrypt(attribute.TypeName2, value as byte[]);
			TypedTextValue valueInfo = new TypedTextValue(TextCell.Attribute.DataKind, value);
			Value = valueInfo;
			IsModified = false;
			this.Enabled = ! TextCell.CanAccess(source);
		}
		public void Attach(DomainObject target) {
			if(IsModified == false) return;
			IDataHolder valueInfo = Value;
			object value = valueInfo.Data;
			ClassifiedAttribute attribute = TextCell.Attribute as ClassifiedAttribute;
			if(AttributeDef.IsDifferentFrom(attribute, null) && attribute.IsUser) value = GlobalState.ActiveContext.Encryption.Encrypt(attribute.TypeName2, value);
			target.WritePath(TextCell.Path, value);
		}
		#endregion
	}
}
