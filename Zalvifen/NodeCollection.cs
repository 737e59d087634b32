using System;
using System.Collections.Generic;
using System.Collections;
using Zalvifen.Pim;

namespace Zalvifen
{
    /// <summary>
    /// Adapts an associate collection so that enumeration yields Parameter wrappers around its
    /// domain objects. Count, CopyTo and the sync members pass straight to the inner collection,
    /// and the static helpers map null to null. The alias indexer searches through the wrapping
    /// enumerator, so each lookup wraps the elements it visits.
    /// </summary>
    public class NodeCollection : System.Collections.ICollection, IEnumerable, IValueConverter
    {
        public RemoteAssociateCollection Inner = null;

        public NodeCollection(RemoteAssociateCollection collection) { Inner = collection; }

        public static RemoteAssociateCollection ToCollection(NodeCollection nodes) { return nodes != null ? nodes.Inner : null; }

        public static NodeCollection FromCollection(RemoteAssociateCollection collection) { return collection != null ? new NodeCollection(collection) : null; }

        #region IRow interface
        public Entity Owner
        {
            get { return Inner.ElementType; }
        }

        public ActionWrapper Columns
        {
            get { return ActionWrapper.Wrap(Inner.Parent); }
        }

        public Parameter GetRows()
        {
            return Parameter.FromModelObject(Inner.CreateNew());
        }

        public Parameter GetRowById(Guid id)
        {
            return Parameter.FromModelObject(Inner.CreateWithId(id));
        }

        public void Add(Parameter parameter)
        {
            Inner.Add(Parameter.ToModelObject(parameter));
        }

        /// <summary>
        /// Linear search that returns the first parameter whose Alias equals the key exactly, or
        /// null when none matches. A new wrapper is built for each element it checks.
        /// </summary>
        public Parameter this[string alias]
        {
            get
            {
                foreach (Parameter parameter in this)
                    if (parameter.Alias == alias) return parameter;
                return null;
            }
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
            // Copies the raw inner elements, not Parameter wrappers.
            Inner.CopyTo(array, index);
        }

        object IValueConverter.Transform(object value)
        {
            // Throws an invalid cast exception if an inner element is not a domain object.
            return new Parameter((DomainObject)value);
        }

        public IEnumerator GetEnumerator()
        {
            return new FilteredEnumerator(Inner.GetEnumerator(), (IValueConverter)this);
        }
        #endregion
    }
}
