/*
 * Provides a WinForms designer for laying out an entity's form as pages, sections and cells. One
 * constructor creates a new entity type, its item link, a default form and a data view; the other
 * opens the main form of an existing entity and disallows renaming. Edits go to the FormModel in
 * Form. The metadata copies in Layout, Entity and ViewEditor are rebuilt by reading the XML held
 * in their model wrappers. Selection has three levels (Session page, Connection section,
 * Transaction cell), and the deepest non-null level decides which editor the property grid shows
 * and which buttons are enabled. Controls exist only after OnLoad runs InitializeComponent, so the
 * handlers assume the form has loaded.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalvifen.Pim.Properties;

namespace Zalvifen
{
	/// <summary>
	/// Also serves as the IMenuFactory that the tab host calls back on a click, which sets the
	/// current selection.
	/// </summary>
	public class FormEditor : Form, IMenuFactory
	{
		/// <summary>
		/// Workspace over the "form" model that holds the edited form and view records.
		/// SaveAndClose closes it only when it has changes.
		/// </summary>
		public ModelWorkspace FormSession;

		/// <summary>
		/// Workspace over the "model" model that holds entity definitions. SaveAndClose closes it
		/// only when it has changes.
		/// </summary>
		public ModelWorkspace ModelSession;

		/// <summary>
		/// Metadata form rebuilt from Form.Path after model edits. Its TabList supplies the page
		/// objects used by FindPage, OnTabSelected and hit testing. It hides the inherited Layout
		/// member.
		/// </summary>
		public new FormItem Layout = null;

		public Guid FormId;

		/// <summary>
		/// Editable form model. Tab, section and cell edits go here first and then reach Layout
		/// through OnModelChanged.
		/// </summary>
		public FormModel Form = null;

		/// <summary>
		/// Current selection. Session is the page, Connection the section and Transaction the cell.
		/// A deeper level is only meaningful when the levels above it are set.
		/// </summary>
		public ContextHolder Selection = new ContextHolder();

		/// <summary>
		/// Cell editor, created lazily by UpdatePropertyGrid on the first cell selection and
		/// rebound with BindCell afterwards.
		/// </summary>
		public LayoutCell SectionEditor = null;

		/// <summary>
		/// Page editor, created lazily by UpdatePropertyGrid or AddPage. CreateSection adds new
		/// sections to the tab it is bound to.
		/// </summary>
		public TabPageNode PageEditor = null;

		/// <summary>
		/// Section editor, created lazily by UpdatePropertyGrid or DeleteSelected and rebound with
		/// BindSection.
		/// </summary>
		public ColumnSection CellGroupEditor = null;

		public Entity Entity;

		public EntityWrapper2 EntityType = null;

		/// <summary>
		/// Metadata cache that each constructor builds fresh. It supplies the model definitions and
		/// the entity, form and view objects.
		/// </summary>
		public MetadataStore Metadata = null;

		/// <summary>
		/// Set by the new-entity constructor, OnModelChanged and NewAttribute, and cleared only by
		/// SaveAttribute. It drives SaveButton and the prompt on closing.
		/// </summary>
		public bool IsDirty = false;

		/// <summary>
		/// True only for the new-entity constructor. It keeps ItemNameBox writable and lets
		/// SaveAndClose apply a pending item name.
		/// </summary>
		public bool IsEditable = false;

		/// <summary>
		/// Set only by the new-entity constructor, so it stays null when an existing entity is
		/// opened.
		/// </summary>
		public ViewWrapper FormView = null;

		public ViewDefinition ViewEditor = null;

		/// <summary>
		/// Link from the new entity to the item definition. It is null for an existing entity, and
		/// ApplyItemName checks for that.
		/// </summary>
		public RelationshipItem ItemDefinition = null;

		public Relationship ItemFormBinding = null;

		/// <summary>
		/// Raised by each edit of ItemNameBox and consumed by SaveAndClose, which applies the name
		/// once.
		/// </summary>
		public bool ItemNameChanged = false;

		/// <summary>
		/// Assigned only by the new-entity constructor and otherwise left as Guid.Empty.
		/// </summary>
		public Guid ViewId;

		public bool IsEditorClosed = false;

		/// <summary>
		/// Created in OnLoad, so it is null before the form loads.
		/// </summary>
		public PropertyGrid DetailsGrid = null;

		/// <summary>
		/// Hosts the rendered Layout, hit-tests clicks and repaints. It is created in OnLoad.
		/// </summary>
		public TabFormHost DockManager = null;

		public IContainer Components = null;

		public SplitContainer MainSplitter;

		/// <summary>
		/// The four arrow buttons are enabled by bits 1, 2, 4 and 8 of the active editor's
		/// GetPriority value in UpdateToolbarButtons.
		/// </summary>
		public Button MoveUpButton;

		public Button MoveLeftButton;

		public Button MoveDownButton;

		public Button MoveRightButton;

		public SplitContainer EditSplitter;

		/// <summary>
		/// Holds AttributeDef objects rather than strings: "simple" attributes from LoadCells plus
		/// any added by NewAttribute.
		/// </summary>
		public ComboBox CellList;

		/// <summary>
		/// Holds the four section display strings from LoadSections. CanAddCell and CreateSection
		/// compare against those exact texts.
		/// </summary>
		public ComboBox SectionList;

		public Button PageButton;

		public Button SectionButton;

		public Button CellButton;

		public Button SaveButton;

		public Button NewAttributeButton;

		/// <summary>
		/// Its nine entries must match the case labels of the switch in NewAttribute, or the
		/// attribute is not created.
		/// </summary>
		public ComboBox DataTypeList;

		public TextBox AttributeNameBox;

		public Button DeleteButton;

		public TextBox ItemNameBox;

		public Label ItemNameLabel;

		/// <summary>
		/// LoadSections, CanAddCell and CreateSection compare literal strings with the same values
		/// as these constants, so changing a constant alone changes none of those checks.
		/// </summary>
		public const string LineSectionName = "Line Section";

		public const string ListSectionName = "List Section";

		public const string TextSectionName = "Texting Section";

		public const string HtmlSectionName = "Html Section";

		/// <summary>
		/// Builds a new entity type named NewEntity_ plus a random number from 100000 to 999998,
		/// for example NewEntity_482913. It gives the type four virtual attributes and an item
		/// link, then creates a form with a General tab and a data view under the given data group.
		/// </summary>
		public FormEditor(Guid dataGroupId)
		{
			this.IsEditable = true;
			this.Metadata = new CacheClone();
			EntityModel modelMeta = this.Metadata.GetModelByName("model");
			this.ModelSession = new ModelWorkspace(modelMeta);
			ModelDefinition modelCache = ModelDefinition.WrapModel(this.ModelSession.GetTree(modelMeta.Entities["model"], AppConstants.ActiveEntity.Id, 256));
			EntityWrapper2 itemDefn = modelCache.Entities["item"];
			Random r = new Random();
			string entityName = string.Format("NewEntity_{0}", r.Next(100000, 999999));
			this.EntityType = modelCache.CreateEntity(entityName);
			// The Name expression also becomes the type's name attribute. The other three are
			// plain virtual attributes.
			this.EntityType.NameAttribute = this.EntityType.AddVirtualAttributeExpr("Name", "itembase.name");
			this.EntityType.AddVirtualAttributeExpr("Created On", "itembase.createdon");
			this.EntityType.AddVirtualAttributeExpr("Modified On", "itembase.modifiedon");
			this.EntityType.AddVirtualAttributeExpr("Visited On", "itembase.visitedon");
			// Links the new type to the item definition's "object" attribute under a relation
			// named after the entity plus "Item".
			this.ItemDefinition = modelCache.CreateLinkToTarget(entityName + "Item", this.EntityType, "ItemBase", itemDefn, itemDefn.Attributes["object"]);
			this.Entity = this.Metadata.GetOrCreateEntity(this.EntityType.Id, "entity");
			// The same step recurs in this class: get or create the metadata object, then read it
			// from the wrapper's XML only if the reader can advance to a child element. Otherwise
			// the object keeps its defaults.
			XmlStringReader lookup = new XmlStringReader(this.EntityType.OwnerPath);
			if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(lookup)))
			{
				this.Entity.ReadXml(XmlStringReader.ToXmlReader(lookup));
			}
			// ItemDefinition.ObjectLabel supplies the XML for the relation, following the same
			// read pattern.
			this.ItemFormBinding = this.Metadata.GetOrCreateRelation(this.ItemDefinition.Id, this.ItemDefinition.RelationType);
			lookup = new XmlStringReader(this.ItemDefinition.ObjectLabel);
			if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(lookup)))
			{
				this.ItemFormBinding.ReadXml(XmlStringReader.ToXmlReader(lookup));
			}
			EntityModel formMeta = this.Metadata.GetModelByName("form");
			this.FormSession = new ModelWorkspace(formMeta);
			ModelView2 modelView = ModelView2.FromBacking(this.FormSession.Query(new EntityKey(formMeta.Entities["modelview"], AppConstants.ActiveEntityInfo.Id), new string[0]));
			// This step must follow the ReadXml into Entity, because the cells and grid columns
			// below look up Entity.Attributes["name"] and ["createdon"].
			FormModel form = new FormModel(this.FormSession, entityName, this.Entity);
			FormTab general = form.AddTab("General");
			FormSection section = general.AddLineSection("General");
			section.ShowLabel = false;
			// Adds Name at row 0 and Created On at row 1, both in column 0, to an unlabelled
			// General section.
			section.AddCellAutoSpan(0, 0, "Name", "text", new AttributeDef[] { this.Entity.Attributes["name"] });
			section.AddCellAutoSpan(1, 0, "Created On", "datetime", new AttributeDef[] { this.Entity.Attributes["createdon"] });
			// The data group record selected by dataGroupId becomes the parent of the new data
			// view.
			ViewItem2 dataGroup = ViewItem2.FromWorkbookObject(this.FormSession.GetTree(formMeta.Entities["datagroup"], dataGroupId, 256));
			this.FormView = modelView.AddDataView(dataGroup, entityName, this.Entity);
			this.ViewId = this.FormView.Id;
			// Gives the lookup grid and the main grid the same two 100-wide text columns, Name and
			// Created On.
			this.FormView.LookupGrid = new GridWrapper(this.FormSession, this.Entity);
			GridWrapper fieldsDataGrid = this.FormView.LookupGrid;
			fieldsDataGrid.AddTextColumn("Name", 100, new AttributeDef[] { this.Entity.Attributes["name"] });
			fieldsDataGrid.AddTextColumn("Created On", 100, new AttributeDef[] { this.Entity.Attributes["createdon"] });
			this.FormView.MainGrid = new GridWrapper(this.FormSession, this.Entity);
			GridWrapper grid = this.FormView.MainGrid;
			grid.AddTextColumn("Name", 100, new AttributeDef[] { this.Entity.Attributes["name"] });
			grid.AddTextColumn("Created On", 100, new AttributeDef[] { this.Entity.Attributes["createdon"] });
			this.FormView.MainForm = form;
			// FormView.Tooltip supplies the XML that fills ViewEditor.
			this.ViewEditor = this.Metadata.GetOrCreateDataView(this.FormView.Id);
			lookup = new XmlStringReader(this.FormView.Tooltip);
			if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(lookup)))
			{
				this.ViewEditor.ReadFromXml(XmlStringReader.ToXmlReader(lookup));
			}
			this.Layout = this.Metadata.GetOrCreateForm(form.Id);
			XmlStringReader pageLookup = new XmlStringReader(form.Path);
			if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(pageLookup)))
			{
				this.Layout.ReadXml(XmlStringReader.ToXmlReader(pageLookup));
			}
			this.Form = form;
			this.FormId = this.Layout.Id;
			// The new entity counts as unsaved from the start, so Save is enabled and closing
			// prompts even without edits.
			this.IsDirty = true;
		}

		/// <summary>
		/// Opens the main form of the active entity's view for this entity with editing disabled.
		/// ItemDefinition, ItemFormBinding, FormView and ViewEditor stay null, ViewId stays empty
		/// and IsDirty starts false.
		/// </summary>
		public FormEditor(Entity entity)
		{
			this.IsEditable = false;
			this.Metadata = new CacheClone();
			ViewDefinition modelView = AppConstants.ActiveEntityInfo.Views[entity];
			FormItem mainForm = modelView.MainForm;
			this.FormId = mainForm.Id;
			EntityModel formMeta = this.Metadata.GetModelByName("form");
			this.FormSession = new ModelWorkspace(formMeta);
			QueryPlan queryOptions = new QueryPlan(formMeta.Entities["form"], this.FormId, 15);
			this.Form = FormModel.FromRecord(this.FormSession.Evaluate(queryOptions));
			EntityModel modelMeta = this.Metadata.GetModelByName("model");
			this.ModelSession = new ModelWorkspace(modelMeta);
			this.Entity = this.Metadata.FetchEntity(entity.Id);
			ModelDefinition modelCache = ModelDefinition.WrapModel(this.ModelSession.GetTree(modelMeta.Entities["model"], AppConstants.ActiveEntity.Id, 256));
			// The existing entity's type is found in the model tree by its logical name.
			EntityWrapper2 itemDefn = modelCache.Entities[entity.LogicalName];
			this.EntityType = itemDefn;
			XmlStringReader lookup = new XmlStringReader(this.Form.Path);
			// Here Layout comes from ReadForm followed by FetchForm, not from GetOrCreateForm with
			// ReadXml as in the other constructor.
			this.Metadata.ReadForm(XmlStringReader.ToXmlReader(lookup));
			this.Layout = this.Metadata.FetchForm(this.FormId);
		}

		/// <summary>
		/// Returns Guid.Empty when an existing entity was opened, because only the new-entity
		/// constructor sets ViewId.
		/// </summary>
		public Guid CurrentViewId
		{
			get
			{
				return this.ViewId;
			}
		}

		public bool IsClosed
		{
			get
			{
				return this.IsEditorClosed;
			}
		}

		/// <summary>
		/// Does a linear search of the model-side tabs and returns null when no id matches.
		/// </summary>
		public FormTab FindTab(Guid tabId)
		{
			foreach (FormTab tab in this.Form.Tabs)
			{
				if (tab.Id == tabId)
				{
					return tab;
				}
			}
			return null;
		}

		/// <summary>
		/// Searches the metadata-side pages. AddPage passes a FormTab id here, so it relies on
		/// Layout pages carrying the ids of the Form tabs they were read from.
		/// </summary>
		public Section FindPage(Guid pageId)
		{
			foreach (Section page in this.Layout.TabList)
			{
				if (page.Id == pageId)
				{
					return page;
				}
			}
			return null;
		}

		/// <summary>
		/// Searches the model side. Only the first tab with a matching id is searched, and null is
		/// returned if the section is not in it.
		/// </summary>
		public FormSection FindSection(Guid tabId, Guid sectionId)
		{
			FormSection result = null;
			foreach (FormTab tab in this.Form.Tabs)
			{
				if (tab.Id == tabId)
				{
					foreach (FormSection section in tab.Sections)
					{
						if (sectionId == section.Id)
						{
							result = section;
							break;
						}
					}
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Metadata-side counterpart of FindSection. It turns a FormSection just added to Form into
		/// the object stored in Selection.Connection.
		/// </summary>
		public ReportSection FindSectionItem(Guid pageId, Guid sectionId)
		{
			ReportSection result = null;
			foreach (Section page in this.Layout.TabList)
			{
				if (page.Id == pageId)
				{
					foreach (ReportSection item in page.Items)
					{
						if (sectionId == item.Id)
						{
							result = item;
							break;
						}
					}
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Model-side three-level lookup of tab, section and cell. It stops at the first matching
		/// tab and section and returns null on any miss.
		/// </summary>
		public CellWrapper FindCell(Guid tabId, Guid sectionId, Guid cellId)
		{
			CellWrapper result = null;
			foreach (FormTab tab in this.Form.Tabs)
			{
				if (tab.Id == tabId)
				{
					foreach (FormSection section in tab.Sections)
					{
						if (sectionId == section.Id)
						{
							foreach (CellWrapper cell in section.Cells)
							{
								if (cell.Id == cellId)
								{
									result = cell;
									break;
								}
							}
							break;
						}
					}
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Metadata-side counterpart of FindCell. It supplies the value stored in
		/// Selection.Transaction after a cell is added or removed.
		/// </summary>
		public FormCell FindCellDescriptor(Guid pageId, Guid sectionId, Guid cellId)
		{
			FormCell result = null;
			foreach (Section page in this.Layout.TabList)
			{
				if (page.Id == pageId)
				{
					foreach (ReportSection item in page.Items)
					{
						if (sectionId == item.Id)
						{
							foreach (FormCell cell in item.Cells)
							{
								if (cell.Id == cellId)
								{
									result = cell;
									break;
								}
							}
							break;
						}
					}
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Converts the control-relative point to screen coordinates and hit-tests the tab host for
		/// a new selection. It repaints the panels of the old and new sections so the highlight
		/// moves, stores the selection and refreshes the side panel.
		/// </summary>
		public ContextHolder CreateMenu(Control control, int x, int y)
		{
			Point subPoint = new Point(x, y);
			Point screenPoint = control.PointToScreen(subPoint);
			BorderedTabPage gridSession = this.DockManager.CurrentTab;
			ContextHolder sel = this.DockManager.HitTest(screenPoint.X, screenPoint.Y);
			if (sel.Connection != null)
			{
				PaintablePanel2 previousPanel = null;
				// A panel for the previous section is looked up only when that section is a
				// SizedEntity, and the same rule applies to the new section below.
				if (this.Selection != null && this.Selection.Connection != null && (this.Selection.Connection as SizedEntity) != null)
				{
					previousPanel = (this.Selection.Connection.GetPanel(this.DockManager) as PaintablePanel2);
				}
				PaintablePanel2 selectedPanel = null;
				if ((sel.Connection as SizedEntity) != null)
				{
					selectedPanel = (sel.Connection.GetPanel(this.DockManager) as PaintablePanel2);
				}
				// Skips repainting the old panel when it is the same panel that is repainted just
				// below.
				if (previousPanel != null && previousPanel != selectedPanel)
				{
					previousPanel.Invalidate();
				}
				if (selectedPanel != null)
				{
					selectedPanel.Invalidate();
				}
				// When either panel is missing, the whole page panel is repainted instead, so the
				// old or new highlight still clears.
				if (selectedPanel == null || previousPanel == null)
				{
					sel.Session.GetPanel(this.DockManager).Invalidate();
				}
			}
			else
			{
				// With no section hit, only the page panel and the host need repainting.
				PaintablePanel panel = sel.Session.GetPanel(this.DockManager) as PaintablePanel;
				panel.Invalidate();
			}
			this.DockManager.Invalidate();
			this.Selection = sel;
			this.RefreshUi();
			return sel;
		}

		/// <summary>
		/// Returns the current selection unchanged, without hit testing or repainting.
		/// </summary>
		public ContextHolder CreateDefaultMenu()
		{
			return this.Selection;
		}

		/// <summary>
		/// Finds the Layout page whose TabPage is now selected and moves the selection to that
		/// page, clearing the section and cell. If no page matches, the selection stays as it was.
		/// </summary>
		public void OnTabSelected(object sender, TabControlEventArgs e)
		{
			TabControl tc = this.Layout.GetTabControl(this.DockManager);
			TabPage cTab = tc.SelectedTab;
			foreach (Section page in this.Layout.TabList)
			{
				TabPage y = page.GetTabPage(this.DockManager);
				if (y == cTab)
				{
					this.Selection.Session = page;
					this.Selection.Connection = null;
					this.Selection.Transaction = null;
					this.RefreshUi();
					break;
				}
			}
		}

		/// <summary>
		/// Order matters here: UpdatePropertyGrid creates editors lazily, and UpdateToolbarButtons
		/// then calls GetPriority on them.
		/// </summary>
		public void RefreshUi()
		{
			this.UpdatePropertyGrid();
			this.UpdateToolbarButtons();
			this.UpdateControlStates();
		}

		/// <summary>
		/// A Line Section is always allowed, even with no attribute. Otherwise the attribute must
		/// exist: string or memo fits Html and Texting sections, and set fits List sections. For
		/// example, a memo attribute with "List Section" gives false, and a null section name gives
		/// false.
		/// </summary>
		public bool CanAddCell(AttributeDef attribute, string sectionName)
		{
			if (sectionName == "Line Section")
			{
				return true;
			}
			if (AttributeDef.IsSameAs(attribute, null))
			{
				return false;
			}
			if ((attribute.DataKind == "string" || attribute.DataKind == "memo") && (sectionName == "Html Section" || sectionName == "Texting Section"))
			{
				return true;
			}
			if (sectionName == "List Section" && attribute.DataKind == "set")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Compares the section's type code, not a display name. Only line sections enable the Cell
		/// button when a section is selected.
		/// </summary>
		public bool IsLineSection(string sectionType)
		{
			bool result;
			if (sectionType == "linesection")
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Adds the section to the tab bound in PageEditor, so PageEditor must be set. sectionName
		/// must be one of the four SectionList strings. Line sections ignore the attribute, and the
		/// other three kinds are built around it.
		/// </summary>
		public FormSection CreateSection(AttributeDef attribute, string sectionName)
		{
			if (sectionName == "Line Section")
			{
				FormSection lineSection = this.PageEditor.GetNode().AddLineSection("New LineSection");
				lineSection.ShowLabel = true;
				return lineSection;
			}
			FormSection section = null;
			if (sectionName == "Html Section")
			{
				section = this.PageEditor.GetNode().AddHtmlSection("New HtmlSection", attribute);
			}
			if (sectionName == "Texting Section")
			{
				section = this.PageEditor.GetNode().AddTextSection("New TextSection", attribute);
			}
			if (sectionName == "List Section")
			{
				section = this.PageEditor.GetNode().AddListSection("New ListSection", attribute);
			}
			section.ShowLabel = true;
			return section;
		}

		/// <summary>
		/// Decodes the active editor's GetPriority bitmask into the arrow buttons. For example, 5
		/// (binary 0101) enables Up and Left and disables Down and Right. A RangeCriterion cell, a
		/// SizedEntity section or no selection leaves the mask at 0, which disables all four.
		/// </summary>
		public void UpdateToolbarButtons()
		{
			int ox = 0;
			if (this.Selection.Transaction != null)
			{
				if ((this.Selection.Transaction as RangeCriterion) == null)
				{
					ox = this.SectionEditor.GetPriority();
				}
			}
			else if (this.Selection.Connection != null)
			{
				if ((this.Selection.Connection as SizedEntity) == null)
				{
					ox = this.CellGroupEditor.GetPriority();
				}
			}
			else if (this.Selection.Session != null)
			{
				ox = this.PageEditor.GetPriority();
			}
			this.MoveUpButton.Enabled = ((ox & 1) != 0);
			this.MoveDownButton.Enabled = ((ox & 2) != 0);
			this.MoveLeftButton.Enabled = ((ox & 4) != 0);
			this.MoveRightButton.Enabled = ((ox & 8) != 0);
		}

		/// <summary>
		/// Sets the action buttons for the deepest selection level. Assignments are guarded so a
		/// property is written only when its value changes.
		/// </summary>
		public void UpdateControlStates()
		{
			AttributeDef selectedCell = this.CellList.SelectedItem as AttributeDef;
			string selectedSection = null;
			if (this.SectionList.SelectedItem != null)
			{
				selectedSection = this.SectionList.SelectedItem.ToString();
			}
			// Cell level: Cell and Page are always allowed, Section depends on CanAddCell and
			// Delete is off for a RangeCriterion cell.
			if (this.Selection.Transaction != null)
			{
				if (!this.CellButton.Enabled)
				{
					this.CellButton.Enabled = true;
				}
				this.SectionButton.Enabled = this.CanAddCell(selectedCell, selectedSection);
				if (!this.PageButton.Enabled)
				{
					this.PageButton.Enabled = true;
				}
				if ((this.Selection.Transaction as RangeCriterion) == null)
				{
					if (!this.DeleteButton.Enabled)
					{
						this.DeleteButton.Enabled = true;
					}
				}
				else if (this.DeleteButton.Enabled)
				{
					this.DeleteButton.Enabled = false;
				}
			}
			else if (this.Selection.Connection != null)
			{
				this.SectionButton.Enabled = this.CanAddCell(selectedCell, selectedSection);
				if ((this.Selection.Connection as SizedEntity) != null)
				{
					if (this.CellButton.Enabled)
					{
						this.CellButton.Enabled = false;
					}
				}
				else
				{
					this.CellButton.Enabled = this.IsLineSection(this.Selection.Connection.SectionType);
				}
				if (!this.PageButton.Enabled)
				{
					this.PageButton.Enabled = true;
				}
				if ((this.Selection.Connection as SizedEntity) == null)
				{
					if (!this.DeleteButton.Enabled)
					{
						this.DeleteButton.Enabled = true;
					}
				}
				else if (this.DeleteButton.Enabled)
				{
					this.DeleteButton.Enabled = false;
				}
			}
			else if (this.Selection.Session != null)
			{
				if (this.CellButton.Enabled)
				{
					this.CellButton.Enabled = false;
				}
				this.PageButton.Enabled = true;
				this.SectionButton.Enabled = this.CanAddCell(selectedCell, selectedSection);
				// Page level: Delete is enabled only while the page's form has more than one tab,
				// so the last page cannot be removed.
				bool flag = this.Selection.Session.Element.TabList.Count > 1;
				this.DeleteButton.Enabled = flag;
			}
			else
			{
				if (this.CellButton.Enabled)
				{
					this.CellButton.Enabled = false;
				}
				if (this.SectionButton.Enabled)
				{
					this.SectionButton.Enabled = false;
				}
			}
			// Save follows IsDirty in both directions.
			if (this.IsDirty && !this.SaveButton.Enabled)
			{
				this.SaveButton.Enabled = true;
			}
			else if (!this.IsDirty && this.SaveButton.Enabled)
			{
				this.SaveButton.Enabled = false;
			}
		}

		/// <summary>
		/// Shows the editor for the deepest selection level in the property grid. Each editor is
		/// created once and subscribed to OnModelChanged at creation, and later selections only
		/// rebind it, so the handler is never added twice. RangeCriterion cells and SizedEntity
		/// sections show an empty grid.
		/// </summary>
		public void UpdatePropertyGrid()
		{
			if (this.Selection.Transaction != null)
			{
				if ((this.Selection.Transaction as RangeCriterion) == null)
				{
					if (this.SectionEditor == null)
					{
						this.SectionEditor = new LayoutCell(this.Selection.Transaction, this.Form);
						this.SectionEditor.StateChanged += new ChangedHandler(this.OnModelChanged);
					}
					else
					{
						this.SectionEditor.BindCell(this.Selection.Transaction);
					}
					this.DetailsGrid.SelectedObject = this.SectionEditor;
					return;
				}
				this.DetailsGrid.SelectedObject = null;
				return;
			}
			else
			{
				if (this.Selection.Connection != null)
				{
					if ((this.Selection.Connection as SizedEntity) == null)
					{
						if (this.CellGroupEditor == null)
						{
							this.CellGroupEditor = new ColumnSection(this.Selection.Connection, this.Form);
							this.CellGroupEditor.StateChanged += new ChangedHandler(this.OnModelChanged);
						}
						else
						{
							this.CellGroupEditor.BindSection(this.Selection.Connection);
						}
						this.DetailsGrid.SelectedObject = this.CellGroupEditor;
						return;
					}
					this.DetailsGrid.SelectedObject = null;
					return;
				}
				else if (this.Selection.Session != null)
				{
					if (this.PageEditor == null)
					{
						this.PageEditor = new TabPageNode(this.Selection.Session, this.Form);
						this.PageEditor.StateChanged += new ChangedHandler(this.OnModelChanged);
					}
					else
					{
						this.PageEditor.LoadNode(this.Selection.Session);
					}
					this.DetailsGrid.SelectedObject = this.PageEditor;
				}
				return;
			}
		}

		/// <summary>
		/// Re-reads Layout from the model's XML and re-attaches it to the host, so the drawn form
		/// and the Find*Descriptor and FindSectionItem lookups see the edit. It then marks the
		/// editor dirty. The property grid is not refreshed here, so callers do that themselves.
		/// </summary>
		public void OnModelChanged(object sender, EventArgs e)
		{
			XmlStringReader lookup = new XmlStringReader(this.Form.Path);
			if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(lookup)))
			{
				this.Layout.ReadXml(XmlStringReader.ToXmlReader(lookup));
			}
			TabControl tc = this.Layout.GetTabControl(this.DockManager);
			// Removing the handler before Attach and adding it back after leaves at most one
			// subscription on this tab control, and tab events raised on it during Attach are not
			// handled.
			tc.Selected -= this.OnTabSelected;
			this.DockManager.Attach(this.Layout);
			tc.Selected += this.OnTabSelected;
			this.IsDirty = true;
			this.UpdateToolbarButtons();
			this.UpdateControlStates();
		}

		/// <summary>
		/// InitializeComponent runs here rather than in a constructor, so every control and the tab
		/// host exist only from this point.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.InitializeComponent();
			this.DockManager = new TabFormHost();
			this.DockManager.Attach(this.Layout);
			TabControl tc = this.Layout.GetTabControl(this.DockManager);
			tc.Selected += this.OnTabSelected;
			this.DockManager.AddToContainer(this.MainSplitter.Panel1, "pimForm", 1);
			this.DetailsGrid = new PropertyGrid
			{
				Dock = DockStyle.Fill,
				Size = new Size(200, 200)
			};
			this.EditSplitter.Panel2.Controls.Add(this.DetailsGrid);
			// Selects the page with the lowest Order, and `<=` lets a later page win a tie. For
			// example, orders 2, 0, 0 select the third page. With no pages the selection stays
			// empty.
			Section firstPage = null;
			int lowestOrder = 65535;
			foreach (Section page in this.Layout.TabList)
			{
				if (page.Order <= lowestOrder)
				{
					lowestOrder = page.Order;
					firstPage = page;
				}
			}
			this.Selection.Session = firstPage;
			this.ItemNameBox.ReadOnly = !this.IsEditable;
			this.ItemNameBox.Text = this.Entity.LogicalName;
			// Setting CellList.SelectedIndex inside LoadCells raises OnCellSelectionChanged while
			// SectionList is still empty. RefreshUi then recomputes every state once all lists are
			// filled.
			this.LoadCells();
			this.LoadSections();
			this.LoadDataTypes();
			this.RefreshUi();
			this.MainSplitter.SplitterWidth = 1;
			this.MainSplitter.IsSplitterFixed = true;
			this.EditSplitter.SplitterWidth = 1;
		}

		/// <summary>
		/// The order here sets the drop-down order only. NewAttribute matches on the text.
		/// </summary>
		public void LoadDataTypes()
		{
			this.DataTypeList.Items.Add("boolean");
			this.DataTypeList.Items.Add("datetime");
			this.DataTypeList.Items.Add("decimal");
			this.DataTypeList.Items.Add("enum");
			this.DataTypeList.Items.Add("guid");
			this.DataTypeList.Items.Add("image");
			this.DataTypeList.Items.Add("integer");
			this.DataTypeList.Items.Add("memo");
			this.DataTypeList.Items.Add("string");
		}

		/// <summary>
		/// Lists only attributes whose TypeName is "simple" and preselects the first so AddCell has
		/// a value.
		/// </summary>
		public void LoadCells()
		{
			foreach (AttributeDef attribute in this.Entity.Attributes)
			{
				if (attribute.TypeName == "simple")
				{
					this.CellList.Items.Add(attribute);
				}
			}
			if (this.CellList.Items.Count > 0)
			{
				this.CellList.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Index 0, "Html Section", is the default section kind.
		/// </summary>
		public void LoadSections()
		{
			this.SectionList.Items.Add("Html Section");
			this.SectionList.Items.Add("Line Section");
			this.SectionList.Items.Add("List Section");
			this.SectionList.Items.Add("Texting Section");
			this.SectionList.SelectedIndex = 0;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		/// <summary>
		/// Asks to save only when dirty. Yes saves through SaveAndClose. Cancel is never set, so
		/// the form closes after either answer.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if (this.IsDirty)
			{
				MessageBoxButtons buttons = MessageBoxButtons.YesNo;
				DialogResult result = MessageBox.Show(Resources.FormEditorDirtyWarning, Resources.FormEditorDirtyCaption, buttons);
				if (result == DialogResult.Yes)
				{
					this.SaveAndClose();
				}
			}
		}

		public void OnDesignSurfaceReady(Control surface)
		{
		}

		/// <summary>
		/// Returns the editor for the current level, or null for a RangeCriterion cell. Unlike
		/// UpdatePropertyGrid, a SizedEntity section still returns CellGroupEditor, which can be
		/// null if none was created. The Move handlers check for null.
		/// </summary>
		public FormModuleBase GetActiveEditor()
		{
			if (this.Selection.Transaction != null)
			{
				if ((this.Selection.Transaction as RangeCriterion) == null)
				{
					return this.SectionEditor;
				}
				return null;
			}
			else
			{
				if (this.Selection.Connection != null)
				{
					return this.CellGroupEditor;
				}
				return this.PageEditor;
			}
		}

		/// <summary>
		/// For an editable entity, applies any pending item name and then locks editing, so a
		/// second call skips that part. It then closes whichever workspace has changes and resets
		/// the shared metadata store.
		/// </summary>
		public void SaveAndClose()
		{
			if (this.IsEditable)
			{
				this.IsEditorClosed = true;
				this.IsEditable = false;
				if (this.ItemNameChanged)
				{
					this.ItemNameChanged = false;
					this.ApplyItemName();
				}
				this.ItemNameBox.ReadOnly = true;
			}
			if (this.ModelSession.HasChanges)
			{
				this.ModelSession.Close();
			}
			if (this.FormSession.HasChanges)
			{
				this.FormSession.Close();
			}
			MetadataStore.Reset2();
		}

		/// <summary>
		/// Each arrow handler calls one method on the active editor (Up calls Validate, Down calls
		/// Refresh, Right calls Unload, Left calls Load) and then refreshes the panel so the arrows
		/// reflect the new priority.
		/// </summary>
		public void MoveItemUp(object sender, EventArgs e)
		{
			FormModuleBase sec = this.GetActiveEditor();
			if (sec != null)
			{
				sec.Validate();
			}
			this.RefreshUi();
		}

		public void MoveItemDown(object sender, EventArgs e)
		{
			FormModuleBase sec = this.GetActiveEditor();
			if (sec != null)
			{
				sec.Refresh();
			}
			this.RefreshUi();
		}

		public void MoveItemRight(object sender, EventArgs e)
		{
			FormModuleBase sec = this.GetActiveEditor();
			if (sec != null)
			{
				sec.Unload();
			}
			this.RefreshUi();
		}

		public void MoveItemLeft(object sender, EventArgs e)
		{
			FormModuleBase sec = this.GetActiveEditor();
			if (sec != null)
			{
				sec.Load();
			}
			this.RefreshUi();
		}

		/// <summary>
		/// Adds the selected attribute as a cell. The target depends on the selection level: an
		/// empty slot, after the selected cell, or into the selected section. The new cell is then
		/// selected. A page-only selection or no chosen attribute does nothing.
		/// </summary>
		public void AddCell(object sender, EventArgs e)
		{
			AttributeDef selectedCell = this.CellList.SelectedItem as AttributeDef;
			if (AttributeDef.IsSameAs(selectedCell, null))
			{
				return;
			}
			CellWrapper pRow = null;
			FormSection grid;
			if (this.Selection.Transaction != null)
			{
				if ((this.Selection.Transaction as RangeCriterion) != null)
				{
					// A RangeCriterion cell carries the row and column where the new 1×1 cell is
					// placed, inside the section found from the selected page and section ids.
					grid = this.FindSection(this.Selection.Session.Id, this.Selection.Connection.Id);
					pRow = grid.AddCellAutoSpan(this.Selection.Transaction.Row, this.Selection.Transaction.Col, selectedCell.Caption, ShellUtilities.MapFieldType(selectedCell.DataKind), new AttributeDef[]
					{
						selectedCell
					});
					pRow.RowSpan = 1;
					pRow.ColSpan = 1;
					// Layout must be re-read before FindCellDescriptor, or the new cell's
					// descriptor would not be found.
					this.OnModelChanged(null, null);
					this.Selection.Transaction = this.FindCellDescriptor(pRow.Section.Tab.Id, pRow.Section.Id, pRow.Id);
					this.UpdateControlStates();
					this.UpdateToolbarButtons();
					this.UpdatePropertyGrid();
					this.DockManager.Invalidate(true);
				}
				else
				{
					// For an ordinary cell, the new cell is created at row 0, column 0 of that
					// cell's section and then handed to the cell editor's InsertCellAfter.
					grid = this.SectionEditor.GetCell().Section;
					pRow = grid.AddCellAutoSpan(0, 0, selectedCell.Caption, ShellUtilities.MapFieldType(selectedCell.DataKind), new AttributeDef[]
					{
						selectedCell
					});
					this.SectionEditor.InsertCellAfter(pRow);
					this.Selection.Transaction = this.FindCellDescriptor(pRow.Section.Tab.Id, pRow.Section.Id, pRow.Id);
					this.UpdatePropertyGrid();
					this.DockManager.Invalidate(true);
				}
			}
			else if (this.Selection.Connection != null)
			{
				// For a section selection, the new cell is created in the editor's section and
				// handed to AddColumn.
				grid = this.CellGroupEditor.GetData();
				pRow = grid.AddCellAutoSpan(0, 0, selectedCell.Caption, ShellUtilities.MapFieldType(selectedCell.DataKind), new AttributeDef[]
				{
					selectedCell
				});
				this.CellGroupEditor.AddColumn(pRow);
				this.Selection.Transaction = this.FindCellDescriptor(pRow.Section.Tab.Id, pRow.Section.Id, pRow.Id);
				this.UpdatePropertyGrid();
				this.DockManager.Invalidate(true);
			}
		}

		/// <summary>
		/// Adds a section of the chosen kind at the current level and selects it. Page level adds
		/// it to the page through PageEditor. A SizedEntity section slot copies that slot's
		/// position. An ordinary section goes through CellGroupEditor. A selected cell goes through
		/// SectionEditor, and the selection moves up to the new section.
		/// </summary>
		public void AddSection(object sender, EventArgs e)
		{
			AttributeDef selectedCell = this.CellList.SelectedItem as AttributeDef;
			string selectedSection = this.SectionList.SelectedItem.ToString();
			if (this.Selection.Session != null && this.Selection.Connection == null)
			{
				FormSection newSection = this.CreateSection(selectedCell, selectedSection);
				this.PageEditor.AddItem(newSection);
				this.Selection.Connection = this.FindSectionItem(newSection.Tab.Id, newSection.Id);
				this.UpdatePropertyGrid();
				this.DockManager.Validate();
				this.UpdateControlStates();
			}
			else if (this.Selection.Transaction == null && this.Selection.Connection != null)
			{
				if ((this.Selection.Connection as SizedEntity) != null)
				{
					FormTab pPage = this.FindTab(this.Selection.Session.Id);
					FormSection newSection = this.CreateSection(selectedCell, selectedSection);
					// The new section takes the slot's column and row with a row span of 1. Column
					// 0 places it in the left column and any other column in the right, so column
					// 1 gives "rightcolumn".
					newSection.Column = this.Selection.Connection.Column;
					newSection.Row = this.Selection.Connection.Row;
					newSection.RowSpan = 1;
					if (this.Selection.Connection.Column == 0)
					{
						newSection.Placement = "leftcolumn";
					}
					else
					{
						newSection.Placement = "rightcolumn";
					}
					pPage.Sections.Add(newSection);
					// Layout is re-read before FindSectionItem so the section just added can be
					// found.
					this.OnModelChanged(null, null);
					this.Selection.Connection = this.FindSectionItem(newSection.Tab.Id, newSection.Id);
				}
				else
				{
					FormSection newSection = this.CreateSection(selectedCell, selectedSection);
					this.CellGroupEditor.AddSection(newSection);
					this.Selection.Connection = this.FindSectionItem(newSection.Tab.Id, newSection.Id);
				}
				this.UpdatePropertyGrid();
				this.DockManager.Invalidate(true);
			}
			else if (this.Selection.Transaction != null)
			{
				FormSection newSection = this.CreateSection(selectedCell, selectedSection);
				this.SectionEditor.AddTwoColumnSection(newSection);
				this.Selection.Connection = this.FindSectionItem(newSection.Tab.Id, newSection.Id);
				this.Selection.Transaction = null;
				this.UpdatePropertyGrid();
				this.DockManager.Invalidate(true);
			}
			this.UpdateControlStates();
		}

		/// <summary>
		/// Appends a "New Tab" page to the form through the page editor, creating and subscribing
		/// that editor first if no page was selected before. It then selects the page and shows its
		/// tab.
		/// </summary>
		public void AddPage(object sender, EventArgs e)
		{
			if (this.PageEditor == null)
			{
				this.PageEditor = new TabPageNode(this.Selection.Session, this.Form);
				this.PageEditor.StateChanged += new ChangedHandler(this.OnModelChanged);
			}
			FormTab tab = this.PageEditor.GetNode().Form.AddTab("New Tab");
			this.PageEditor.AddChildNode(tab);
			this.Selection.Session = this.FindPage(tab.Id);
			TabControl tc = this.Selection.Session.Element.GetTabControl(this.DockManager);
			tc.SelectedTab = this.Selection.Session.GetTabPage(this.DockManager);
			this.UpdatePropertyGrid();
			this.DockManager.Validate();
			this.UpdateControlStates();
		}

		/// <summary>
		/// Save button handler. IsDirty is cleared after saving so OnClosing does not prompt again.
		/// </summary>
		public void SaveAttribute(object sender, EventArgs e)
		{
			this.SaveAndClose();
			this.IsDirty = false;
			this.SaveButton.Enabled = false;
		}

		/// <summary>
		/// Creates an attribute of the chosen type on the entity type after rejecting a blank name,
		/// a missing type or a name already used. It then re-reads the entity metadata and offers
		/// the new attribute in CellList.
		/// </summary>
		public void NewAttribute(object sender, EventArgs e)
		{
			if (!(this.AttributeNameBox.Text.Trim() != "") || this.DataTypeList.SelectedItem == null)
			{
				MessageBoxButtons buttons = MessageBoxButtons.OK;
				MessageBox.Show(Resources.InvalidNewAttrWarning, Resources.InvalidNewAttrCaption, buttons);
				return;
			}
			// The duplicate check compares against the trimmed name, while the Add calls below
			// receive the text as typed.
			foreach (AttributeDef existing in this.Entity.Attributes)
			{
				if (existing.Name == this.AttributeNameBox.Text.Trim())
				{
					MessageBoxButtons buttons = MessageBoxButtons.OK;
					MessageBox.Show(Resources.DuplicateNewAttrWarning, Resources.DuplicateNewAttrCaption, buttons);
					return;
				}
			}
			EntityModel modelMeta = this.Metadata.GetModelByName("model");
			string selectedType = this.DataTypeList.SelectedItem as string;
			AttributeItem attribute = null;
			switch (selectedType)
			{
			case "boolean":
				attribute = this.EntityType.AddBooleanAttribute(this.AttributeNameBox.Text);
				break;
			case "datetime":
				attribute = this.EntityType.AddDateTimeAttribute(this.AttributeNameBox.Text);
				break;
			case "decimal":
				attribute = this.EntityType.AddDecimalAttribute(this.AttributeNameBox.Text);
				break;
			case "enum":
				attribute = this.EntityType.AddEnumAttribute(this.AttributeNameBox.Text, new string[0]);
				break;
			case "guid":
				attribute = this.EntityType.AddGuidAttribute(this.AttributeNameBox.Text);
				break;
			case "image":
				attribute = this.EntityType.AddImageAttribute(this.AttributeNameBox.Text);
				break;
			case "integer":
				attribute = this.EntityType.AddIntegerAttribute(this.AttributeNameBox.Text);
				break;
			case "memo":
				attribute = this.EntityType.AddMemoAttribute(this.AttributeNameBox.Text);
				break;
			case "string":
				// String attributes get length 255. Enum attributes above start with no values.
				attribute = this.EntityType.AddStringAttribute(this.AttributeNameBox.Text, 255);
				break;
			}
			if (attribute != null)
			{
				// Both the cached entity and this.Entity are re-read from the owner XML, so each
				// one lists the new attribute.
				Entity entityTarget = this.Metadata.FetchEntity(this.Entity.Id);
				XmlStringReader modelLookup = new XmlStringReader(this.EntityType.OwnerPath);
				if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(modelLookup)))
				{
					entityTarget.ReadXml(XmlStringReader.ToXmlReader(modelLookup));
				}
				XmlStringReader lookup = new XmlStringReader(this.EntityType.OwnerPath);
				if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(lookup)))
				{
					this.Entity.ReadXml(XmlStringReader.ToXmlReader(lookup));
				}
				// The new attribute is found by id and added without the "simple" filter that
				// LoadCells applies.
				foreach (AttributeDef added in this.Entity.Attributes)
				{
					if (added.Id == attribute.Id)
					{
						this.CellList.Items.Add(added);
						break;
					}
				}
			}
			this.IsDirty = true;
			this.UpdateControlStates();
		}

		/// <summary>
		/// Deletes at the current level. For a cell, it first picks which cell to select next and
		/// then calls DuplicateCell on the selected cell. The section branch calls RemoveSection
		/// and the page branch calls AddNodeEntry, and neither refreshes the panel here.
		/// </summary>
		public void DeleteSelected(object sender, EventArgs e)
		{
			if (this.Selection.Transaction != null)
			{
				FormSection pGrid = this.SectionEditor.GetCell().Section;
				CellWrapper pRow = this.SectionEditor.GetCell();
				CellWrapper nextActiveRow = null;
				// Picks the other cell with the lowest row at or below the current row, with later
				// cells winning ties. If the current row is 2 and other cells sit in rows 1, 3 and
				// 5, row 3 is chosen.
				foreach (CellWrapper cell in pGrid.Cells)
				{
					if (cell.Id != pRow.Id && cell.Row >= pRow.Row)
					{
						if (nextActiveRow == null)
						{
							nextActiveRow = cell;
						}
						else if (nextActiveRow.Row >= cell.Row)
						{
							nextActiveRow = cell;
						}
					}
				}
				// If no cell lies at or below, it picks the highest row above instead. For
				// example, rows 0 and 1 give row 1.
				if (nextActiveRow == null)
				{
					foreach (CellWrapper cell in pGrid.Cells)
					{
						if (cell.Id != pRow.Id && cell.Row <= pRow.Row)
						{
							if (nextActiveRow == null)
							{
								nextActiveRow = cell;
							}
							else if (nextActiveRow.Row <= cell.Row)
							{
								nextActiveRow = cell;
							}
						}
					}
				}
				this.SectionEditor.DuplicateCell(this.SectionEditor.GetCell());
				if (nextActiveRow != null)
				{
					this.Selection.Transaction = this.FindCellDescriptor(nextActiveRow.Section.Tab.Id, nextActiveRow.Section.Id, nextActiveRow.Id);
				}
				else
				{
					this.Selection.Transaction = null;
					this.Selection.Connection = this.FindSectionItem(pRow.Section.Tab.Id, pRow.Section.Id);
					if (this.CellGroupEditor == null)
					{
						this.CellGroupEditor = new ColumnSection(this.Selection.Connection, this.Form);
						this.CellGroupEditor.StateChanged += new ChangedHandler(this.OnModelChanged);
					}
				}
				this.UpdatePropertyGrid();
				this.DockManager.Invalidate(true);
				this.UpdateControlStates();
				return;
			}
			if (this.Selection.Connection != null)
			{
				this.CellGroupEditor.RemoveSection(this.CellGroupEditor.GetData());
				return;
			}
			this.PageEditor.AddNodeEntry(this.PageEditor.GetNode());
		}

		/// <summary>
		/// Both list handlers recompute button states, because the Section button depends on the
		/// chosen attribute and section kind.
		/// </summary>
		public void OnCellSelectionChanged(object sender, EventArgs e)
		{
			this.UpdateControlStates();
		}

		public void OnSectionSelectionChanged(object sender, EventArgs e)
		{
			this.UpdateControlStates();
		}

		/// <summary>
		/// Only flags the change. SaveAndClose applies the name.
		/// </summary>
		public void OnItemNameChanged(object sender, EventArgs e)
		{
			this.ItemNameChanged = true;
		}

		/// <summary>
		/// Copies the item name into every name of the entity type, the item link, the data view
		/// and the form. It then re-reads Entity and Layout so the metadata matches. The link's
		/// relation name is the identifier form in lower case, and its CsName is the identifier
		/// form.
		/// </summary>
		public void ApplyItemName()
		{
			this.EntityType.EntityName = this.ItemNameBox.Text;
			this.EntityType.DisplayName = this.ItemNameBox.Text;
			this.EntityType.CsName = this.ItemNameBox.Text;
			this.EntityType.DbName = this.ItemNameBox.Text;
			XmlStringReader lookup = new XmlStringReader(this.EntityType.OwnerPath);
			if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(lookup)))
			{
				this.Entity.ReadXml(XmlStringReader.ToXmlReader(lookup));
			}
			if (this.ItemDefinition != null)
			{
				this.ItemDefinition.DisplayName = this.ItemNameBox.Text;
				this.ItemDefinition.RelationName = AppHelpers.ToIdentifier(this.ItemNameBox.Text).ToLower();
				this.ItemDefinition.CsName = AppHelpers.ToIdentifier(this.ItemNameBox.Text);
				this.ItemDefinition.DbName = this.ItemNameBox.Text;
			}
			if (this.FormView != null)
			{
				this.FormView.Name = this.ItemNameBox.Text;
			}
			if (this.Form != null)
			{
				this.Form.FormName = this.ItemNameBox.Text;
				lookup = new XmlStringReader(this.Form.Path);
				if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(lookup)))
				{
					this.Layout.ReadXml(XmlStringReader.ToXmlReader(lookup));
				}
			}
		}

		/// <summary>
		/// Disposes the components container only on explicit disposal and only when one was
		/// assigned.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.Components != null)
			{
				this.Components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the side panel, sets fixed positions and wires each button and list to its
		/// handler here. Save starts disabled until UpdateControlStates sees IsDirty.
		/// </summary>
		public void InitializeComponent()
		{
			this.MainSplitter = new SplitContainer();
			this.EditSplitter = new SplitContainer();
			this.DeleteButton = new Button();
			this.NewAttributeButton = new Button();
			this.DataTypeList = new ComboBox();
			this.AttributeNameBox = new TextBox();
			this.SaveButton = new Button();
			this.PageButton = new Button();
			this.SectionButton = new Button();
			this.CellButton = new Button();
			this.SectionList = new ComboBox();
			this.CellList = new ComboBox();
			this.MoveDownButton = new Button();
			this.MoveUpButton = new Button();
			this.MoveRightButton = new Button();
			this.MoveLeftButton = new Button();
			this.ItemNameLabel = new Label();
			this.ItemNameBox = new TextBox();
			this.MainSplitter.Panel2.SuspendLayout();
			this.MainSplitter.SuspendLayout();
			this.EditSplitter.Panel1.SuspendLayout();
			this.EditSplitter.SuspendLayout();
			base.SuspendLayout();
			this.MainSplitter.BorderStyle = BorderStyle.Fixed3D;
			this.MainSplitter.Dock = DockStyle.Fill;
			this.MainSplitter.FixedPanel = FixedPanel.Panel2;
			this.MainSplitter.Location = new Point(0, 0);
			this.MainSplitter.Name = "splitContainer1";
			this.MainSplitter.Panel1.Padding = new Padding(5);
			this.MainSplitter.Panel2.Controls.Add(this.EditSplitter);
			this.MainSplitter.Size = new Size(673, 498);
			this.MainSplitter.SplitterDistance = 463;
			this.MainSplitter.TabIndex = 1;
			this.EditSplitter.BorderStyle = BorderStyle.Fixed3D;
			this.EditSplitter.Dock = DockStyle.Fill;
			this.EditSplitter.Location = new Point(0, 0);
			this.EditSplitter.Name = "splitContainer2";
			this.EditSplitter.Orientation = Orientation.Horizontal;
			this.EditSplitter.Panel1.Controls.Add(this.ItemNameBox);
			this.EditSplitter.Panel1.Controls.Add(this.ItemNameLabel);
			this.EditSplitter.Panel1.Controls.Add(this.DeleteButton);
			this.EditSplitter.Panel1.Controls.Add(this.NewAttributeButton);
			this.EditSplitter.Panel1.Controls.Add(this.DataTypeList);
			this.EditSplitter.Panel1.Controls.Add(this.AttributeNameBox);
			this.EditSplitter.Panel1.Controls.Add(this.SaveButton);
			this.EditSplitter.Panel1.Controls.Add(this.PageButton);
			this.EditSplitter.Panel1.Controls.Add(this.SectionButton);
			this.EditSplitter.Panel1.Controls.Add(this.CellButton);
			this.EditSplitter.Panel1.Controls.Add(this.SectionList);
			this.EditSplitter.Panel1.Controls.Add(this.CellList);
			this.EditSplitter.Panel1.Controls.Add(this.MoveDownButton);
			this.EditSplitter.Panel1.Controls.Add(this.MoveUpButton);
			this.EditSplitter.Panel1.Controls.Add(this.MoveRightButton);
			this.EditSplitter.Panel1.Controls.Add(this.MoveLeftButton);
			this.EditSplitter.Panel2.Padding = new Padding(5);
			this.EditSplitter.Size = new Size(206, 498);
			this.EditSplitter.SplitterDistance = 160;
			this.EditSplitter.TabIndex = 4;
			this.DeleteButton.Location = new Point(28, 130);
			this.DeleteButton.Name = "btnDelete";
			this.DeleteButton.Size = new Size(75, 23);
			this.DeleteButton.TabIndex = 13;
			this.DeleteButton.Text = "Delete";
			this.DeleteButton.UseVisualStyleBackColor = true;
			this.DeleteButton.Click += this.DeleteSelected;
			this.NewAttributeButton.Location = new Point(139, 74);
			this.NewAttributeButton.Name = "btnNewAttr";
			this.NewAttributeButton.Size = new Size(60, 23);
			this.NewAttributeButton.TabIndex = 12;
			this.NewAttributeButton.Text = "New";
			this.NewAttributeButton.UseVisualStyleBackColor = true;
			this.NewAttributeButton.Click += this.NewAttribute;
			this.DataTypeList.FormattingEnabled = true;
			this.DataTypeList.Location = new Point(82, 75);
			this.DataTypeList.Name = "cbxDataType";
			this.DataTypeList.Size = new Size(57, 21);
			this.DataTypeList.TabIndex = 11;
			this.AttributeNameBox.Location = new Point(6, 75);
			this.AttributeNameBox.Name = "txtAttrName";
			this.AttributeNameBox.Size = new Size(75, 20);
			this.AttributeNameBox.TabIndex = 10;
			this.SaveButton.Enabled = false;
			this.SaveButton.Location = new Point(113, 129);
			this.SaveButton.Name = "btnSave";
			this.SaveButton.Size = new Size(75, 23);
			this.SaveButton.TabIndex = 9;
			this.SaveButton.Text = "Save";
			this.SaveButton.UseVisualStyleBackColor = true;
			this.SaveButton.Click += this.SaveAttribute;
			this.PageButton.Location = new Point(139, 50);
			this.PageButton.Name = "btnTab";
			this.PageButton.Size = new Size(60, 23);
			this.PageButton.TabIndex = 8;
			this.PageButton.Text = "Page";
			this.PageButton.UseVisualStyleBackColor = true;
			this.PageButton.Click += this.AddPage;
			this.SectionButton.Location = new Point(139, 27);
			this.SectionButton.Name = "btnSection";
			this.SectionButton.Size = new Size(60, 23);
			this.SectionButton.TabIndex = 7;
			this.SectionButton.Text = "Section";
			this.SectionButton.UseVisualStyleBackColor = true;
			this.SectionButton.Click += this.AddSection;
			this.CellButton.Location = new Point(139, 5);
			this.CellButton.Name = "btnAddCell";
			this.CellButton.Size = new Size(60, 23);
			this.CellButton.TabIndex = 6;
			this.CellButton.Text = "Cell";
			this.CellButton.UseVisualStyleBackColor = true;
			this.CellButton.Click += this.AddCell;
			this.SectionList.FormattingEnabled = true;
			this.SectionList.Location = new Point(54, 29);
			this.SectionList.Name = "cbxSections";
			this.SectionList.Size = new Size(85, 21);
			this.SectionList.TabIndex = 5;
			this.SectionList.SelectedIndexChanged += this.OnSectionSelectionChanged;
			this.CellList.FormattingEnabled = true;
			this.CellList.Location = new Point(54, 6);
			this.CellList.Name = "cbxCells";
			this.CellList.Size = new Size(85, 21);
			this.CellList.TabIndex = 4;
			this.CellList.SelectedIndexChanged += this.OnCellSelectionChanged;
			this.MoveDownButton.Location = new Point(18, 49);
			this.MoveDownButton.Name = "btnDown";
			this.MoveDownButton.Size = new Size(24, 24);
			this.MoveDownButton.TabIndex = 2;
			this.MoveDownButton.Text = "button1";
			this.MoveDownButton.UseVisualStyleBackColor = true;
			this.MoveDownButton.Click += this.MoveItemDown;
			this.MoveUpButton.Location = new Point(18, 3);
			this.MoveUpButton.Name = "btnUp";
			this.MoveUpButton.Size = new Size(24, 24);
			this.MoveUpButton.TabIndex = 0;
			this.MoveUpButton.Text = "button1";
			this.MoveUpButton.UseVisualStyleBackColor = true;
			this.MoveUpButton.Click += this.MoveItemUp;
			this.MoveRightButton.Location = new Point(30, 26);
			this.MoveRightButton.Name = "btnRight";
			this.MoveRightButton.Size = new Size(24, 24);
			this.MoveRightButton.TabIndex = 1;
			this.MoveRightButton.Text = "button1";
			this.MoveRightButton.UseVisualStyleBackColor = true;
			this.MoveRightButton.Click += this.MoveItemRight;
			this.MoveLeftButton.Location = new Point(5, 26);
			this.MoveLeftButton.Name = "btnLeft";
			this.MoveLeftButton.Size = new Size(24, 24);
			this.MoveLeftButton.TabIndex = 3;
			this.MoveLeftButton.Text = "button1";
			this.MoveLeftButton.UseVisualStyleBackColor = true;
			this.MoveLeftButton.Click += this.MoveItemLeft;
			this.ItemNameLabel.AutoSize = true;
			this.ItemNameLabel.Location = new Point(10, 111);
			this.ItemNameLabel.Name = "label1";
			this.ItemNameLabel.Size = new Size(58, 13);
			this.ItemNameLabel.TabIndex = 14;
			this.ItemNameLabel.Text = "Item Name";
			this.ItemNameBox.Location = new Point(85, 107);
			this.ItemNameBox.Name = "txtItemName";
			this.ItemNameBox.Size = new Size(114, 20);
			this.ItemNameBox.TabIndex = 15;
			this.ItemNameBox.TextChanged += this.OnItemNameChanged;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(673, 498);
			base.Controls.Add(this.MainSplitter);
			base.Name = "FormEditor";
			this.Text = "Form Editor";
			this.MainSplitter.Panel2.ResumeLayout(false);
			this.MainSplitter.ResumeLayout(false);
			this.EditSplitter.Panel1.ResumeLayout(false);
			this.EditSplitter.Panel1.PerformLayout();
			this.EditSplitter.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
