/*
 * Describes an AND group of filter sources. It recognises an AndFilter whose constraints can each
 * be handled by one of its children, and rebuilds such a filter as a new AndGroup control.
 */
using System.Collections.Generic;

namespace Zalvifen
{
    public class ConditionGroup : IFilterSource
    {
        public List<IFilterSource> Children;
        public string LabelText = "And Conditions";
        /// <summary>
        /// Gives each control created by this instance its own name: "ac0", "ac1", and so on.
        /// </summary>
        public int NameCounter = 0;

        public ConditionGroup(List<IFilterSource> references)
        {
            this.Children = references;
        }

        public string Label
        {
            get
            {
                return this.LabelText;
            }
            set
            {
                this.LabelText = value;
            }
        }
        string IFilterSource.FilterText { get { return Label; } }

        public SelectableControlBase CreateFilter()
        {
            AndGroup c = new AndGroup();
            c.Name = "ac" + (this.NameCounter++);
            return c;
        }

        /// <summary>
        /// Every constraint needs at least one matching child, and an empty ConstraintList matches.
        /// For constraints a and b, where a matches a child and b matches none, the result is
        /// false.
        /// </summary>
        public bool Matches(IFolderController controller)
        {
            AndFilter c = controller as AndFilter;
            if (c == null) return false;
            foreach (IFolderController d in c.ConstraintList)
            {
                bool e = false;
                foreach (IFilterSource f in this.Children)
                {
                    if (f.Matches(d))
                    {
                        e = true;
                        break;
                    }
                }

                if (!e) return false;
            }

            return true;
        }

        /// <summary>
        /// Expects an AndFilter, which is what Matches checks for. Each constraint gets the filter
        /// of its first matching child, and constraints with no match are left out.
        /// </summary>
        public SelectableControlBase ApplyFilter(IFolderController controller)
        {
            AndGroup c = this.CreateFilter() as AndGroup;
            AndFilter d = controller as AndFilter;
            foreach (IFolderController e in d.ConstraintList)
            {
                foreach (IFilterSource f in this.Children)
                {
                    if (f.Matches(e))
                    {
                        SelectableControlBase g = f.ApplyFilter(e);
                        c.Content.AddItem(g);
                        break;
                    }
                }
            }

            return c;
        }
    }
}
