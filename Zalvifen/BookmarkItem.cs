/*
 * Wraps a bookmark domain object so it can be passed around as a typed item, converted to and from
 * its entity key and the raw object, and compared by identity. A new instance either creates a
 * fresh "bookmark" entity in a workspace or adopts an existing object. Every property and the
 * indexer then read and write that one object, so changes made through the wrapper land on the
 * object itself.
 */
using System;
using System.Data;
using Zalvifen;
using Zalvifen.Pim;

namespace Zalvifen
{
    public class BookmarkItem : IFolderSource
    {
        public BookmarkItem(ModelWorkspace ws)
        {
            Bookmark = null;
            // The entity definition is looked up by the name "bookmark" in the workspace model, so
            // the model must define that entity.
            Bookmark = ws.CreateNew(ws.Model.Entities["bookmark"]);
        }
        // public state
        public DomainObject Bookmark = null;		// business object

        public BookmarkItem(DomainObject wbo)
        {
            Bookmark = wbo;
        }
        // implicit conversion to the entity key
        public static implicit operator EntityKey(BookmarkItem item)
        {
            // A null item still reaches GetId, which is then passed a null object.
            return DomainObject.GetId(item != null ? item.Bookmark : null);
        }

        public static explicit operator DomainObject(BookmarkItem item)
        {
            return item != null ? item.Bookmark : null;
        }
        // implicit conversion from the business object
        public static implicit operator BookmarkItem(DomainObject wbo)
        {
            // Null maps to null rather than to a wrapper around nothing, so a missing object is
            // not hidden behind a wrapper.
            return wbo != null ? new BookmarkItem(wbo) : null;
        }

        public virtual string Url
        {
            get { return (string)Bookmark["url"]; }
            set { Bookmark["url"] = value; }
        }

        public Folder Base
        {
            // Stored as an entity field and converted through Folder on every read and every
            // write.
            get { return Folder.FromEntity(Bookmark.Fields["itembase"]); }
            set { Bookmark.Fields["itembase"] = Folder.ToEntity(value); }
        }

        //built in property
        public Guid BookmarkId
        {
            get { return Bookmark.Uuid; }
        }

        public string BookmarkName
        {
            get
            {
                return Bookmark.DebugText;
            }
        }

        public string BookmarkTitle
        {
            get
            {
                return Bookmark.FullText;
            }
        }

        public override bool Equals(object obj)
        {
            // Two wrappers are equal when their objects share a Uuid, even if they wrap different
            // instances.
            return obj is BookmarkItem && ((BookmarkItem)obj).BookmarkId == this.BookmarkId;
        }

        public override int GetHashCode()
        {
            return BookmarkId.GetHashCode();
        }

        public DomainObject Wrapped
        {
            get { return Bookmark; }
        }

        public object this[string fieldName]
        {
            get { return Bookmark[fieldName]; }
            set { Bookmark[fieldName] = value; }
        }
    }
}
