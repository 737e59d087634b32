/*
 * Designer node for one tab of a form. LoadNode finds the FormTab in Form.Tabs whose Id matches
 * the given section and caches its label. Methods that add sections or tabs change the tab's form
 * and then call RaiseStateChanged. GetPriority reports whether other tabs come before or after
 * this one by Order. Load swaps Order with the nearest earlier tab, and Unload with the nearest
 * later one.
 */
using System;

using System.ComponentModel;


namespace Zalvifen
{
    /// <summary>
    /// A tab page of a form in the form designer.
    /// </summary>
    public class TabPageNode : FormModuleBase
    {
        public FormTab Node;

        public string CachedName;

        public int CachedIndex;

        /// <summary>
        /// Constructor
        /// </summary>
        public TabPageNode(Section tabData, FormModel form)
            : base(form)
        {
            // The form must already contain a tab with this section's Id.
            LoadNode(tabData);


        }//end constructor


        public FormTab GetNode()
        {
            return Node;

        }//end method


        public void AddChildNode(FormTab tab)
        {
            Node.Form.Tabs.Add(tab);
            RaiseStateChanged(); //notify form of change


        }//end method

        public void AddItem(FormSection section)
        {


            int nextRow;

            FormSection existing;

            nextRow = 0;

            foreach (FormSection existingItem in Node.Sections)
            {
                existing = existingItem;
                // Finds one past the highest Row of the other sections. Example: rows 0 and 2 give
                // 3; no other sections give 0.
                if (existing.Id != section.Id)
                    nextRow = nextRow < (existing.Row + 1) ? (existing.Row + 1) : nextRow;
            }
            section.Row = nextRow; //display in next column

            section.Column = 0; //in first position

            // A new section takes one row in the first column and uses the "twocolumn" slot type.
            section.RowSpan = 1;

            section.SpanType = "twocolumn"; //slot type

            //add group to tab
            Node.Sections.Add(section);
            RaiseStateChanged(); //notify form of change



        }//end method


        public void AddItemEntry(FormSection section)
        {
            // Passes the section's handle to the session of the tab's record, then raises a state
            // change.
            Node.Record.Session.Refresh(FormSection.ToHandle(section));
            RaiseStateChanged();
        }//end method

        public void AddNodeEntry(FormTab tab)
        {
            Node.Record.Session.Refresh(FormTab.ToEntity(tab));
            RaiseStateChanged();
        }//end method


        public override int GetPriority()
        {
            int priority = 0;
            int order;

            var hasPrevious = false;
            var hasNext = false;


            FormTab tab;

            order = Node.Order;

            foreach (FormTab tabItem in Node.Form.Tabs)
            {
                tab = tabItem;
                // The tab itself is left out of the comparison.
                if (!(tab.Id == Node.Id))
                {
                    if (tab.Order > order) hasNext = true;
                    if (tab.Order < order) hasPrevious = true;
                }
            }

            // Bit 4 means an earlier tab exists and bit 8 a later one. Example: a middle tab
            // returns 12 and a lone tab returns 0.
            if (hasPrevious) priority = priority | 4;
            if (hasNext) priority = priority | 8;

            return priority;
        }//end method


        public void LoadNode(Section section)
        {
            Node = null;

            FormTab tab;

            foreach (FormTab tabItem in Form.Tabs)
            {
                tab = tabItem;
                if (tab.Id == section.Id)
                {
                    Node = tab;
                    break;
                }
            }

            // If no tab matched, Node is still null and this line throws a NullReferenceException.
            CachedName = Node.Label;


        }//end method

        public override void Load()
        {
            var neighbour = null as FormTab;

            // -1 sits below any Order of zero or more, so the loop finds the largest Order smaller
            // than this tab's.
            var neighbourOrder = -1;


            FormTab tab;

            foreach (FormTab tabItem in Node.Form.Tabs)
            {
                tab = tabItem;
                if (!(tab.Id == Node.Id))
                {
                    if (tab.Order < Node.Order && tab.Order > neighbourOrder)
                    {
                        neighbourOrder = tab.Order;
                        neighbour = tab;
                    }
                }
            }

            // Needs an earlier tab (priority bit 4). With none, neighbour stays null and this line
            // throws.
            neighbour.Order = Node.Order;

            // Example: orders 1 and 3 (this tab) become 3 and 1.
            Node.Order = neighbourOrder;

            RaiseStateChanged(); //notify form of change

        }//end method

        public override void Unload()
        {
            var neighbour = null as FormTab;

            // 65535 is the starting upper bound; a tab with an Order at or above it is never
            // chosen.
            int neighbourOrder = System.UInt16.MaxValue;


            FormTab tab;

            foreach (FormTab tabItem in Node.Form.Tabs)
            {
                tab = tabItem;
                if (!(tab.Id == Node.Id))
                {
                    if (tab.Order > Node.Order && tab.Order < neighbourOrder)
                    {
                        neighbourOrder = tab.Order;
                        neighbour = tab;
                    }
                }
            }

            // Needs a later tab (priority bit 8). With none, neighbour stays null and this line
            // throws.
            neighbour.Order = Node.Order;

            Node.Order = neighbourOrder;

            RaiseStateChanged(); //notify form of change


        }//end method


        [Category("Appearance"), 
         Description("The name of the tab page")]
        public string PageName
        {
            get
            {
                return CachedName;
            }
            set
            {
                CachedName = value;
                // The new name is also written to the tab's Label before the form is notified.
                Node.Label = CachedName; 
                RaiseStateChanged(); //notify form of change

            }//end set

        }//end property

        [Description("The index of the tab page appearing inside the form"), 
         Category("Appearance")]
        public int PageIndex
        {
            get
            {
                return CachedIndex;
            }
            set
            {
                // Only the cached value changes; the tab and the form are not touched.
                CachedIndex = value;
            }//end set

        }//end property

    }//end class










}//end namespace
