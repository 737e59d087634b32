/*
 * Lays out a form section that shows a WebBrowser at run time and a multiline text box in the
 * designer. Both controls are stored in the owner's children under BrowserKey, and GetBrowser and
 * GetControl read that slot back. CreatePanels or UpdatePanels must run before the getters,
 * Navigate or SetDocumentText. The section's height comes from Spacing rows plus theme padding.
 */
using System;
using System.Windows.Forms;
namespace Zalvifen {
	public class WebBrowserField: ReportSection {
		/// <summary>
		/// This key is the slot in the owner's child table where the browser or the designer text
		/// box is stored.
		/// </summary>
		public const int BrowserKey= 203;
		public AttributePath ViewCache = null;
		public WebBrowserField( Guid id, MetadataStore cache): base( id, cache){
			// Param Constructor.
		}
		public IRowCollection View{
			get {
				// The path is built on first use. If two threads race, both may build one, and the
				// last value stored is used.
				if( ViewCache == null){
					Entity entity = Tab.Element.Data;
					System.Threading.
					Interlocked.Exchange( ref ViewCache, new AttributePath( entity, SectionExpression));
				}
				return ViewCache;
			}
		}
		public int Spacing{
			// RowSpan sets the number of rows when positive; otherwise the section is 5 rows high.
			get { return RowSpan> 0? RowSpan: 5;}
		}
		public override void ConfigureQuery( QueryPlan plan){
			// Adds the section's path to the query so the bound item carries the data this section
			// reads.
			plan.Context.AddPath( View);
		}
		public System.Windows.Forms.WebBrowser GetBrowser( IRootProvider owner){
			// The cast needs a WebBrowser in the slot, so it fails for a designer control that
			// holds the text box.
			return ( System.Windows.Forms.WebBrowser) owner.Root[ this, BrowserKey];
		}
		public Control GetControl( IRootProvider owner){
			return ( Control) owner.Root[ this, BrowserKey];
		}
		public override void CreatePanels( FormControl control ) {
			base.CreatePanels( control);
			control.Children[ this, BrowserKey]= new System.Windows.Forms.WebBrowser();
			// The frame has 1-pixel padding around the browser and fills the section panel.
			VisualStylePanel frame = new VisualStylePanel();
			frame.Padding= new Padding( 1);
			frame.Dock= DockStyle.Fill;
			Panel panel = GetPanel( control);
			System.Windows.Forms.WebBrowser browser = GetBrowser( control);
			browser.Dock = DockStyle.Fill;
			browser.ScriptErrorsSuppressed= false;
			browser.TabIndex= control.NextId;
			panel.Padding = new Padding( Theme.Padding); // App Border.
			frame.Controls.Add( browser);
			browser.Visible = true;
			panel.Controls.Add( frame);
			browser.DocumentCompleted+= new
			System.Windows.Forms.WebBrowserDocumentCompletedEventHandler( this.OnDocumentCompleted);
		}
		public void OnDocumentCompleted( object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e){
		}
		public override void UpdatePanels( FormDesignControl control ) {
			base.UpdatePanels( control);
			// The text box is created only when the slot is empty, so repeated updates do not add
			// more boxes.
			if( GetControl( control) == null){
				ContextMenuTextBox textBox= new ContextMenuTextBox();
				textBox.Multiline= true;
				control.Children[ this, BrowserKey]= textBox;
				Panel panel= GetPanel( control);
				panel.Padding= new Padding( Theme.Padding); // App Border.
				textBox.TabIndex= control.NextSequence;
				textBox.TabStop= false;
				panel.Controls.Add( textBox);
			}
		}
		/// <summary>
		/// For example, with a base height of 10, Spacing 5, Padding 4, RowHeight 20 and SmallGap
		/// 2, the result is 10 + 4 + 5 × 22 + 4 = 128.
		/// </summary>
		public override int ComputeHeight( int width ) {
			int height = base.ComputeHeight( width);
			height+= Theme.Padding; // App Border.
			height+= Spacing* ( Theme.RowHeight+ Theme.SmallGap);
			height+= Theme.Padding; // App Border.
			return height;
		}
		public override void LayoutPanel( IRootProvider owner, int left, int top, int width, int available, ref int height ) {
			Panel panel = GetPanel( owner);
			Control control = GetControl( owner);
			base.LayoutPanel( owner, left, top, width, available, ref height);
			// The height set by the base layout is replaced with ComputeHeight of the available
			// width.
			height= ComputeHeight( available);
		}
		public override void OnBind( FormControl control, DomainObject item ) {
			DomainObject value= item.ReadPath( View) as DomainObject;
		}
		public void Navigate( FormControl control, string url){
			System.Windows.Forms.WebBrowser browser = GetBrowser( control);
			// Needs CreatePanels to have stored the browser for this control first.
			browser.Navigate( url);
		}
		public void SetDocumentText( FormControl control, string text){
			System.Windows.Forms.WebBrowser browser = GetBrowser( control);
			browser.DocumentText= text;
		}
	}
}
