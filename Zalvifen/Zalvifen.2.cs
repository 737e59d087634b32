/*
 * Holds the object-model wrappers and WinForms pieces of the personal-information module.
 * LinkCollection and ViewCollection wrap a RemoteAssociateCollection: they forward size and copy
 * calls to it and enumerate it through a FilteredEnumerator that turns each DomainObject into a
 * FormSection or WebResource. EntityRecord stores one value cell per attribute for a single record
 * id. ModelView2 reads and writes named fields and collections of a backing DomainObject.
 * PimObjectFolders puts a folder tree above an item list, and its toolbar creates, deletes and
 * refreshes items. NamedEntityIndex resolves relations by name through a lookup table it builds on
 * first use.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Data.SqlTypes;
using System.Web;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.Mail;
using System.Resources;
using System.Windows.Forms.Layout;
using Zalvifen.Pim;
namespace Zalvifen
{
    /// <summary>
    /// Data管理类,数据操作维护主要接口类，主要用于连结集合
    /// </summary>
	public class LinkCollection:ICollection,IEnumerable,IValueConverter
	{
        /// <summary>
        /// underlying collection
        /// </summary>
        public RemoteAssociateCollection Source = null;
		/// <summary>
		/// The wrapper keeps no state of its own besides Source; every member reads or changes that
		/// collection, so two wrappers over the same Source see the same items.
		/// </summary>
		public LinkCollection (RemoteAssociateCollection collection)
		{
			Source = collection;
		}


		/// <summary>
		/// A null wrapper maps to null rather than throwing, and FromSource does the same in the
		/// other direction.
		/// </summary>
		public static RemoteAssociateCollection ToSource(LinkCollection links)
		{
			return links!=null?links.Source:null;
		}

		public static LinkCollection FromSource(RemoteAssociateCollection collection)
		{
			return collection!=null?new LinkCollection(collection):null;
		}

		/// <summary>
		/// 获取该数据集对应的模型实体 or (endext)获取该数据集的模型或对象类型
		/// </summary>
		public Entity OwnerEntity
		{
			get
			{
				// There is no null check, so Source must be set before OwnerEntity or Definition
				// is read.
				return Source.ElementType;
			}
		}
		/// <summary>
		/// 获取详细属性集合
		/// </summary>
		public FormTab Definition
		{
			get
			{
				return FormTab.FromRow(Source.Parent);
			}
		}
		/// <summary>
		/// 获取第一个索引值索引的对象
		/// </summary>
		public FormSection GetFirst()
		{
			// Creates a new element through Source.CreateNew and wraps it in a FormSection; no
			// existing element is looked up.
			return FormSection.FromWebObject(Source.CreateNew());
		}
		/// <summary>
		/// 通过特定
		/// </summary>
		public FormSection FindById(System.Guid id)
		{
			// Goes through Source.CreateWithId, so what comes back is whatever that call builds
			// for the given id.
			return FormSection.FromWebObject(Source.CreateWithId(id));
		}

		public void AddLink(FormSection section)
		{
			Source.Add(FormSection.ToWebObject(section));
		}
		/// <summary>
		/// Forwards to AddLink, which converts the section back to its web object before adding it
		/// to Source.
		/// </summary>
		public void Add(FormSection section) { AddLink(section); }

		public int NextOrdinal()
		{
            // Starting at 0 makes an empty collection yield 1.
            int maxOrder = 0;
            // Enumerating this goes through GetEnumerator, so each element arrives already wrapped
            // as a FormSection with its Order readable.
            foreach (FormSection section in this)
            {
                maxOrder = section.Order > maxOrder ? section.Order : maxOrder;
            }
            // Returns the highest Order plus one; for orders 1, 3 and 2 the result is 4, and gaps
            // in the order values are not filled.
            return maxOrder = maxOrder + 1;
        }

		public int Count
		{
			get
			{
				return Source.Count;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return Source.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return Source.SyncRoot;
			}
		}

		public void CopyTo(System.Array array,int index)
		{
			Source.CopyTo(array,index);
		}

		object IValueConverter.Transform(object value)
		{
			// Called by FilteredEnumerator for each raw element; the cast throws if Source holds
			// something that is not a DomainObject.
			return new FormSection((DomainObject)value);
		}

		public IEnumerator GetEnumerator()
		{
			// Passes itself as the converter, so Transform above decides the element type seen by
			// foreach.
			return new FilteredEnumerator(Source.GetEnumerator(),(IValueConverter)this);
		}

	}

    /// <summary>
    /// 对应一条数据对应的编辑对象，可以读写改属性或者关联属性
    /// </summary>
public class EntityRecord
{
	/// <summary>
	/// Target and Identifier are set only by the constructor here and are exposed read-only through
	/// Entity and Id.
	/// </summary>
	public Entity Target = null;

	public System.Guid Identifier = Guid.Empty;

	/// <summary>
	/// Maps an AttributeDef to its AttributeValue; at most one cell exists per attribute.
	/// </summary>
	public Hashtable Cells = null;

	public EntityRecord(Entity entity, System.Guid id)
    {
		Target = entity;
		Identifier = id;
		Cells = new Hashtable();
	}


public Entity Entity
{
	get
	{
		return Target;
	}
}

public System.Guid Id
{
	get
	{
		return Identifier;
	}
}

public IEnumerable CellValues
{
	get
	{
		// Returns the Hashtable's value collection, which reflects later additions and has no
		// defined order.
		return Cells.Values;
	}
}
/// <summary>
/// , returns null if propery isn't in pool (not changed)
/// </summary>
/// <param name="attribute"></param>
/// <returns></returns>
public AttributeValue GetCell(AttributeDef attribute)
{
	// A Hashtable returns null for a missing key, so an attribute with no cell gives null rather
	// than an exception.
	return(AttributeValue)Cells[attribute];
}

public AttributeValue GetOrCreateCell(AttributeDef attribute, object value)
{
	AttributeValue cell = null;

	// The same attribute may be set more than once only with an equal value.
	if(Cells.Contains(attribute))
	{
		cell = GetCell(attribute);
		   
		// Equality is judged by DataTypeUtil for the attribute's DataKind; an equal value returns
		// the existing cell unchanged, and a different value throws.
		if(!DataTypeUtil.AreValuesEqual(attribute.DataKind,cell.Value,value))
		{
            throw new DuplicateAttributeValueException(attribute);
		}
	}
	else
	{
		// First assignment: the new cell is stored under the attribute so later calls find it.
		cell = new AttributeValue(attribute,value);

		Cells[attribute] = cell;

	}

	return cell;

}



}



    /// <summary>
    /// Data管理类
    /// </summary>
	public class ViewCollection:ICollection,IEnumerable,IValueConverter
	{
        public RemoteAssociateCollection Source = null;
		/// <summary>
		/// Follows the same wrapper pattern as LinkCollection, but its elements are WebResource
		/// objects and its Definition is an HtmlPage.
		/// </summary>
		public ViewCollection (RemoteAssociateCollection collection)
		{
			Source = collection;
		}


		public static RemoteAssociateCollection ToSource(ViewCollection views)
		{
			return views!=null?views.Source:null;
		}

		public static ViewCollection FromSource(RemoteAssociateCollection collection)
		{
			return collection!=null?new ViewCollection(collection):null;
		}

		public Entity OwnerEntity
		{
			get
			{
				return Source.ElementType;
			}
		}

		public HtmlPage Definition
		{
			get
			{
				return HtmlPage.FromRow(Source.Parent);
			}
		}

		public WebResource GetFirst()
		{
			// Like LinkCollection.GetFirst, this builds a new element through Source.CreateNew; it
			// does not read an existing one.
			return WebResource.FromBag(Source.CreateNew());
		}

		public WebResource FindById(System.Guid id)
		{
			return WebResource.FromBag(Source.CreateWithId(id));
		}

		public void AddView(WebResource view)
		{
			Source.Add(WebResource.ToBag(view));
		}

		public int Count
		{
			get
			{
				return Source.Count;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return Source.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return Source.SyncRoot;
			}
		}

		public void CopyTo(System.Array array,int index)
		{
			Source.CopyTo(array,index);
		}

		object IValueConverter.Transform(object value)
		{
			// Converter used by FilteredEnumerator; each raw DomainObject is wrapped in a new
			// WebResource while enumerating.
			return new WebResource((DomainObject)value);
		}

		public IEnumerator GetEnumerator()
		{
			return new FilteredEnumerator(Source.GetEnumerator(),(IValueConverter)this);
		}
	}
    /// <summary>
    /// ListView -> combox
    /// </summary>
	public class DropDownButton:ToolTipHelper
	{
		/// <summary>
		/// A ToolTipHelper whose painting shows a drop-down glyph; TipText sets the hover text
		/// given to the base class.
		/// </summary>
		public DropDownButton(System.Windows.Forms.Control container,ToolTip toolTip):base(container,toolTip)
		{
			TipText = "Drop Down";
		}
		
		public override void Paint(System.Drawing.Graphics graphics)
		{
			DrawDropDownIcon(graphics);
		}
		
		public void DrawDropDownIcon(System.Drawing.Graphics graphics)
		{
			// The "hot" image is used while CurrentState is Direction.Backward. A 16 by 16 pixel
			// source region is scaled into HitRect.
			if(CurrentState == Direction.Backward)
				graphics.DrawImage(global::Zalvifen.Pim.Properties.Resources.dropdown_hot,HitRect,0,0, 16, 16, GraphicsUnit.Pixel);
			else
				graphics.DrawImage(global::Zalvifen.Pim.Properties.Resources.dropdown,HitRect,0,0, 16, 16, GraphicsUnit.Pixel);
		}
		
		public void DrawArrow(System.Drawing.Graphics graphics)
		{
			DrawBorder(graphics);
			
			// The highlight and selection colours follow the same state test as DrawDropDownIcon.
			System.Drawing.Color color = CurrentState == Direction.Backward?ColorPalette.HighlightColor:ColorPalette.SelectionColor;
			System.Drawing.Pen aPen = new System.Drawing.Pen(color,2);
            // Priority insets the shapes from the edges of HitRect. With HitRect (0,0,16,16) and
            // Priority 4, the bar runs from (4,5) to (12,5).
            Point lineStart = new Point(HitRect.Left + Priority,HitRect.Top + Priority + 1);
            Point lineEnd = new Point(HitRect.Right - Priority,HitRect.Top + Priority + 1);
			
			// With the same rectangle the centre is (8,8), so the triangle's corners are (4,8),
			// (8,12) and (12,8).
			int centerX = (HitRect.Left + HitRect.Right)/2;
			int centerY = (HitRect.Top + HitRect.Bottom)/2;
			
			Point leftPoint = new Point(HitRect.Left + Priority,centerY);
			Point rightPoint = new Point(HitRect.Right - Priority,centerY);
			Point bottomPoint = new Point(centerX,HitRect.Bottom - Priority);
			
			graphics.DrawLine(aPen,lineStart,lineEnd);
            Point[] triangle =
				new Point[3]{leftPoint,bottomPoint,rightPoint};
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			graphics.FillPolygon(brush,triangle);
			// The pen and brush are created on every call and disposed here after drawing.
			brush.Dispose();			
			aPen.Dispose();
		}
	}
	
	/// <summary>
	/// Combo box for a time of day typed as "HH:mm" or picked from quarter-hour entries.
	/// </summary>
	public class TimeComboBox:ComboBox
	{
		
		public TimeComboBox()
		{
		}

		
		public DateTime Time
		{
			get
			{
				int hours,minutes;
				
				// Only hours and minutes come from the text; the date is always today's date from
				// DateTime.Now.
				if(TryParseTime(this.Text,out hours,out minutes))
				{
					DateTime result = DateTime.Now;
					result = result.Date;
					result = result.AddHours(hours);
					return result.AddMinutes(minutes);
				}
				else
				{
					// Text that cannot be parsed yields today at midnight, so the getter never
					// throws for bad input. For "07:30" it returns today at 07:30.
					DateTime result = DateTime.Now;
					return result.Date;
				}
			}
			set
			{
				// Seconds and date of the assigned value are dropped; only hour and minute reach
				// the text.
				this.Text = FormatTime(value.Hour,value.Minute);
			}
		}

		public string FormatTime(int hours,int minutes)
		{
            // The "00" format pads to two digits, so 7 and 5 become "07:05".
            string hourText = string.Format("{0:00}", hours);
            string minuteText = string.Format("{0:00}", minutes);
			
			return hourText + ":" + minuteText;
		}
		
		public bool TryParseTime(string text,out int hours,out int minutes)
		{
			hours = 0;
			minutes = 0;
			
			text = text.Trim();
			
			// Blank text counts as valid and gives 0:00, so an empty box passes validation.
			if(text.Length==0)return true;
			
			// Text without a colon leaves parts with one entry, and reading parts[1] throws; the
			// catch turns that into false. Non-numeric parts fail the same way.
			string[] parts = text.Split(':');
			try
			{
				hours = int.Parse(parts[0]);
				minutes = int.Parse(parts[1]);
				
				// Range check: "23:59" passes, while "24:00" or "12:60" resets both outputs to 0
				// and returns false.
				if(hours>=0 && hours<24 && minutes>=0 && minutes<60)
					return true; 
				
				hours = 0;
				minutes = 0;
				return false;
			}
			catch
			{
				return false;
			}
			
		}

		
		protected override void OnDropDown(System.EventArgs e)
		{
            // The list is filled only on the first drop-down; later openings reuse the existing
            // items.
            if (Items.Count > 0) return;

            // 24 hours times 4 quarter-hour steps gives 96 entries, from "00:00" to "23:45".
            for (int hour = 0; hour < 24; hour++)
            {
                for (int minute = 0; minute < 60; minute += 15)
                {
                    Items.Add(FormatTime(hour, minute));
                }
            }

			base.OnDropDown(e);
		}

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			base.OnValidating(e);
			
            int hours, minutes;
            // Cancelling the Validating event keeps focus in the box until its text parses.
            if (!TryParseTime(this.Text, out hours, out minutes)) e.Cancel = true;
		}
	}
	
	
    /// <summary>
    /// 文件夹管理类
    /// </summary>
	public class ModelView2:IFolderSource
	{
		/// <summary>
		/// Creates a fresh backing object of the workspace model's "modelview" entity. The other
		/// constructors wrap an existing object or also set Model.
		/// </summary>
		public ModelView2(ModelWorkspace ws)
		{
			Backing = null;
			Backing = ws.CreateNew(ws.Model.Entities["modelview"]);
		}
		public DomainObject Backing = null;
		/// <summary>
		/// Wraps an existing object without checking its entity type.
		/// </summary>
		public ModelView2 (DomainObject wbo)
		{
			Backing = wbo;
		}

		/// <summary>
		/// Chains to the workspace constructor first, so a backing object exists before the Model
		/// setter writes to it.
		/// </summary>
		public ModelView2(ModelWorkspace ws,EntityModel model):this(ws)
		{
			this.Model = model;
		}
		
		/// <summary>
		/// Returns DomainObject.GetId of the backing object, and passes null to it when view is
		/// null.
		/// </summary>
		public static EntityKey ToBusinessObject(ModelView2 view)
		{
			return DomainObject.GetId(view!=null?view.Backing:null);
		}

		public static DomainObject ToBacking(ModelView2 view)
		{
			return view!=null?view.Backing:null;
		}

		/// <summary>
		/// Null in gives null out, which matches ToBacking.
		/// </summary>
		public static ModelView2 FromBacking(DomainObject backing)
		{
			return backing!=null?new ModelView2(backing):null;
		}

		
		public GridWrapper FolderGrid
		{
			get
			{
				// Reads and writes the "foldergrid" field through GridWrapper's conversions in
				// each direction.
				return GridWrapper.FromBusinessObject(Backing.Fields["foldergrid"]);
			}
			set
			{
				Backing.Fields["foldergrid"] = GridWrapper.ToBusinessObject(value);
			}
		}
		
		public AttributeCollection DataGroups
		{
			get
			{
				// The cast requires the "datagroups" collection to be a RemoteAssociateCollection;
				// a new wrapper is built on each read.
				return AttributeCollection.Wrap((RemoteAssociateCollection)Backing.Collections["datagroups"]);
			}
		}

		public ItemCollection DataViews
		{
			get
			{
				return ItemCollection.FromCollection((RemoteAssociateCollection)Backing.Collections["dataviews"]);
			}
		}

		public Guid Id
		{
			get
			{
				// Identity comes from the backing object's Uuid, which Equals and GetHashCode also
				// use.
				return Backing.Uuid;
			}
		}
		
		public string Name
		{
			get
			{
				return Backing.DebugText;
			}
		}
		
		public string Label
		{
			get
			{
				return Backing.FullText;
			}
		}

		/// <summary>
		/// Two views are equal when their backing Uuids match, even if they wrap different
		/// DomainObject instances.
		/// </summary>
		public override bool Equals(object obj)
		{
			return(obj is ModelView2 && ((ModelView2)obj).Id == Id);
		}

		public override int GetHashCode()
		{
			// Hashes the same Id that Equals compares, so equal views land in the same hash
			// bucket.
			return Id.GetHashCode();
		}

		public DomainObject Source
		{
			get
			{
				return Backing;
			}
		}

		public object this[string key]
		{
			get
			{
				return Backing[key];
			}
			set
			{
				Backing[key] = value;
			}
		}

		public EntityModel Model
		{
			get
			{
				MetadataStore store = this.Source.Schema.Cache;
				// Resolves the model from the metadata cache using the Uuid of the object stored
				// in "modelviewmodel".
				return store.FetchModel(Source.Fields["modelviewmodel"].Uuid);
			}
			set
			{
				MetadataStore store = this.Source.Schema.Cache;

                // The stored reference is a key to the "model" entity of the model named "model",
                // carrying the assigned model's Id.
                EntityKey modelKey = new EntityKey(store.GetModelByName("model").Entities["model"],value.Id);

				ModelWorkspace session = this.Source.Session;
				// Only the key is stored; the getter resolves the model again from the cache on
				// each read.
				Source["modelviewmodel"] = modelKey;
			}
		}

		public ViewItem2 NewDataGroup(string label)
		{
			// The order is taken from DataGroups before the group is obtained and labelled.
			int order = DataGroups.GetNextLevel();

			// The group comes from DataGroups.GetRoot, and the next lines set its Order and Label.
			ViewItem2 datagroup = DataGroups.GetRoot();
			
			datagroup.Order   = order;
			datagroup.Label = label;
			
			return datagroup;
		}

		public ViewWrapper NewDataView(string name,Entity entity)
		{	 
			// The row comes from DataViews.GetRows and is filled in below; NewDataView sets no
			// Order.
			ViewWrapper view = DataViews.GetRows();

			view.DataViewEntity = entity;
			view.Name = name;
			// New views are marked creatable. PimObjectFolders offers a New menu entry only for
			// data views with CanCreate set.
			view.CanCreate = true;
			return view;
		}

		public ViewWrapper AddDataView(ViewItem2 group,string name,Entity entity)
		{
			// The order index is read from the target group before the view is created and added
			// to that group.
			int order = group.DataViews.NextIndex();
		
			ViewWrapper view = NewDataView(name,entity);
			view.Order = order;

			// The view goes into the group's DataViews with the order computed above.
			group.DataViews.AddItem(view);

			return view;
		}
	}
	
    //文件夹视图
	public class PimObjectFolders:CaptionPanel
	{
		/// <summary>
		/// The controls below are created by InitializeComponent10, and the constructor and
		/// handlers use them after that.
		/// </summary>
		public System.ComponentModel.IContainer Components8;

		public FolderTreeView FolderControl;
		public GripperSplitContainer Splitter;
		public ItemListBox ItemBox;
		public System.Windows.Forms.ToolStrip FolderToolBar;
		public System.Windows.Forms.ToolStripButton DeleteButton;
		public System.Windows.Forms.ToolStripDropDownButton NewButton;
		public System.Windows.Forms.ToolStripButton RefreshButton;
		
		public PimObjectFolders()
		{
            // InitializeComponent10 has to run before the following lines, because they wire
            // events on controls it creates.
            Components8 = null;

            /// 
            /// This call is required by the Windows.Forms Designer.
            /// 
            InitializeComponent10();
			
            // Set after InitializeComponent10, so it takes effect in place of whatever the
            // designer code set.
            FolderControl.BorderStyle = BorderStyle.None;

            this.Font = UiTheme.DefaultFont;

            // Picking an item in the list selects the matching folder in the tree.
            ItemBox.ItemSelected += new FolderEventHandler(FolderControl.SelectFolder);
            ItemBox.ItemsSelected +=new FoldersChangedHandler (OnItemsChanged);
            // Both list selections and drops on the tree go to OnItemsChanged, which tells them
            // apart by sender.
            FolderControl.DropCompleted +=new FoldersUpdatedHandler(OnItemsChanged);

            //new menu 
            NewButton.DropDownOpening+=new EventHandler(OnDropDownOpening);
            // Builds one New menu entry for each data view of the active entity info that passes
            // the test below.
            foreach (ViewDefinition item in AppConstants.ActiveEntityInfo.DataViews)
            {
                // Data views for the root item and folder entities are excluded even if they allow
                // creation.
                bool canCreate = item.CanCreate && item.DataViewEntity.Id != AppConstants.RootItem.Id && item.DataViewEntity.Id != AppConstants.FolderItem.Id;
                if (canCreate)
                {
                    // The registry may have no icon; in that case the menu item has no image.
                    Icon icon = ShellUtilities.Registry.GetIcon(item.DataViewEntity, 16, 16);
                    Image image = icon == null ? null : icon.ToBitmap();
                    ToolStripMenuItem menuItem = new System.Windows.Forms.ToolStripMenuItem();
                    // The Tag holds the entity so that OnDropDownOpening and OnNewItemClick can
                    // recover it from the menu item.
                    menuItem.Tag = item.DataViewEntity;
                    menuItem.Image = image;
                    menuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    menuItem.Text = item.DataViewEntity.DisplayText;
                    menuItem.Click += new EventHandler(OnNewItemClick);
                    NewButton.DropDownItems.Add(menuItem);
                }
            }
		}



        public void OnDropDownOpening(object sender, System.EventArgs e)
        {
            // Visibility is checked again on every opening, so a system folder that becomes hidden
            // or shown changes the menu the next time it opens.
            foreach (ToolStripMenuItem menuItem in NewButton.DropDownItems)
            {
                Entity entity = menuItem.Tag as Entity;
                ViewDefinition view = ShellUtilities.FindSystemFolder(entity);
                menuItem.Visible = !view.IsHidden;
            }
        }

		public void LoadPrivateFolder(EntityKey owner)
		{
			// Uses a separate workspace on the owner's model, opened only for this lookup.
			ModelWorkspace workspace = new ModelWorkspace(owner.Entity.Model);

			DomainObject privateFolder = workspace[owner].Fields["itembase"].Fields["privatefolder"];

			// A missing private folder is created on demand and assigned to the owner's itembase.
			if(privateFolder==null)
			{
				workspace[owner].Fields["itembase"].Fields["privatefolder"] = workspace.CreateNew(AppConstants.FolderItem);

                // The field is read again after the workspace is closed, and that value supplies
                // the key used below.
                workspace.Close();

				privateFolder = workspace[owner].Fields["itembase"].Fields["privatefolder"];
			}

			// ItemBox.Tag keeps the private folder's key; OnItemsChanged compares dropped items
			// against it.
			ItemBox.Tag = DomainObject.GetId(privateFolder);

            // The tree is loaded first, then SetActiveItem shows the same folder in the list and
            // records it as ActiveItem.
            FolderControl.LoadFolder(owner, DomainObject.GetId(privateFolder));
            SetActiveItem(FolderControl, DomainObject.GetId(privateFolder));
		}

		public bool PanelVisible
		{
			get
			{
				// True when the upper pane (the folder tree) is shown; setting false collapses it.
				return !Splitter.Panel1Collapsed;   
			}
			set
			{
				 Splitter.Panel1Collapsed = !value;
			}
		}
		
		public FolderTreeView FolderView
		{
			get
			{
				return FolderControl;
			}
		}
		
		public ItemListBox ItemList
		{
			get
			{
				return ItemBox;
			}
		}
		
		public GripperSplitContainer SplitContainer
		{
			get
			{
				return Splitter;
			}
		}
		
		public EntityKey ActiveItem;
		public EntityKey CurrentItem
		{
			get
			{
				return ActiveItem;
			}
		}

		/// <summary>
		/// 重新绑定当前数据
		/// </summary>
		public void RefreshItems()
		{	
            // Shows the folder last recorded by SetActiveItem again in the list.
            this.ItemBox.ShowFolder(CurrentItem);
		}
		
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			
			// Splitter is null until InitializeComponent10 runs, so a resize before that point
			// skips the repaint.
			if(Splitter != null)Splitter.Invalidate();
		}
		
		public void OnItemsChanged(object sender, EntityKey[] keys)
		{
			// A selection in the list only needs the selected tree node reloaded.
			if(sender is ItemListBox)
			{
				FolderControl.ReloadSelected();
			}
			else
			{
                bool affected = false;

                // For drops on the tree, each key is resolved in a workspace on the active entity
                // to get its Uuid.
                ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);

                EntityKey folderKey = ItemBox.Tag as EntityKey;

                foreach (EntityKey key in keys)
                {
                    // Matches on the private folder id stored in ItemBox.Tag. For keys [A, B]
                    // where B's object has that Uuid, the loop stops at B.
                    if (workspace[key].Uuid == folderKey.Id)
                    {
                        affected = true;
                        break;
                    }
                }

                // The list reloads only when the drop touched the folder it was loaded for.
                if (affected) ItemBox.ReloadCurrent();
			}
		}

		
		public void ExpandFolders()
		{
			// Creates a new folder under the selected tree node.
			FolderControl.CreateFolderUnderSelected();
		}
		
		public void FocusActiveView()
		{
		        // This is the Delete action: if the list does not have focus the selected folder
		        // is deleted, otherwise the selected list items are removed.
		        if(!ItemBox.Focused)
				 FolderControl.DeleteSelectedFolder2();
				  else
				 ItemBox.RemoveSelected();
		}

		public void SetActiveItem(FolderControl folderControl, EntityKey key)
		{
            // The list is shown before ActiveItem changes, so CurrentItem names the new folder
            // only after ShowFolder returns.
            this.ItemBox.ShowFolder(key);
            this.ActiveItem = key;
		}

		public void OnRefresh(object sender, System.EventArgs e)
		{
			RefreshItems();	
		}

		public void OnActivate(object sender, System.EventArgs e)
		{
			FocusActiveView();
		}

		public void OnNewItemClick(object sender, System.EventArgs e)
		{
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

            Entity entity = menuItem.Tag as Entity;
            List<IFolderController> controllers = new List<IFolderController>();
            // Only entities with an "itembase" attribute get a controller that puts the current
            // folder into the new object's itembase.folders.
            if (entity.Attributes.Contains("itembase"))
            {
                controllers.Add(new ValueListExpression(new AttributePath(entity, "itembase", "folders"),
                    this.CurrentItem));
            }

            // The form receives the entity and the controllers, which may be an empty array.
            PimObjectForm form = new PimObjectForm(entity, controllers.ToArray());
            // When the form closes, the list is refreshed so a newly created item appears.
            form.Closed += new System.EventHandler(this.OnRefresh);
			form.Show();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container is disposed only for an explicit dispose and only if one was assigned;
			// base disposal always follows.
			if(disposing && Components8 != null)
			{
				Components8.Dispose();
			}
			base.Dispose(disposing);
		}
		
		public void InitializeComponent10()
		{
            this.FolderControl = new Zalvifen.FolderTreeView();
            this.Splitter = new Zalvifen.GripperSplitContainer();
            this.ItemBox = new Zalvifen.ItemListBox();
            this.FolderToolBar = new System.Windows.Forms.ToolStrip();
            this.DeleteButton = new System.Windows.Forms.ToolStripButton();
            this.RefreshButton = new System.Windows.Forms.ToolStripButton();
            this.NewButton = new System.Windows.Forms.ToolStripDropDownButton();
            // Layout is suspended on each container while its properties change and resumed at the
            // end in reverse order.
            this.FolderToolBar.SuspendLayout();
            this.SuspendLayout();
            this.Splitter.Panel1.SuspendLayout();
            this.Splitter.Panel2.SuspendLayout();
            this.Splitter.SuspendLayout();
            // 
            // CaptionBar
            // 
            this.CaptionBar.Caption = "Relations";
            this.CaptionBar.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.CaptionBar.Size = new System.Drawing.Size(264, 25);
            // 
            // cFolder
            // 
            this.FolderControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FolderControl.Location = new System.Drawing.Point(0, 0);
            this.FolderControl.Margin = new System.Windows.Forms.Padding(4);
            this.FolderControl.Name = "cFolder";
            this.FolderControl.Size = new System.Drawing.Size(264, 114);
            this.FolderControl.TabIndex = 1;
            // 
            // splitContainer
            // 
            this.Splitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Splitter.Location = new System.Drawing.Point(0, 0);
            this.Splitter.Name = "splitContainer";
            this.Splitter.TabIndex = 2;
            this.Splitter.TabStop = false;
            // Horizontal orientation stacks the panes, with the folder tree in Panel1 above the
            // item list in Panel2.
            this.Splitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.Splitter.Panel1.Padding = new System.Windows.Forms.Padding(4);
            this.Splitter.Panel1MinSize = 50;
            this.Splitter.Panel1.Controls.Add(this.FolderControl);
            // 
            // splitContainer.Panel2
            // 
            this.Splitter.Panel2.Controls.Add(this.ItemBox);
            this.Splitter.Panel2.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.Splitter.Size = new System.Drawing.Size(264, 440);
            // The tree starts 140 pixels tall and cannot shrink below Panel1MinSize of 50.
            this.Splitter.SplitterDistance = 140;
            // 
            // lbxItems
            // 
            this.ItemBox.AllowDrop = true;
            this.ItemBox.Dock = System.Windows.Forms.DockStyle.Fill;
            // Owner-drawn fixed mode gives every row the same ItemHeight of 20.
            this.ItemBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ItemBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ItemBox.FormattingEnabled = true;
            this.ItemBox.ItemHeight = 20;
            this.ItemBox.Location = new System.Drawing.Point(0, 0);
            this.ItemBox.Name = "lbxItems";
            this.ItemBox.Margin = new System.Windows.Forms.Padding(4);
            this.ItemBox.Size = new System.Drawing.Size(264, 300);
            this.ItemBox.TabIndex = 3;
            this.ItemBox.BorderStyle = BorderStyle.None;
            // 
            // folderToolBar
            // 
            this.FolderToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewButton,
            this.DeleteButton,
            this.RefreshButton});
            this.FolderToolBar.Location = new System.Drawing.Point(0, 54);
            this.FolderToolBar.Name = "folderToolBar";
            this.FolderToolBar.Size = new System.Drawing.Size(399, 25);
            this.FolderToolBar.TabIndex = 7;
            this.FolderToolBar.Text = "Private Folder ToolBar";
            this.FolderToolBar.GripStyle = ToolStripGripStyle.Hidden;
            // 
            // TbtnDelete
            // 
            this.DeleteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DeleteButton.Image = global::Zalvifen.Pim.Properties.Resources.delete;
            this.DeleteButton.Name = "tbtnDelete";
            this.DeleteButton.Size = new System.Drawing.Size(23, 22);
            this.DeleteButton.Text = "Delete";
            // The Delete button calls OnActivate, which routes to FocusActiveView.
            this.DeleteButton.Click+=new EventHandler(OnActivate);
            // 
            // TbtnRefresh
            // 
            this.RefreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RefreshButton.Image = global::Zalvifen.Pim.Properties.Resources.refresh16;
            this.RefreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.RefreshButton.Name = "tbtnRefresh";
            this.RefreshButton.Size = new System.Drawing.Size(23, 22);
            this.RefreshButton.Text = "Refresh";
            this.RefreshButton.Click += new EventHandler(OnRefresh);
            // 
            // tbtnNew
            // 
            this.NewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.NewButton.Image = global::Zalvifen.Pim.Properties.Resources.new16;
            this.NewButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NewButton.Name = "tbtnNew";
            this.NewButton.Size = new System.Drawing.Size(32, 22);
            this.NewButton.Text = "New";
            // 
            // Custom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Splitter);
            this.Controls.Add(this.FolderToolBar);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PimObjectFolders";
            this.Size = new System.Drawing.Size(264, 444);
            // After these calls the Splitter is at index 0, the toolbar at 1 and the caption bar
            // at 2. Docking lays controls out from the highest index down, so the Fill-docked
            // Splitter gets the space left by the others.
            this.Controls.SetChildIndex(this.CaptionBar, 0);
            this.Controls.SetChildIndex(this.FolderToolBar, 0);
            this.Controls.SetChildIndex(this.Splitter, 0);
            this.Splitter.Panel1.ResumeLayout(false);
            this.Splitter.Panel2.ResumeLayout(false);
            this.Splitter.ResumeLayout(false);
            this.FolderToolBar.ResumeLayout(false);
            this.FolderToolBar.PerformLayout();
            // Resumes layout without forcing an immediate pass, like the inner containers above.
            this.ResumeLayout(false);

		}
	}



/// <summary>
/// String keys for column layout names; OneColumn and TwoColumn name whole layouts and LeftColumn
/// and RightColumn name columns.
/// </summary>
public class ColumnLayouts2
{

public const string OneColumn = "onecolumn";

public const string TwoColumn = "twocolumn";


public const string LeftColumn = "leftcolumn";


public const string RightColumn = "rightcolumn";









}



/// <summary>
/// 属性 全局性的方法
/// </summary>
public class NamedEntityIndex:IdCollection
{
	/// <summary>
	/// The model id used when building RelationNotFoundException for a failed name lookup.
	/// </summary>
	public System.Guid ParentId;

	/// <summary>
	/// Maps relation names to relation Guids; it stays null until Names is first read.
	/// </summary>
	public Hashtable NameMap = null;
	public NamedEntityIndex(System.Guid parent,MetadataStore cache):base(cache)
	{
		ParentId = parent;
	}
	
	
public Relationship this[string name]
{
	get
	{
        // A missing name throws here, while FindByName and ContainsName return null or false.
        Relationship relation = FindByName(name);

        bool notFound = relation == null;

        if (notFound) throw new RelationNotFoundException(name, cache.FetchModel(ParentId));

        return relation;
	}
}

public System.Collections.Hashtable Names
{
	get
	{
		// Built once on first use; the map is rebuilt only if NameMap is set back to null.
		if(NameMap == null)BuildNameMap();

		return NameMap;
	}
}

public Relationship FindByName(string name)
{
	// Looks the name up twice, once to test for null and once to fetch the Guid for the cache.
	if(Names[name]==null)return null;

	return cache.FetchRelation((Guid)Names[name]);
}

//attribute name
public virtual bool ContainsName(string name)
{
	return FindByName(name) != null;
}

public void BuildNameMap()
{
	// The map is filled into a local table and assigned only when complete, so NameMap is never
	// partly built.
	Hashtable names = new Hashtable();

	foreach(Guid id in Items)
	{
		Relationship relation = cache.FetchRelation(id);

		// Relations with an empty name are left out. If two relations share a name, the later one
		// in Items overwrites the earlier.
		if(!DataTypeUtil.IsEmpty("string",relation.RelationNameValue))
			names[relation.RelationNameValue] = relation.Id;
	}

	// Later changes to Items do not reach the map until NameMap is cleared.
	NameMap = names;
}

}	
		
}
