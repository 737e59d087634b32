/*
 * Presents a RemoteAssociateCollection as a collection of Folder2 wrappers. Count, synchronization
 * and CopyTo pass straight through to the wrapped collection. Enumeration goes through a
 * FilteredEnumerator that is handed this object as its IValueConverter, whose Transform wraps each
 * DomainObject in a new Folder2.
 */
using System;
using System.Collections;

namespace Zalvifen {
	public class RecordCollection : ICollection, IEnumerable, IValueConverter {

		#region Class Fields

		public RemoteAssociateCollection Records = null;

		#endregion

		#region Constructors

		public RecordCollection(RemoteAssociateCollection collection) {
			Records = collection;
		}

		#endregion

		#region Class properties

		/// <summary>
		/// Conversion helpers in both directions; a null input gives null rather than a wrapper
		/// around null.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public static RemoteAssociateCollection ToRecordSet(RecordCollection collection) {
			return collection != null ? collection.Records : null;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public static RecordCollection FromRecordSet(RemoteAssociateCollection collection) {
			return collection != null ? new RecordCollection(collection) : null;
		}

		public Entity Entity {
			get { return Records.ElementType; }
		}

		public Folder2 Head {
			get { return Folder2.FromStorageObject(Records.Parent); }
		}

		#endregion

		#region Class Methods

		/// <summary>
		/// Returns the result of Records.CreateNew wrapped as a Folder2.
		/// </summary>
		public Folder2 FirstItem() {
			return Folder2.FromStorageObject(Records.CreateNew());
		}

		public Folder2 FindById(Guid id) {
			return Folder2.FromStorageObject(Records.CreateWithId(id));
		}

		public void Add(Folder2 folder) {
			Records.Add(Folder2.ToStorageObject(folder));
		}

		/// <summary>
		/// A linear scan through the enumerator that returns the first folder whose FolderName
		/// equals name, or null when none matches.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public Folder2 this[string name] {
			get {
				foreach (Folder2 result in this) {
					if (result.FolderName == name) return result;
				}
				return null;
			}
		}

		#endregion

		#region ICollection Members

		public int Count {
			get {
				return Records.Count;
			}
		}

		public bool IsSynchronized {
			get {
				return Records.IsSynchronized;
			}
		}

		public object SyncRoot {
			get {
				return Records.SyncRoot;
			}
		}

		/// <summary>
		/// Delegates directly, so the array receives the wrapped collection's items without the
		/// Transform step.
		/// </summary>
		public void CopyTo(Array array, int index) {
			Records.CopyTo(array, index);
		}

		#endregion

		#region IValueConverter Members

		object IValueConverter.Transform(object value) {
			return new Folder2((DomainObject)value);
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator() {
			return new FilteredEnumerator(Records.GetEnumerator(), this);
		}

		#endregion
	}
}
