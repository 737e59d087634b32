/*
 * Presents a remote associate collection as a plain ICollection. Enumeration goes through
 * FilteredEnumerator with this view as its converter, and Transform turns each DomainObject into a
 * RelationshipItem; adding an item unwraps it again. Count, synchronization and CopyTo delegate
 * straight to the collection.
 */
namespace Zalvifen {
  using System;
  using System.Collections;

  public class ItemCollectionView : ICollection, IEnumerable, IValueConverter {
    public RemoteAssociateCollection collection = null;

    public ItemCollectionView(RemoteAssociateCollection collection) {
      this.collection = collection;
    }

    /// <summary>
    /// Both static helpers pass null through instead of throwing.
    /// </summary>
    public static RemoteAssociateCollection GetCollection(ItemCollectionView view) {
      return view != null ? view.collection : null;
    }

    public static ItemCollectionView Wrap(RemoteAssociateCollection collection) {
      return collection != null ? new ItemCollectionView(collection) : null;
    }

    public Entity Entity {
      get { return collection.ElementType; }
    }

    public EntityWrapper2 Reference {
      get { return EntityWrapper2.FromBag(collection.Parent); }
    }

    /// <summary>
    /// Wraps a newly created record from the collection, not an existing one.
    /// </summary>
    public RelationshipItem GetRootNode() {
      return RelationshipItem.WrapRecord(collection.CreateNew());
    }

    public RelationshipItem FindById(Guid id) {
      return RelationshipItem.WrapRecord(collection.CreateWithId(id));
    }

    public void AddItem(RelationshipItem item) {
      collection.Add(RelationshipItem.UnwrapRecord(item));
    }

    public int Count {
      get { return collection.Count; }
    }

    public bool IsSynchronized {
      get { return collection.IsSynchronized; }
    }

    public object SyncRoot {
      get { return collection.SyncRoot; }
    }

    /// <summary>
    /// Copies the collection's own elements; Transform is not applied here.
    /// </summary>
    public void CopyTo(Array array, int index) {
      collection.CopyTo(array, index);
    }

    object IValueConverter.Transform(object item) {
      return new RelationshipItem((DomainObject) item);
    }

    public IEnumerator GetEnumerator() {
      return new FilteredEnumerator(collection.GetEnumerator(), this);
    }
  }
}
