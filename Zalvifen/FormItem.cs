using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary>
	/// Ver.Mod. formHeader (former mfFORMA).
	/// </summary>
    public class FormItem
    {

        /// <summary>
        /// Code an unset form keeps: ReadXml leaves FormCode at 0 when the formcode element is
        /// empty or absent.
        /// </summary>
        public const int DefaultCode = 0;
        /// <summary>
        /// FORMNAME field as String. Opcional
        /// </summary>
        public string Title = null;
        /// <summary>
        /// FORMTIPO field as String. Opcional
        /// </summary>
        public string FormName = null;
        /// <summary>
        /// FORMCODE field as Int.
        /// </summary>
        public int FormCode = 0;
        /// <summary>
        /// FORMDESCRIPCION field as String. Opcional.
        /// </summary>
        public string Description = null;
        /// <summary>
        /// Id of associated Entity.
        /// </summary>
        public Guid FormEntityId = Guid.Empty;
        /// <summary>
        /// Collection of tabs of associated form.
        /// </summary>
        public CachedParentHandler Tabs = null;
        /// <summary>
        /// Id of FormItem
        /// </summary>
        public Guid Identifier = Guid.Empty;
        /// <summary>
        /// Cache where this object handler was created.
        /// </summary>
        public MetadataStore Cache = null;

        /// <summary>
        /// Only the metadata cache builds these, passing the id and the store that later resolves
        /// the entity and tabs.
        /// </summary>
        [Marker]
        internal FormItem(Guid id, MetadataStore cache)
        {
            Identifier = id;
            Cache = cache;
        }

        /// <summary>
        /// Rendering mode: false: tab pages (default), true: "accordion" panel list. 
        /// </summary>
        public static bool SuppressPromptsFlag = false;

        /// <returns> This object id as a Guid.</returns>
        public Guid Id
        {
            get
            {
                return Identifier;
            }
        }

        /// <returns> The cache object where this form is stored.</returns>
        public MetadataStore Store
        {
            get
            {
                return Cache;
            }
        }

        /// <summary>
        /// Loads the form definition from XML. Used by the cache, do not call.
        /// </summary>
        /// <param name="reader"> An XML reader at FormItem element.</param>
        public void ReadXml(XmlReader reader)
        {
            // The loop stops when the reader leaves this element's subtree, so a caller's sibling
            // elements are not consumed.
            int initialDepth = reader.Depth;

            while (!(reader.EOF || reader.Depth < initialDepth)) {
                // Text, whitespace and end tags at this level are skipped, so only element names
                // choose a branch.
                if (reader.NodeType != XmlNodeType.Element)
                    reader.Skip();
                else
                    switch (reader.LocalName)
                    {
                        case "title":
                            // ReadElementString moves the reader past the element, so this branch
                            // must not call Skip as well.
                            string st = reader.ReadElementString();
                            // An empty or missing value becomes null rather than an empty string;
                            // title, formname and description all follow this rule.
                            Title = String.IsNullOrEmpty(st) ? null : (string)DataTypeUtil.ParseValue("string", st); ;
                            break;
                        case "formname":
                            st = reader.ReadElementString();
                            FormName = String.IsNullOrEmpty(st) ? null : (string)DataTypeUtil.ParseValue("string", st); ;
                            break;
                        case "formcode":
                            st = reader.ReadElementString();
                            // An empty code becomes 0, the same as DefaultCode.
                            FormCode = String.IsNullOrEmpty(st) ? 0 : (int)DataTypeUtil.ParseValue("integer", st);
                            break;
                        case "description":
                            st = reader.ReadElementString();
                            Description = String.IsNullOrEmpty(st) ? null : (string)DataTypeUtil.ParseValue("memo", st); ;
                            break;
                        case "formentity":
                            // The entity is given only by the id attribute; a missing or
                            // unreadable id leaves Guid.Empty.
                            FormEntityId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                            reader.Skip();
                            break;
                        case "tabs":
                            // The tab collection comes from the cache before the children are
                            // read, so Tabs is set even when the tabs element has no children.
                            Tabs = Cache.FetchTabs(Id);
                            if (XmlHelper.AdvanceToChild(reader))
                                Tabs.ReadXml(reader);
                            // Steps past what the tabs parsing leaves behind so the outer loop
                            // resumes at the next sibling.
                            reader.Read();
                            break;
                        default:
                            reader.Skip();
                            break;

                    } // switch
            }/// while
        } /// Load()

        /// <returns>True if both forms represent the same handler, false othewise.</returns>
        public static bool operator ==(FormItem left, FormItem right)
        {
            // Reference check first, so two nulls compare equal and a form always equals itself.
            if (Object.ReferenceEquals(left, right)) return true;
            if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null)) return false;
            // Two handlers are equal when their Ids match, even if they are different objects;
            // Equals and GetHashCode follow the same rule.
            return left.Id == right.Id;
        } /// operator ==

        /// <returns>False if both forms represent the same handler, true othewise.</returns>
        public static bool operator !=(FormItem left, FormItem right)
        {
            if (Object.ReferenceEquals(left, right)) return false;
            if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null)) return true;
            return left.Id != right.Id;
        } /// operator !=

        /// <returns>The short name of this form.</returns>
        public override string ToString()
        {
            // May return null, since Title is null when the XML gives none.
            return Title;
        }

        /// <returns>True if other represents the same form handler as this, false otherwise.</returns>
        public override bool Equals(object other)
        {
            return other is FormItem && ((FormItem)other).Id == Id;
        }

        /// <summary>
        /// Hash function.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <returns> True if forms are rendered as a panel list instead of tab pages.</returns>
        public static bool SuppressPrompts {
            get {
                return SuppressPromptsFlag;
            }
            set {
                SuppressPromptsFlag = value;
            }
        } /// usePanel

        /// <returns> The short name of this form.</returns>
        public string DisplayName {
            get {
                return Title;
            }
        } /// Title

        /// <returns> The Entity this form is defined on.</returns>
        public Entity Data
        {
            get
            {
                // Looked up in the store on each read rather than cached on the form.
                return Store.FetchEntity(FormEntityId);
            }
        }

        /// <returns> The associated form as a collection of tabs.</returns>
        public CachedParentHandler TabList
        {
            get
            {
                return Tabs;
            }
        }

        /// <returns> An empty formstate parameter with correct fields.</returns>
        public QueryPlan CreateQuery()
        {
            Entity re = Data;
            // Starts with no field names; AddFieldsTo then lets each item add what it needs.
            QueryPlan s = new QueryPlan(re, new string[0]);
            AddFieldsTo(s);
            return s;
        }

        /// <summary>
        /// Fills out a formstate parameter.
        /// </summary>
        public void AddFieldsTo(QueryPlan plan)
        {
            foreach (Section p in TabList) {
                foreach (ReportSection cel in p.Items)
                    cel.ConfigureQuery(plan);
            }
        } /// toState()


        /// <summary>
        /// Renders the form.
        /// </summary>
        public void RenderTabs(FormControl control)
        {
            CreateTabs(control);
        }

        /// <summary>
        /// Refreshes the form.
        /// </summary>
        public void RefreshTabs(FormDesignControl container)
        {
            UpdateTabs(container);
        }

        /// <returns> control tab representing tab (name) </returns>
        public TabControl GetTabControl(IRootProvider provider)
        {
            // The item is keyed by this form and slot 0; CreateTabs and UpdateTabs store the tab
            // control in the same slot.
            return (TabControl)provider.Root[this, (Object)0];
        }

        /// <summary>
        /// Inserts tabs based on initial form definition. Used to display form.
        /// </summary>
        public void CreateTabs(FormControl control)
        {
            // Always replaces any earlier tab control in slot 0; UpdateTabs instead reuses an
            // existing one.
            control.Children[this, (Object)0] = new TabControl();
            TabControl tbc = GetTabControl(control);
            tbc.SuspendLayout();
            tbc.Name = "tbc" + control.NextId.ToString();
            tbc.SelectedIndex = 0;
            tbc.Appearance = TabAppearance.Normal;
            tbc.TabIndex = control.NextId;
            // Order must be preserved
            ArrayList tabs = new ArrayList();
            foreach (Section pp in TabList) {
                // Insertion sort by Order. A new section goes before the first one whose Order is
                // equal or greater, so ties end up reversed. Example: orders 2a, 1, 2b give 1, 2b,
                // 2a.
                int i = 0;
                foreach (Section rp in tabs) {
                    if (!(pp.Order > rp.Order))
                        break;
                    ++i;
                }
                tabs.Insert(i, pp);
            }
            // Sections build their controls in sorted order, so page order follows Order and not
            // the order of TabList.
            foreach (Section ttp in tabs)
                ttp.BuildControls(control);
            // if we must use a panel
            if (TabList.Count == 1 && SuppressPromptsFlag) {
                // unique tab control will be hidden
                Section p = (Section)tabs[0];
                Panel panel = p.GetPanel(control);
                panel.Parent = control;
                control.Controls.Add(panel);
                // The tab control is still added below but stays hidden, so lookups through slot 0
                // keep working.
                tbc.Hide();
            }
            // Adds the tab control to the container
            control.Controls.Add(tbc);
            // Passing false resumes without forcing a layout; LayoutTabs sets the size and
            // position later.
            tbc.ResumeLayout(false);
        } /// toControl( byFlags tabbuild )

        /// <summary>
        /// Adds, removes tabs and controls based on form state. Used to display form as system container.
        /// </summary>
        public void UpdateTabs(FormDesignControl container)
        {
            // Records whether the control was new, so it is added to the container only once over
            // repeated refreshes.
            bool create = false;
            if (GetTabControl(container) == null) {
                container.Children[this, (Object)0] = new CustomTabControl();
                create = true;
            }
            TabControl tbc = GetTabControl(container);
            tbc.SuspendLayout();
            tbc.Name = "tbc" + container.NextSequence.ToString();
            tbc.Appearance = TabAppearance.Normal;
            tbc.TabIndex = container.NextSequence;
            // Order is important: sort page list
            ArrayList tabs = new ArrayList();
            // Same ordering rule as CreateTabs, so both paths show the same page order, ties
            // included.
            foreach (Section pp in TabList) {
                int i = 0;
                foreach (Section rp in tabs) {
                    if (!(pp.Order > rp.Order))
                        break;
                    ++i;
                }
                tabs.Insert(i, pp);
            }
            // sorted creation or check if exists
            foreach (Section p in tabs)
                p.RefreshControls(container);
            // remove extra tabs...
            TabControl.TabPageCollection tbls = tbc.TabPages;
            // Pages are collected first and removed afterwards, because the page collection cannot
            // change while it is being enumerated.
            ArrayList toRemove = new ArrayList();
            foreach (TabPage tb in tbls) {
                // Here true means the page belongs to no current section and must be removed.
                bool found = true;
                foreach (Section p in tabs)
                    if (tb == p.GetTabPage(container)) {
                        found = false;
                        break;
                    }
                if (found) toRemove.Add(tb);
            }
            foreach (TabPage tb in toRemove)
                tbls.Remove(tb);
            // ...in order
            int tbc_i = 0;
            // After stale pages are gone, moves each section's page to its sorted position.
            // Example: pages B, A with A sorted first; A is at 1, so it is taken out and put back
            // at 0.
            foreach (Section p in tabs) {
                int i = tbls.IndexOf(p.GetTabPage(container));
                if (i != tbc_i) {
                    tbls.RemoveAt(i);
                    tbls.Insert(tbc_i, p.GetTabPage(container));
                }
                ++tbc_i;
            }
            // Initial control: should select tab
            IMenuFactory menuFactory = container.FindForm() as IMenuFactory;
            ContextHolder context = null;
            if (menuFactory != null) context = menuFactory.CreateDefaultMenu();
            // Without a menu-providing form or a session, the first page is selected.
            if (context == null || context.Session == null)
                tbc.SelectedIndex = 0;
            else
                tbc.SelectedTab = context.Session.GetTabPage(container);
            if (create)
                container.Controls.Add(tbc);
            tbc.ResumeLayout(false);
        } /// toContainer(byFlags pagebuild, cForm f)


        /// <summary>
        /// Used to resize and reposition the card in a frame.
        /// </summary>
        public void LayoutTabs(FormControl control)
        {
            control.SuspendLayout();
            // I suppose everything has been rendered
            TabControl tbc = GetTabControl(control);
            // The tab control fills the whole client area of the host.
            tbc.Location = new Point(0, 0);
            tbc.Size = new Size(control.ClientSize.Width, control.ClientSize.Height);

            // Sections lay out their own contents after the tab control has its size.
            foreach (Section m in TabList) {
                m.LayoutControls(control);
            }

            control.ResumeLayout(false);
        }

        /// <summary>
        /// Used to resize and reposition the card in a system frame.
        /// </summary>
        public void LayoutTabs(FormDesignControl container)
        {
            container.SuspendLayout();
            // I suppose everything has been rendered
            TabControl tbc = GetTabControl(container);
            tbc.Location = new Point(0, 0);
            tbc.Size = new Size(container.ClientSize.Width, container.ClientSize.Height);

            foreach (Section section in TabList) {
                section.LayoutControls(container);
            }
            container.ResumeLayout(false);
        }

        /// <summary>
        /// Enables each cell in form based on rendering options. Used to display form.
        /// </summary>
        public void RenderFields(FormControl control, DomainObject record)
        {
            // Each item is bound to the record on every tab, whatever the tab order.
            foreach (Section section in TabList)
                foreach (ReportSection cell in section.Items)
                    cell.OnBind(control, record);
        } /// initialRender


        /// <summary>
        /// Enables each cell in form depending on form state. Used to display form as system container.
        /// </summary>
        public void ApplyFields(FormControl control, DomainObject record)
        {
            foreach (Section section in TabList)
                foreach (ReportSection cell in section.Items)
                    cell.OnUnbind(control, record);
        } /// toRender

        /// <summary>
        /// Check if there's some modification since form was built.
        /// </summary>
        public bool IsValid(FormControl control)
        {
            // Returns true at the first section that reports the control; false when no section
            // does, including when there are no tabs.
            foreach (Section p in TabList) {
                if (p.ContainsItem(control))
                    return true;
            }
            return false;
        } /// chek_changes


    } /// class FormItem
} /// namespace
