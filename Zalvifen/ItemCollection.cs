using System;
using System.Collections.Generic;
using Zalvifen.Pim;
using System.Collections;

namespace Zalvifen
{
    /// <summary>
    /// Adapts an associate collection so that enumeration yields view wrappers instead of raw
    /// domain objects. Count, CopyTo and the sync members pass straight to the inner collection, so
    /// CopyTo copies the raw elements, not wrappers. The static conversion helpers map null to null
    /// in both directions. Creating and adding rows converts between wrappers and items on the way
    /// in and out.
    /// </summary>
    public class ItemCollection : System.Collections.ICollection, IEnumerable, IValueConverter
    {
        public RemoteAssociateCollection Inner = null;

        public ItemCollection(RemoteAssociateCollection collection) { Inner = collection; }

        public static RemoteAssociateCollection ToCollection(ItemCollection items) { return items != null ? items.Inner : null; }

        public static ItemCollection FromCollection(RemoteAssociateCollection collection) { return collection != null ? new ItemCollection(collection) : null; }

        #region IRow interface
        public Entity Owner
        {
            get { return Inner.ElementType; }
        }

        public ModelView2 Columns
        {
            get { return ModelView2.FromBacking(Inner.Parent); }
        }

        public ViewWrapper GetRows()
        {
            return ViewWrapper.FromItem(Inner.CreateNew());
        }

        public ViewWrapper GetRowById(Guid id)
        {
            return ViewWrapper.FromItem(Inner.CreateWithId(id));
        }

        public void Add(ViewWrapper view)
        {
            Inner.Add(ViewWrapper.ToItem(view));
        }

        public int Count
        {
            get { return Inner.Count; }
        }

        public bool IsSynchronized
        {
            get { return Inner.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return Inner.SyncRoot; }
        }

        public void CopyTo(Array array, int index)
        {
            Inner.CopyTo(array, index);
        }

        /// <summary>
        /// Casts each raw element to a domain object and wraps it in a new ViewWrapper, so every
        /// enumeration creates fresh wrappers.
        /// </summary>
        object IValueConverter.Transform(object value)
        {
            return new ViewWrapper((DomainObject)value);
        }

        public IEnumerator GetEnumerator()
        {
            // Pairs the inner enumerator with this object's Transform, which converts elements as
            // they are read.
            return new FilteredEnumerator(Inner.GetEnumerator(), (IValueConverter)this);
        }
        #endregion
    }
}
