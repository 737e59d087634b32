/*
 * Provides a captioned panel where the user picks an entity attribute to group by and sees the
 * resulting groups, alongside a small id set of relationships. Setting Entity builds a column
 * filter and reloads the candidate attributes. Double-clicking the caption lists those attributes
 * in a menu. Picking one, or matching a grid column's title, goes through SetSelectedAttribute,
 * which rebuilds the group list. Date attributes get fixed time-range groups, while other
 * attributes get one item per row of a query built on the data view's active conditions. Selected
 * groups combine into an OR criterion, and list selection changes raise SelectionChanged.
 */
namespace Zalvifen
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Holds relationship ids for one parent attribute; RemoveChild takes the id out of the set.
    /// </summary>
    public class EntityChildren : IdCollection
    {
        /// <summary>
        /// Id of the parent attribute; ParentAttribute fetches the definition from the store on
        /// every read.
        /// </summary>
        public Guid parentId = Guid.Empty;

        public EntityChildren(Guid parent, MetadataStore cache)
            : base(cache)
        {
            this.parentId = parent;
        }

        public AttributeDef ParentAttribute
        {
            get { return cache.FetchAttribute(parentId); }
        }

        /// <summary>
        /// Hides the base indexer so callers get a Relationship through GetItem instead of a raw
        /// id.
        /// </summary>
        public new Relationship this[int index]
        {
            get { return GetItem(index); }
        }

        public virtual void RemoveChild(Relationship relationship)
        {
            Ids.Remove(relationship.Id);
        }
    }

    public class GroupByControl : CaptionPanel
    {
        /// <summary>
        /// Candidate grouping attributes: every attribute of the current entity that
        /// attributeFilter accepts.
        /// </summary>
        public ArrayList attributes;
        public ITreeNode attributeFilter;
        public DataViewControl dataView;
        public System.Windows.Forms.ListBox attributeList;
        /// <summary>
        /// Null means no grouping, in which case Rebind leaves the list empty.
        /// </summary>
        public AttributeDef selectedAttribute = null;
        public Entity entityValue = null;
        public IContainer components = null;


        /// <summary>
        /// The list box is created first because the caption and Entity setup follow. Entity is
        /// assigned before dataView, which works because LoadAttributes never reads dataView; only
        /// Rebind does.
        /// </summary>
        public GroupByControl(Entity entity, DataViewControl dataViewControl)
        {
            InitializeComponent7();
            CaptionBar.Height = 18;
            Active = true;
            CaptionBar.ShowMinimizeButton = true;
            CaptionBar.Text = "Group By Attributes";
            CaptionBar.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(ShowGroupMenu);
            attributes = new ArrayList();
            Entity = entity;
            dataView = dataViewControl;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Entity Entity
        {
            get { return entityValue; }
            set
            {
                // The filter is rebuilt before LoadAttributes runs, since that method tests each
                // attribute against it.
                attributeFilter = new ColumnPlanFilter(value);
                entityValue = value;
                LoadAttributes();
            }
        }

        public IFolderController SelectedCriteria
        {
            get
            {
                // Returns null when nothing is selected. Otherwise it returns an OR of each
                // selected item's Folders, so two selected groups yield a criterion matching
                // either one.
                if (attributeList.SelectedItems.Count == 0) return null;
                OrConstraint criteria = new OrConstraint(new IFolderController[0]);
                foreach (IFolderProvider item in attributeList.SelectedItems)
                {
                    criteria.AddConstraint(item.Folders);
                }
                return criteria;
            }
        }

        public void ShowGroupMenu(object sender, MouseEventArgs e)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            // A fresh menu is built on each double-click with one entry per candidate attribute.
            // Each entry's Tag holds its attribute so the click handler can recover it.
            foreach (AttributeDef attr in attributes)
            {
                System.Windows.Forms.ToolStripMenuItem m = new System.Windows.Forms.ToolStripMenuItem();
                m.Name = "groupByMenuItem";
                m.Size = new System.Drawing.Size(105, 22);
                m.Text = attr.Caption;
                m.Click += new System.EventHandler(OnGroupMenuItemClick);
                m.Tag = attr;
                m.Image = global::Zalvifen.Pim.Properties.Resources.groupby;
                m.ImageTransparentColor = System.Drawing.Color.Magenta;
                menu.Items.Add(m);
            }
            menu.Show(this, e.Location);
        }

        public void OnGroupMenuItemClick(object sender, EventArgs e)
        {
            System.Windows.Forms.ToolStripMenuItem mi = sender as System.Windows.Forms.ToolStripMenuItem;
            // If the Tag is not an AttributeDef, this passes null, which clears the grouping.
            SetSelectedAttribute(mi.Tag as AttributeDef);
        }

        public event EventHandler SelectionChanged;

        public void LoadAttributes()
        {
            // Cleared first so that setting Entity again does not stack attributes from the
            // previous entity.
            attributes.Clear();
            foreach (AttributeDef attr in Entity.Attributes)
            {
                if (attributeFilter.HasChild(attr))
                    attributes.Add(attr);
            }
        }

        public void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        public void ClearGrouping()
        {
            SetSelectedAttribute(null);
        }

        public void SelectAttributeByColumn(GridColumn column)
        {
            int idx = 0;
            foreach (AttributeDef attr in attributes)
            {
                // Selects the first attribute whose name equals the column title. If none matches,
                // the current grouping stays as it was, but the caption still changes to the
                // title.
                if (attr.Name == column.ColumnDefinition.Title)
                {
                    SetSelectedAttribute(attr);
                    break;
                }
                ++idx;
            }
            Caption.Text = column.ColumnDefinition.Title.ToUpper();
        }

        public void Rebind()
        {
            attributeList.Items.Clear();
            // Because the items were cleared above, a null selection leaves an empty list.
            if (AttributeDef.IsSameAs(selectedAttribute, null)) return;

            Caption.Text = selectedAttribute.Name.ToUpper();

            // Datetime attributes get four fixed groups, built from TodayGroup, LastWeekFilter,
            // LastMonthRange and OlderGroup, with no query.
            if (selectedAttribute.DataKind == "datetime")
            {
                attributeList.Items.Add(new TodayGroup(selectedAttribute));
                attributeList.Items.Add(new LastWeekFilter(selectedAttribute));
                attributeList.Items.Add(new LastMonthRange(selectedAttribute));
                attributeList.Items.Add(new OlderGroup(selectedAttribute));
            }
            else
            {
                // For other types, a query over the entity is linked to the selected attribute and
                // narrowed by each condition in the data view's active source.
                QueryPlan plan = new QueryPlan(Entity, new string[0]);
                plan.Context.AddLink(selectedAttribute);

                foreach (IFolderController condition in dataView.ActiveDataSource)
                {
                    plan.AddCondition(condition);
                }

                // For the RootItem entity, the query keeps rows whose isdeleted equals the string
                // "true". For any other entity, ShellUtilities adds its not-deleted condition
                // instead.
                if (Entity.Id == AppConstants.RootItem.Id)
                {
                    EqualityFilter fltr = new EqualityFilter((IRowCollection)plan.Definition.Attributes["isdeleted"], (object)"true");
                    plan.AddCondition(fltr);
                }
                else
                {
                    ShellUtilities.AddNotDeletedCondition(ref plan);
                }

                IQueryProvider provider = GlobalState.ResolveItem(Entity.Model);
                DataTable table = provider.FillTable(plan);

                // Each row of the returned table becomes one GroupItem for the selected attribute.
                foreach (DataRow row in table.Rows)
                {
                    try
                    {
                        // A row whose GroupItem construction throws is dropped silently, so the
                        // remaining rows are still listed.
                        GroupItem item = new GroupItem(selectedAttribute, row);
                        attributeList.Items.Add(item);
                    }
                    catch { }
                }
            }
        }

        public void SetSelectedAttribute(AttributeDef attr)
        {
            // Every path in this class that changes the grouping comes through here, so the list
            // is always rebuilt right after the selection changes.
            selectedAttribute = attr;
            Rebind();
        }

        public void OnListSelectedIndexChanged(object sender, EventArgs e)
        {
            OnSelectionChanged();
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void InitializeComponent7()
        {
            this.attributeList = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            //
            // attributeList
            // 
            this.attributeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.attributeList.FormattingEnabled = true;
            this.attributeList.IntegralHeight = false;
            this.attributeList.Location = new System.Drawing.Point(3, 24);
            this.attributeList.Name = "listBox";
            // Multi-extended selection lets the user pick several groups at once, and
            // SelectedCriteria ORs them together.
            this.attributeList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.attributeList.Size = new System.Drawing.Size(144, 126);
            this.attributeList.TabIndex = 1;
            this.attributeList.SelectedIndexChanged += new System.EventHandler(OnListSelectedIndexChanged);
            // 
            // GroupByUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.attributeList);
            this.DoubleBuffered = true;
            this.Name = "GroupByUC";
            this.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
