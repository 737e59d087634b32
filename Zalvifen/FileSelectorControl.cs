using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Zalvifen
{
	/// summary
	/// 用于简化文件的引用操作.
	/// /summary		
    public class FileSelectorControl : UserControl, IPanelHost
	{
		/// <summary>
		/// Docked to the right edge; it is added to Controls before fileLink, so the link fills the
		/// remaining width to its left.
		/// </summary>
		public ButtonWithoutFocus browseButton;
		public ClickFilterControl fileLink;
		/// required field.
		public System.ComponentModel.Container components = null;
		/// <summary>
		/// Affects only what DisplayedFileName returns; fileLink.Text keeps whatever value was
		/// assigned.
		/// </summary>
		public bool ShowFileNameOnly = false; //  若为True, 那么只显示文件名(及其后缀)，不是完整路径.

		#region Constructor & Destructor
		public FileSelectorControl()
		{
			// required for windows form designer support.
			InitializeComponent();
		}

		/// summary
		/// release all resources used by this control.
		/// /summary
		protected override void Dispose(bool disposing)
		{
			if   (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}
		#endregion
		
		#region WindowsForm生成器所需代码 
		
		/// summary
		/// designer support - do not modify
		/// the contents of this method with the code editor.
		/// /summary
		public void InitializeComponent()
		{			
			#region this.fileLink
			this.fileLink = new ClickFilterControl();
			this.browseButton = new ButtonWithoutFocus();
			this.SuspendLayout();
			
			//UC's look and feel
			this.fileLink.Anchor =  ((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right;
			this.fileLink.Location = new System.Drawing.Point(0, 0);
			this.fileLink.Name = "lnkFileName";
			this.fileLink.Size = new System.Drawing.Size(480, 120);
			this.fileLink.TabIndex = 0;
			#endregion 
			
			#region this.browseButton
			
			//UC's look and feel
			this.browseButton.Dock = DockStyle.Right;
			this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.browseButton.Location = new System.Drawing.Point(488, 0);
			this.browseButton.Name = "btnFind";
			this.browseButton.Size = new System.Drawing.Size(32, 120);
			this.browseButton.TabIndex = 1;
			this.browseButton.Text = "...";
			
			this.Controls.Add(this.browseButton);
			#endregion 

			this.Controls.Add(this.fileLink);

			this.Name = "FileDesignControl";
			this.Size = new System.Drawing.Size(520, 120);			
			this.ResumeLayout(false);
		}
		#endregion
		
		#region IPanelHost Members

		IDataHolder IPanelHost.PanelItem
		{
			get
			{
				return null;
			}
		}

		UserControl IPanelHost.HostControl
		{
			get
			{
				return this;
			}
		}

		#endregion
		#region Properties

		/// summary
		/// the file name. could be a full path.
		/// /summary
		public string DisplayedFileName
		{
			get
			{
				// Path.GetFileName keeps the extension, so "C:\docs\a.txt" gives "a.txt".
				if(this.ShowFileNameOnly)
					return Path.GetFileName(this.fileLink.Text);
				else
					return this.fileLink.Text;
			}
			set
			{
				// Stored unchanged, so a full path set here is still available to FileContent.
				this.fileLink.Text = value;
			}
		}
		public byte[] FileContent
		{
			get{
					if(this.ShowFileNameOnly == false) 
						return null;

					FileStream fs = null;
					BinaryReader br = null;
					try
					{
						// The text is used as the path; a missing file or an invalid path throws
						// here.
						fs = new FileStream(this.fileLink.Text, FileMode.Open, FileAccess.Read);
						br = new BinaryReader(fs);
						// The cast to int limits a single read to files under 2 GB.
						byte[] toReturn =  br.ReadBytes((int)fs.Length);
						return toReturn;
					}
					finally
					{
						// The reader is closed before the stream it wraps.
						if(br != null) br.Close();
						if(fs != null) fs.Close();
					}
				}
		}

	/// summary
	/// indicate whether only the file name is shown in this component.
	/// /summary
	public bool UseFilePath
	{
		// Reads and writes the same flag as ShowFileNameOnly.
		get{return this.ShowFileNameOnly;}
		set{this.ShowFileNameOnly = value;}
	}

	/// summary
	/// the alignment of the text associated with the link label.
	/// /summary
	public System.Drawing.ContentAlignment TextAlignment
	{
		get{return fileLink.TextAlign;}
		set{fileLink.TextAlign = value;}
	}
	#endregion
}// end of class FileSelectorControl
}
