/*
 * Hosts a tabbed form layout in a design control and tracks the active tab page by listening to
 * the tab control's Selected event. A form is attached either directly through Attach or by
 * LoadForm. LoadForm reads the stored form record for an entity and applies its XML layout to the
 * form item before attaching. HitTest then resolves a screen point to the section on the active
 * tab, the report section under it and, for line sections, a grid cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
	public class TabFormHost : FormDesignControl
	{
		public TabFormHost()
		{
			this.InitializeComponent2();
		}

		public BorderedTabPage CurrentTab
		{
			get
			{
				return this.ActiveTab;
			}
		}

		/// <summary>
		/// x and y are screen coordinates: each panel converts them with PointToClient and tests
		/// them against its bounds moved to the origin. Only the section on the current tab is
		/// examined. Session receives that section, and Connection receives the section's own hit
		/// or else the first report section containing the point. When no section matches, none of
		/// the holder's fields is assigned.
		/// </summary>
		public ContextHolder HitTest(int x, int y)
		{
			ContextHolder holder = new ContextHolder();
			foreach (object obj in this.Host2.TabList)
			{
				Section section = (Section)obj;
				bool flag = section.GetTabPage(this) == this.CurrentTab;
				if (flag)
				{
					holder.Session = section;
					holder.Connection = section.HitTest(this, x, y);
					flag = holder.Connection == null;
					if (flag)
					{
						foreach (object item in section.Items)
						{
							ReportSection reportSection = (ReportSection)item;
							Panel panel = reportSection.GetPanel(this);
							Point pt = panel.PointToClient(new Point(x, y));
							Rectangle bounds = panel.Bounds;
							bounds.Location = new Point(0, 0);
							flag = bounds.Contains(pt);
							if (flag)
							{
								holder.Connection = reportSection;
								flag = reportSection.IsLineSection;
								if (flag)
								{
									// A line section is cast to GridLayoutPanel, and its cell
									// lookup receives the unconverted screen point.
									GridLayoutPanel grid = reportSection as GridLayoutPanel;
									holder.Transaction = grid.GetCellAt(this, x, y);
									return holder;
								}
								return holder;
							}
						}
						return holder;
					}
					return holder;
				}
			}
			return holder;
		}

		/// <summary>
		/// Host2 and FormId are set before base.Attach, and the Selected handler is added
		/// afterwards. ActiveTab starts as the tab already selected, or null if that tab is not a
		/// BorderedTabPage.
		/// </summary>
		public override void Attach(FormItem item)
		{
			this.Host2 = item;
			this.FormId = this.Host2.Id;
			base.Attach(item);
			this.Host2.GetTabControl(this).Selected += new TabControlEventHandler(this.OnTabSelected);
			this.ActiveTab = this.Host2.GetTabControl(this).SelectedTab as BorderedTabPage;
		}

		/// <summary>
		/// The form record is fetched by the main form's Id through a new workspace on the "form"
		/// model. Its Path text is read as XML, and the layout is applied to Host2 only when the
		/// reader finds a child element. Attaching then follows the same steps as Attach.
		/// </summary>
		public void LoadForm(Entity entity)
		{
			ViewDefinition view = AppConstants.ActiveEntityInfo.Views[entity];
			this.Host2 = view.MainForm;
			this.FormId = this.Host2.Id;
			EntityModel model = MetadataStore.ModelIndex["form"];
			this.Workspace = new ModelWorkspace(model);
			QueryPlan plan = new QueryPlan(model.Entities["form"], this.FormId, 15);
			this.Form = FormModel.FromRecord(this.Workspace.Evaluate(plan));
			XmlStringReader reader = new XmlStringReader(this.Form.Path);
			bool flag = XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(reader));
			if (flag)
			{
				this.Host2.ReadXml(XmlStringReader.ToXmlReader(reader));
			}
			base.Attach(this.Host2);
			this.Host2.GetTabControl(this).Selected += new TabControlEventHandler(this.OnTabSelected);
			this.ActiveTab = (this.Host2.GetTabControl(this).SelectedTab as BorderedTabPage);
		}

		public void OnTabSelected(object sender, TabControlEventArgs e)
		{
			this.ActiveTab = (e.TabPage as BorderedTabPage);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		protected override void Dispose(bool disposing)
		{
			bool flag = disposing && this.Components2 != null;
			if (flag)
			{
				this.Components2.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the container that Dispose releases.
		/// </summary>
		public void InitializeComponent2()
		{
			this.Components2 = new System.ComponentModel.Container();
		}

		public Guid FormId;

		public ModelWorkspace Workspace = null;

		public FormItem Host2 = null;

		public FormModel Form = null;

		public ArrayList Panels = new ArrayList();

		public ArrayList Buffers = new ArrayList();

		public ArrayList Handlers = new ArrayList();

		public BorderedTabPage ActiveTab = null;

		public List<IFolderController> Rules = new List<IFolderController>();

		public System.ComponentModel.IContainer Components2 = null;
	}
}
