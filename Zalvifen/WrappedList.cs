/*
 * Generic collection that forwards every operation to an inner List<T>. The list is protected so
 * subclasses can reach it, and Add and IsReadOnly are virtual so subclasses can override them.
 * Both enumerators return the inner list's enumerator, so changing the collection while
 * enumerating makes the enumerator throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zalvifen
{
	#region Lists

    public class WrappedList<T> : System.Collections.Generic.IEnumerable<T>, System.Collections.Generic.ICollection<T>
    {
        protected System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
        public int Count
        {
            get
            {
                return list.Count;
            }
        }
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// The indexer is read-only, and the index must lie from 0 to Count minus 1.
        /// </summary>
        public T this[int index]
        {
            get
            {
                return list[index];
            }
        }
        public virtual void Add(T item)
        {
            list.Add(item);
        }
        /// <summary>
        /// AddRange goes straight to the inner list, so an override of Add is not called for these
        /// items.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            list.AddRange(items);
        }
        public bool Remove(T item)
        {
            return list.Remove(item);
        }
        public void Clear()
        {
            list.Clear();
        }
        public bool Contains(T item)
        {
            return list.Contains(item);
        }
        public void CopyTo(T[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return list.GetEnumerator();
        }
        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
	#endregion
}
