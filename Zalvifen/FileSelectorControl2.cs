/*
 * Lets the user pick a file. The browse button opens an OpenFileDialog and puts the chosen path
 * into a link label, and clicking the link either reopens the dialog or raises PathChanged. The
 * showFileNameOnly flag, which a successful browse switches on, decides both what FilePath returns
 * and what a link click does.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvifen
{
	public class FileSelectorControl2 : UserControl, IPanelHost
	{
		public System.Windows.Forms.Button BrowseButton;
		public System.ComponentModel.IContainer Components;
		public ThemedLinkLabel FileNameLink;
		public System.Windows.Forms.OpenFileDialog FileDialog;
		public System.Windows.Forms.ToolTip ToolTip;
		public EventHandler fileSelected = null;
		public bool showFileNameOnly = false;

		public FileSelectorControl2()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Handlers are kept in the public fileSelected delegate field, which FileNameLinkClicked
		/// invokes.
		/// </summary>
		public event EventHandler PathChanged
		{
			add
			{
				fileSelected += value;
			}
			remove
			{
				fileSelected -= value;
			}
		}

		public string FilePath
		{
			get
			{
				// Returns only the name part, e.g. C:\data\a.txt gives a.txt, while the label
				// itself still holds the full path.
				if (showFileNameOnly)
				{
					return System.IO.Path.GetFileName(this.FileNameLink.Text);
				}
				else
				{
					return this.FileNameLink.Text;
				}
			}

			set
			{
				FileNameLink.Text = value;
			}
		}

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

		public bool ShowFileNameOnly
		{
			get
			{
				return showFileNameOnly;
			}

			set
			{
				showFileNameOnly = value;
			}
		}

		public System.Drawing.ContentAlignment TextAlignment
		{
			get
			{
				return FileNameLink.TextAlign;
			}
			set
			{
				FileNameLink.TextAlign = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (Components != null)
				{
					Components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		public void InitializeComponent()
		{
			this.Components = new System.ComponentModel.Container();
			this.BrowseButton = new System.Windows.Forms.Button();
			this.FileDialog = new System.Windows.Forms.OpenFileDialog();
			this.FileNameLink = new Zalvifen.ThemedLinkLabel();
			this.ToolTip = new System.Windows.Forms.ToolTip(Components);
			this.SuspendLayout();
			// 
			// btnFind
			// 
			this.BrowseButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.BrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BrowseButton.Location = new System.Drawing.Point(488, 0);
			this.BrowseButton.Name = "btnFind";
			this.BrowseButton.Size = new System.Drawing.Size(32, 120);
			this.BrowseButton.TabIndex = 1;
			this.BrowseButton.Text = "...";
			this.ToolTip.SetToolTip(this.BrowseButton, "Browse the File");
			this.BrowseButton.Click += new System.EventHandler(this.BrowseButtonClick);
			// 
			// lnkFileName
			// 
			this.FileNameLink.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.FileNameLink.Location = new System.Drawing.Point(0, 0);
			this.FileNameLink.Name = "lnkFileName";
			this.FileNameLink.Size = new System.Drawing.Size(480, 120);
			this.FileNameLink.TabIndex = 0;
			this.FileNameLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.FileNameLinkClicked);
			// 
			// FileControl
			// 
			this.Controls.Add(this.BrowseButton);
			this.Controls.Add(this.FileNameLink);
			this.Name = "FileControl";
			this.Size = new System.Drawing.Size(520, 120);
			this.ResumeLayout(false);

		}

		public void BrowseButtonClick(object sender, EventArgs e)
		{
			if (FileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				if (FileDialog.FileName.Length > 0)
				{
					showFileNameOnly = true;
					FileNameLink.Text = FileDialog.FileName;
					// That name is read against the current folder, which Windows' dialog (RestoreDirectory
					// off) leaves at the chosen file's folder; Mono's does not, so it is set here too.
					Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(FileDialog.FileName);
				}
			}
		}

		public void FileNameLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (showFileNameOnly)
			{
				// While showFileNameOnly is set, which every browse that picks a file turns on, a
				// click reopens the dialog and PathChanged is not raised.
				BrowseButtonClick(null, null);
			}
			else if (fileSelected != null) fileSelected(this, e);
		}
	}
}
