/*
 * Delegate for notifications that pass a sender and a WorkingCollectionBase.
 */
namespace Zalvifen {
    public delegate void CollectionChangedHandler(object sender, WorkingCollectionBase collection);
}
