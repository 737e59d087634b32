/*
 * Filter editor that stores the conditions built in its designer base as named filters inside a
 * data view. OnLoad builds a context menu on SaveFilterButton whose items route to ApplyFilter
 * (overwrite the selected filter), AddFilter (prompt for a name and create one) and DeleteFilter;
 * ApplyFilter falls back to AddFilter when nothing is selected. Each of these opens a
 * ModelWorkspace on the "form" model, writes through it, closes it, reloads the dataview tree and
 * re-reads the in-memory ViewDefinition from that tree's Tooltip XML. On success each then raises
 * FilterChanged with null event args. CurrentFilter and CurrentFilterSet are the shared state, and
 * CurrentFilterSet must be set before saving.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Zalvifen
{
    public class FilterView : ConstraintDesigner
    {
        /// <summary>
        /// Context-menu items created in OnLoad; they stay null until the control has loaded.
        /// </summary>
        public System.Windows.Forms.ToolStripMenuItem NewFilterMenuItem;//newMenuItem;
        public System.Windows.Forms.ToolStripMenuItem SaveFilterMenuItem;//saveMenuItem;
        public System.Windows.Forms.ToolStripMenuItem SaveFilterAsMenuItem;//saveAsMenuItem;
        public System.Windows.Forms.ToolStripMenuItem DeleteFilterMenuItem;//deleteMenuItem;


        /// <summary>
        /// The filter being edited; null means the next save goes through AddFilter and prompts for
        /// a name.
        /// </summary>
        public SavedSearch CurrentFilter = null;
        /// <summary>
        /// The data view whose Id is used to reload the filter list after ApplyFilter and
        /// AddFilter.
        /// </summary>
        public ViewDefinition CurrentFilterSet = null;

        /// <summary>
        /// Backing delegates for the events below; each is checked for null before being invoked,
        /// so an event with no subscribers is simply skipped.
        /// </summary>
        public System.EventHandler FilterChangedHandler = null;
        public System.EventHandler AddRequestedHandler = null;
        public System.EventHandler MouseActivatedHandler = null;


        public FilterView()
        {

        }
        public SavedSearch SelectedFilter { get { return CurrentFilter; } set { CurrentFilter = value; } }
        public ViewDefinition FilterSet { get { return CurrentFilterSet; } set { CurrentFilterSet = value; } }


        /// <summary>
        /// Add and remove run under MethodImplOptions.Synchronized, which locks on this instance,
        /// so concurrent subscriptions do not lose each other's delegates.
        /// </summary>
        public event System.EventHandler FilterChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { FilterChangedHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { FilterChangedHandler -= value; }
        }

        public event System.EventHandler AddRequested
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { AddRequestedHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { AddRequestedHandler -= value; }
        }

        public event System.EventHandler MouseActivated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { MouseActivatedHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { MouseActivatedHandler -= value; }
        }

        /// <summary>
        /// Hooks the toolbar controls after base loading: SaveFilterButton's click applies the
        /// current filter, ApplyFilterButton's click only raises AddRequested, and CaptionBar's
        /// close click raises MouseActivated.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);


            SaveFilterButton.ButtonClicked += new System.EventHandler(OnApplyRequested);
            this.ApplyFilterButton.Click += new System.EventHandler(this.OnAddClick);
            CaptionBar.CloseClicked += new MouseClickHandler(OnGridMouseDown);

            // The four items below share this new context menu, so a right-click on
            // SaveFilterButton offers New, Save, Save As and Delete in that order.
            SaveFilterButton.ContextMenuStrip = new ContextMenuStrip();

            NewFilterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NewFilterMenuItem.Name = "newMenuItem";
            this.NewFilterMenuItem.Size = new System.Drawing.Size(105, 22);
            this.NewFilterMenuItem.Text = "New Filter";
            this.NewFilterMenuItem.Click += new System.EventHandler(this.OnNewFilterClick);
            NewFilterMenuItem.Image = global::Zalvifen.Pim.Properties.Resources.new16;
            SaveFilterButton.ContextMenuStrip.Items.Add((ToolStripItem)
                this.NewFilterMenuItem);

            SaveFilterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveFilterMenuItem.Name = "saveMenuItem";
            this.SaveFilterMenuItem.Size = new System.Drawing.Size(105, 22);
            this.SaveFilterMenuItem.Text = "Save Filter";
            this.SaveFilterMenuItem.Click += new System.EventHandler(this.OnSaveFilterClick);
            SaveFilterMenuItem.Image = global::Zalvifen.Pim.Properties.Resources.saveFilter16;
            SaveFilterButton.ContextMenuStrip.Items.Add((ToolStripItem)
                this.SaveFilterMenuItem);


            SaveFilterAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveFilterAsMenuItem.Name = "saveAsMenuItem";
            this.SaveFilterAsMenuItem.Size = new System.Drawing.Size(105, 22);
            this.SaveFilterAsMenuItem.Text = "Save Filter As...";
            this.SaveFilterAsMenuItem.Click += new System.EventHandler(this.OnSaveFilterAsClick);
            SaveFilterAsMenuItem.Image = global::Zalvifen.Pim.Properties.Resources.saveFilter16;
            SaveFilterButton.ContextMenuStrip.Items.Add((ToolStripItem)
                this.SaveFilterAsMenuItem);

            DeleteFilterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteFilterMenuItem.Name = "deleteMenuItem";
            this.DeleteFilterMenuItem.Size = new System.Drawing.Size(105, 22);
            this.DeleteFilterMenuItem.Text = "Delete Filter";
            this.DeleteFilterMenuItem.Click += new System.EventHandler(this.OnDeleteFilterClick);
            DeleteFilterMenuItem.Image = global::Zalvifen.Pim.Properties.Resources.delete;
            SaveFilterButton.ContextMenuStrip.Items.Add((ToolStripItem)
                this.DeleteFilterMenuItem);
        }

        /// <summary>
        /// Forwards the mouse args unchanged, with this control as sender.
        /// </summary>
        public void OnGridMouseDown(object sender, MouseEventArgs e)
        {
            if (MouseActivatedHandler != null)
                MouseActivatedHandler(this, e);
        }
        /// <summary>
        /// Clears the dirty mark and the selection without raising FilterChanged; because
        /// CurrentFilter is then null, the next Save prompts for a name.
        /// </summary>
        public void OnNewFilterClick(object sender, EventArgs e)
        {
            MarkClean();
            this.CurrentFilter = null;
        }
        public void OnSaveFilterClick(object sender, EventArgs e)
        {
            this.ApplyFilter();
        }
        /// <summary>
        /// Save As always creates a new filter, even when one is already selected.
        /// </summary>
        public void OnSaveFilterAsClick(object sender, EventArgs e)
        {
            this.AddFilter();
        }
        public void OnDeleteFilterClick(object sender, EventArgs e)
        {
            this.DeleteFilter();
        }
        /// <summary>
        /// Raises AddRequested with null EventArgs, so subscribers must not rely on e.
        /// </summary>
        public void OnAddClick(object sender, EventArgs e)
        {
            if (AddRequestedHandler != null)
                AddRequestedHandler(this, null);
        }

        public void OnApplyRequested(object sender, EventArgs e)
        {
            this.ApplyFilter();
        }

        /// <summary>
        /// Overwrites the selected filter's stored expression with the current Conditions, then
        /// reloads both the filter set and the filter from the store so memory matches what was
        /// saved.
        /// </summary>
        public virtual void ApplyFilter()
        {

            // With no selection there is nothing to overwrite, so control passes to AddFilter,
            // which may be cancelled and leave everything unchanged.
            if (SavedSearch.AreEqual(SelectedFilter, null))
            {
                AddFilter();
                return;
            }

            // Conditions are serialized under a root element named "filter"; the string replaces
            // the FilterExpression of the stored datafilter whose Id matches CurrentFilter.
            StringXmlWriter writer = new StringXmlWriter();
            Conditions.WriteXml(writer, "filter");
            ModelWorkspace workspace =
                new ModelWorkspace(MetadataStore.ModelIndex["form"]);
            FilterWrapper filter = FilterWrapper.WrapObject(
                 workspace.GetTree(
                    workspace.Model.EntityTypes["datafilter"],
                    CurrentFilter.Id, 15)
                    );
            filter.FilterExpression = writer.ToString();
            workspace.Close();

            ViewWrapper view = ViewWrapper.FromItem(
                        workspace.GetTree(
                        workspace.Model.EntityTypes["dataview"],
                        CurrentFilterSet.Id, 15)
                        );

            // Each reload happens only when the root element of that XML has content.
            XmlStringReader reader = new XmlStringReader(view.Tooltip);
            if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(reader)))
                CurrentFilterSet.ReadFromXml(XmlStringReader.ToXmlReader(reader));


            // The filter itself is re-read from the datafilter tree's Alias XML, so the in-memory
            // SavedSearch follows the stored copy.
            reader = new XmlStringReader(filter.Alias);
            if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(reader)))
                CurrentFilter.ReadXml(XmlStringReader.ToXmlReader(reader));

            // Raised only after both reloads, so handlers see the refreshed CurrentFilterSet and
            // CurrentFilter.
            if (FilterChangedHandler != null)
                FilterChangedHandler(this, null);
        }

        /// <summary>
        /// Prompts for a name and creates a new filter in CurrentFilterSet's dataview from the
        /// current Conditions; cancelling the dialog returns with no change and no event.
        /// </summary>
        public virtual void AddFilter()
        {
            FilterNameDialog dialog = new FilterNameDialog();
            dialog.StartPosition = FormStartPosition.CenterParent;
            DialogResult result = dialog.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                ModelWorkspace workspace =
                    new ModelWorkspace(MetadataStore.ModelIndex["form"]);
                ViewWrapper view = ViewWrapper.FromItem(
                     workspace.GetTree(
                        workspace.Model.EntityTypes["dataview"],
                        CurrentFilterSet.Id, 15)
                        );

                StringXmlWriter writer = new StringXmlWriter();
                Conditions.WriteXml(writer, "filter");
                // CreateFilter takes the name box text as typed; the returned wrapper's Id is used
                // below to find the new entry after the reload.
                FilterWrapper filter =
                    view.CreateFilter(
                    dialog.FilterNameBox.Text,
                    writer.ToString()
                    );
                workspace.Close();
                // Close empties the workspace, so the view is read again from the store, with the
                // new filter in it.
                view = ViewWrapper.FromItem(
                     workspace.GetTree(
                        workspace.Model.EntityTypes["dataview"],
                        CurrentFilterSet.Id, 15)
                        );

                XmlStringReader reader = new XmlStringReader(view.Tooltip);
                if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(reader)))
                    CurrentFilterSet.ReadFromXml(XmlStringReader.ToXmlReader(reader));

                // Selects the reloaded SavedSearch whose Id equals the created filter's; if
                // CreateFilter returned Id 42, the entry with Id 42 becomes SelectedFilter. With
                // no match SelectedFilter keeps its earlier value, and the assertion below checks
                // that it is not null.
                foreach (SavedSearch search in CurrentFilterSet.Filters)
                {
                    if (search.Id == filter.Id)
                    {
                        SelectedFilter = search;
                        break;
                    }
                }

                DebugAssert.Verify(SavedSearch.AreNotEqual(SelectedFilter, null),
                    "No new filter added to dataview", new object[0]);
                if (FilterChangedHandler != null)
                    FilterChangedHandler(this, null);
            }


        }

        /// <summary>
        /// Refreshes the selected filter's datafilter entity, closes the workspace, then reloads
        /// and re-reads the dataview that owns the filter; with no selection it returns without
        /// raising FilterChanged.
        /// </summary>
        public virtual void DeleteFilter()
        {
            if (SavedSearch.AreEqual(CurrentFilter, null))
                return;

            // Captured before CurrentFilter is cleared; this is the filter's own DataView, which
            // need not be CurrentFilterSet.
            ViewDefinition dataView = CurrentFilter.DataView;
            ModelWorkspace workspace =
                new ModelWorkspace(MetadataStore.ModelIndex["form"]);
            workspace.Refresh(new EntityKey(
                workspace.Model.EntityTypes["datafilter"],
                CurrentFilter.Id
                ));
            workspace.Close();
            ViewWrapper view = ViewWrapper.FromItem(
                     workspace.GetTree(
                        workspace.Model.EntityTypes["dataview"],
                        dataView.Id, 15)
                        );

            XmlStringReader reader = new XmlStringReader(view.Tooltip);
            if (XmlHelper.AdvanceToChild(XmlStringReader.ToXmlReader(reader)))
                dataView.ReadFromXml(XmlStringReader.ToXmlReader(reader));


            // Cleared only after the reload, because CurrentFilter's Id and DataView were needed
            // above; the dirty mark is reset as for a new filter.
            CurrentFilter = null;
            MarkClean();
            if (FilterChangedHandler != null)
                FilterChangedHandler(this, null);
        }
    }
}
