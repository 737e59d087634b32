using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using System.Collections;
using System.Collections.Generic;

#pragma warning disable 612

namespace Zalvifen
{
	/// <summary>
	/// Design surface for a FormItem; the form creates and lays out its tab controls on this
	/// control.
	/// </summary>
	public class FormDesignControl : UserControl, IRootProvider
	{
		public PairDictionary Children = new PairDictionary();
        public Hashtable Properties = new Hashtable();
		public FormItem Host = null;
		public bool Active = false;

		/// <summary>
		/// While true, events are not meant to update the screen; AddToContainer sets it false.
		/// </summary>
		public bool Selected = false;					// Event will not update screen.
        /// <summary>
        /// Reference ids are issued from 100 upward.
        /// </summary>
        public int NextId = 100;
		public System.ComponentModel.Container Components = null;

        protected FormDesignControl() : base() {
			InitializeComponent();
			this.Font = Theme.AltFont;
		}

		/// 
		/// Constructor.
		///
		public FormDesignControl(FormItem form) : this() {
			Attach(form);
		}

		///
		/// Clean up any resources being used.
		///
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(Components != null) {
					Components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		///
		/// Get control by refid.
		///
		PairDictionary IRootProvider.Root { get { return Children; } }

		public PairDictionary ChildControls {
			get { return Children; }
		}

		///
		/// Get form info.
		/// 
		public FormItem FormHost {
			get { return Host;  }
		}

		public bool IsReadOnly {
			get { return false; }
		}
		
		///
		/// Set/Get value of event.
		///
		public bool IsSelected {
			get {return Selected;}
			set {Selected = value;}
		}

		///
		/// Return next REF id.
		///
		public int NextSequence {
			// Each read returns the current id and then increments it, so reading the property has
			// a side effect.
			get { return NextId++; }
		}

		///
		/// Get all criteria controls.
		///
		public BorderedTabPage[] GetFieldControls() {
            // Looks up each tab section under key 100, so a page registered under any other key
            // comes back null.
            List<BorderedTabPage> list = new List<BorderedTabPage>();

			foreach (Section def in FormHost.TabList) {
                list.Add(ChildControls[def, 100] as BorderedTabPage);
			}

			return list.ToArray();
		}

		/// <summary>
		/// Replaces Control.Refresh; it only calls OnIndexChanged(0) and does not repaint.
		/// </summary>
		public new void Refresh() {
			OnIndexChanged(0);
		}

		public void OnIndexChanged(int index) {
		}

		#region Component Designer generated code
		/// 
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// 
		public void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(FormDesignControl));

			this.SuspendLayout();
			// 
			// FormDesignControl
			// 
			this.Name = "FormDesignControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion

		///
		/// Open the form and control associated.
		///
		public virtual void Attach(FormItem form) {
			// Host must be set before RefreshTabs and LayoutTabs run, as they may call back into
			// this control.
			Host = form;
			// Layout is suspended so that creating many child controls triggers a single layout
			// pass.
			this.SuspendLayout();

			form.RefreshTabs(this);		// Create controls related with the form.
			form.LayoutTabs(this);			// Layout controls.

			this.ResumeLayout(false);
		}

		public void AddToContainer(Control container, string name, int tabIndex) {
			container.SuspendLayout();
			// 
			// FormDesignControl
			// 
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Name = name;
			// Clears the selection flag so events update the screen again once docked.
			this.IsSelected = false;		// Set event enable.			
			this.TabIndex = tabIndex;
			container.Controls.Add(this);
			container.ResumeLayout();
		}

		///
		/// Show record value in control.
		///
		public virtual void OnDesignerEvent(EntityKey key) {
		}

		public virtual void OnPropertyChange(string name, AttributeDef attribute) {
		}

		///
		/// Take control's value.
		///
		public virtual void OnFieldChange(AggregatingRecord record, ClosingArgs args) {
		}

		///
		/// Retrieve a existed sub picklist form
		/// Using the unqiue GUID in SimpleAttribute class
		/// 
		public virtual IExtendedPanelHost CreateEditor(SimpleAttribute attribute) {
			return null;
		}

		///
		/// Get the user's choice from table
		///
		public virtual QueryPlan GetContext() {
			return Host.CreateQuery();
		}

		///
		/// Overrides.
		///
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			// Show title of form.
			if (Host != null) this.Text = Host.DisplayName;
		}

		protected override void OnLayout(LayoutEventArgs levent) {
			base.OnLayout (levent);
		}

		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged (e);

			// Every resize lays the tabs out again to fit the new size.
			if (Host != null) Host.LayoutTabs(this);
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint (e);

			// With no form attached, draws a border and a prompt in place of the tabs.
			if (Host == null) {
				Pen pen = new Pen(Color.Indigo, 1);
				float px = 0;
				float py = 0;
				// One pixel is subtracted so the right and bottom edges of the rectangle stay
				// inside the control.
				float width = this.Width-1;
				float height = this.Height-1;
				e.Graphics.DrawRectangle(pen, px, py, width, height);

				SolidBrush blackBrush = new SolidBrush(Color.Black);
				PointF point = new PointF(10.0F, 10.0F);
				Font font = this.Font;
				e.Graphics.DrawString("Please specify a form and object", font, blackBrush, point);
				blackBrush.Dispose();
			}
		}
	}
}
