/*
 * A panel with a PaneCaption bar docked to its top edge, or to another side through the second
 * constructor, that routes its Text, caption visibility and Active state to that bar. The caption
 * takes header style while focus is inside the panel and drops it when focus leaves. Each time a
 * child is added, the caption is moved to the last child index, so Windows Forms docks it first
 * and it keeps its edge while the other children share the rest.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Zalvifen { 
	public class CaptionPanel : TextBoxFrame {
		public PaneCaption CaptionBar=null;
		public System.ComponentModel.IContainer Components4=null;
		
		public CaptionPanel() {
			InitializeComponent4();
		}

		/// <summary>
		/// Dock is set after InitializeComponent4, so it replaces the Top default set there.
		/// </summary>
		public CaptionPanel(DockStyle capDock) {
			InitializeComponent4();
			CaptionBar.Dock=capDock;
		}

		public PaneCaption Caption {
			get { return CaptionBar; }
		}

		public override string Text {
			get {
				return CaptionBar.Text;
			}
			set {
				CaptionBar.Text=value;
			}
		}
		
		public bool CaptionVisible {
			get {
				return CaptionBar.Visible;
			}
			set {
				CaptionBar.Visible=value;
			}
		}

		/// <summary>
		/// Active is stored as the caption's close-button visibility, not as focus state.
		/// </summary>
		public bool Active {
			get {
				return CaptionBar.ShowCloseButton;
			}
			set {
				CaptionBar.ShowCloseButton=value;
			}
		}
		
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint (e);
		}
		
		protected override void OnControlAdded(System.Windows.Forms.ControlEventArgs e) {
			base.OnControlAdded (e);
			
			Controls.SetChildIndex(CaptionBar, Controls.Count - 1);
		}

		protected override void OnLayout(LayoutEventArgs e) {
			base.OnLayout(e);
			// Repaints the whole panel after every layout pass.
			Invalidate();
		}
		
		protected override void OnEnter(EventArgs e) {
			base.OnEnter (e);
			CaptionBar.UseHeaderStyle=true;
		}
		
		protected override void OnLeave(EventArgs e) {
			base.OnLeave (e);
			CaptionBar.UseHeaderStyle=false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && Components4 != null) {
				Components4.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		public void InitializeComponent4() {
			// Every constructor calls this first, so CaptionBar exists before any property above
			// reads it.
			CaptionBar=new PaneCaption();
			SuspendLayout();
			// 
			// paneCaption
			// 
			CaptionBar.AlwaysUseInactive=false;
			CaptionBar.AntiAlias=false;
			CaptionBar.Dock=System.Windows.Forms.DockStyle.Top;
			CaptionBar.Location=new System.Drawing.Point(0, 0);
			CaptionBar.Margin=new System.Windows.Forms.Padding(5, 4, 5, 4);
			CaptionBar.Name="paneCaption";
			CaptionBar.Size=new System.Drawing.Size(222, 25);
			CaptionBar.TabIndex=0;
			// 
			// PanelBorderControl
			// 
			this.AutoScaleDimensions=new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
			// Adding the caption raises OnControlAdded, which already places it at the last child
			// index.
			Controls.Add(CaptionBar);
			Name="PanelBorderControl";
			Size=new System.Drawing.Size(222, 383);
			ResumeLayout(false);
		}
		#endregion
	}
}
