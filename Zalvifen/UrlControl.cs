/*
 * A Windows Forms control pairs a text box with a right-docked button whose click calls the
 * virtual Browse, which does nothing here. Text edits mark the control dirty and enable the button
 * only while there is text. The text box's Validated event is re-raised as the control's own. The
 * stored url and the shown text are kept apart, and only UrlValue reads or writes both.
 */
namespace Zalvifen {
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Text box holding a URL, with a button that calls Browse.
  /// </summary>
  public class UrlControl : UserControl, IPanelHost {
    public TextBox valueTextBox;
    public IContainer components;
    /// <summary>
    /// Editing the text box never changes this value; only Url and UrlValue set it.
    /// </summary>
    public string url;
    public Button browseButton;
    public ToolTip toolTip;
    public bool isDirty = false;

    public UrlControl() {
      InitializeComponent();
    }

    public virtual string DisplayText {
      get { return valueTextBox.Text; }
      set { valueTextBox.Text = value; }
    }

    public virtual string Url {
      get { return url; }
      set { url = value; }
    }

    public TypedTextValue UrlValue {
      // Pairs the stored Url with the text that is shown.
      get { return new TypedTextValue(Url, valueTextBox.Text); }
      set { Url = value.DataType; valueTextBox.Text = value.ToString(); }
    }

    IDataHolder IPanelHost.PanelItem {
      get { return UrlValue; }
    }

    UserControl IPanelHost.HostControl {
      get { return this; }
    }

    public bool IsDirty {
      get { return isDirty; }
      set { isDirty = value; }
    }

    public bool IsReadOnly {
      get { return valueTextBox.ReadOnly; }
      set { valueTextBox.ReadOnly = value; }
    }

    public bool IsPassword {
      // A PasswordChar of '\0' means no masking, so any other character counts as password mode.
      get { return valueTextBox.PasswordChar != '\0'; }
      // Password mode also makes the box read-only, and turning it off makes the box editable
      // again.
      set {
        if(value) {
          valueTextBox.PasswordChar = '*';
          valueTextBox.ReadOnly = true;
        }
        else {
          valueTextBox.PasswordChar = '\0';
          valueTextBox.ReadOnly = false;
        }
      }
    }

    public BorderStyle Border {
      get { return valueTextBox.BorderStyle; }
      set { valueTextBox.BorderStyle = value; }
    }

    public HorizontalAlignment TextAlignment {
      get { return valueTextBox.TextAlign; }
      set { valueTextBox.TextAlign = value; }
    }

    /// <summary>
    /// Does nothing here; subclasses open the URL.
    /// </summary>
    public virtual void Browse() { }

    protected override void Dispose(bool disposing) {
      // Disposing components also disposes the tooltip, which was created inside that container.
      if(disposing && components != null) components.Dispose();
      base.Dispose(disposing);
    }

    public void InitializeComponent() {
      components = new Container();
      valueTextBox = new TextBox();
      browseButton = new Button();
      toolTip = new ToolTip(components);
      SuspendLayout();
      //
      // txtValue
      //
      valueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom |
        AnchorStyles.Left | AnchorStyles.Right;
      valueTextBox.Location = new Point(0, 0);
      valueTextBox.Margin = new Padding(0);
      valueTextBox.Name = "txtValue";
      valueTextBox.Size = new Size(194, 20);
      valueTextBox.TabIndex = 0;
      valueTextBox.Validated += new EventHandler(OnTextValidated);
      valueTextBox.TextChanged += new EventHandler(HandleTextChanged);
      //
      // btnBrowse
      //
      browseButton.Dock = DockStyle.Right;
      browseButton.Image = Zalvifen.Pim.Properties.Resources.wlink;
      browseButton.Location = new Point(197, 0);
      browseButton.Name = "btnBrowse";
      browseButton.Size = new Size(26, 20);
      browseButton.TabIndex = 1;
      toolTip.SetToolTip(browseButton, "Go to the URL");
      browseButton.UseVisualStyleBackColor = true;
      browseButton.Click += new EventHandler(OnBrowseClick);
      //
      // UrlControl
      //
      Controls.Add(browseButton);
      Controls.Add(valueTextBox);
      Name = "UrlControl";
      Size = new Size(223, 20);
      ResumeLayout(false);
      PerformLayout();
    }

    public void OnBrowseClick(object sender, EventArgs e) {
      Browse();
    }

    public void OnTextValidated(object sender, EventArgs e) {
      // Listeners attached to this control, not the inner text box, get the text box's validation.
      OnValidated(e);
    }

    /// <summary>
    /// Every edit marks the control dirty; the browse button is enabled only while there is text.
    /// </summary>
    public void HandleTextChanged(object sender, EventArgs e) {
      IsDirty = true;
      // Enabled is set to true only when it was false, so typing into a non-empty box leaves the
      // button alone.
      if(valueTextBox.Text == string.Empty) browseButton.Enabled = false;
      else if(!browseButton.Enabled) browseButton.Enabled = true;
    }
  }
}
