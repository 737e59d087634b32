/*
 * Presents a remote association collection as a collection of EnumDefinition items. Count, CopyTo
 * and SyncRoot forward to the inner collection. Enumeration passes the inner enumerator through a
 * FilteredEnumerator that calls Transform, which wraps each domain object in a new EnumDefinition.
 * Creation and Add convert in the other direction.
 */
using System;
using System.Collections;

namespace Zalvifen
{
    public class WrappedItemCollection : ICollection, IEnumerable, IValueConverter
    {
        public RemoteAssociateCollection Inner = null;

        public WrappedItemCollection(RemoteAssociateCollection collection)
        {
            Inner = collection;
        }

        public static RemoteAssociateCollection ToCollection(WrappedItemCollection wrapper)
        {
            return wrapper?.Inner;
        }

        public static WrappedItemCollection FromCollection(RemoteAssociateCollection collection)
        {
            return (collection != null) ? new WrappedItemCollection(collection) : null;
        }

        public Entity Entity
        {
            get
            {
                return Inner.ElementType;
            }
        }

        public AttributeItem ModelType
        {
            get
            {
                return AttributeItem.Wrap(Inner.Parent);
            }
        }

        public EnumDefinition First()
        {
            // Builds a new item through Inner.CreateNew and wraps it.
            return EnumDefinition.FromObject(Inner.CreateNew());
        }

        public EnumDefinition GetById(Guid id)
        {
            // Creates an item with the given id through Inner.CreateWithId; it does not search the
            // existing items.
            return EnumDefinition.FromObject(Inner.CreateWithId(id));
        }

        public void Add(EnumDefinition item)
        {
            Inner.Add(EnumDefinition.ToObject(item));
        }

        public EnumDefinition this[string name]
        {
            get
            {
                // Scans in enumeration order and returns the first item whose EnumName matches, or
                // null when none does.
                foreach (EnumDefinition item in (IEnumerable)this)
                {
                    if (item.EnumName == name)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        public int Count
        {
            get
            {
                return Inner.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                // Reports the inner collection's IsSynchronized value, and
                // ICollection.IsSynchronized returns this same value.
                return Inner.IsSynchronized;
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                return IsReadOnly;
            }
        }

        public object SyncRoot
        {
            get
            {
                return Inner.SyncRoot;
            }
        }

        public void CopyTo(Array array, int index)
        {
            Inner.CopyTo(array, index);
        }

        object IValueConverter.Transform(object item)
        {
            // Each call makes a new wrapper, so enumerating twice yields distinct objects for the
            // same records.
            return new EnumDefinition((DomainObject)item);
        }

        public IEnumerator GetEnumerator()
        {
            return new FilteredEnumerator(Inner.GetEnumerator(), (IValueConverter)this);
        }
    }
}
