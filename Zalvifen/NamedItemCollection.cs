/*
 * Id list of entities under a parent model that can be searched by name through a lazily built
 * name-to-id table.
 */
using System;
using System.Collections;

namespace Zalvifen
{
    public class NamedItemCollection : ObjectIdList
    {
        public Guid ParentId = Guid.Empty;
        public Hashtable NameMap = null;

        public NamedItemCollection(Guid parent, MetadataStore cache)
            : base(cache)
        {
            this.ParentId = parent;
        }

        public Entity this[string name]
        {
            get
            {
                Entity c = this.FindByName(name);
                // A missing name throws, with the parent model looked up by ParentId; FindByName
                // returns null instead.
                if (c == null) throw new ItemNotFoundException(name, CacheStore.FetchModel(this.ParentId));
                return c;
            }
        }

        public Hashtable NameIndex
        {
            get
            {
                // The table is built on first use and reused until NameMap is set back to null.
                if (this.NameMap == null) this.BuildNameIndex();
                return this.NameMap;
            }
        }

        public Entity FindByName(string name)
        {
            if (this.NameIndex[name] == null) return null;
            return CacheStore.FetchEntity((Guid)this.NameIndex[name]);
        }

        public virtual bool IsUnbound(string name)
        {
            return this.FindByName(name) != null;
        }

        public void BuildNameIndex()
        {
            Hashtable c = new Hashtable();
            foreach (Guid d in this.Items)
            {
                Entity e = CacheStore.FetchEntity(d);
                bool f = DataTypeUtil.IsEmpty("string", e.Name);
                // Entities with an empty name are left out. If two entities share a name, the
                // later one in Items wins.
                if (!f) c[e.Name] = e.Id;
            }

            this.NameMap = c;
        }
    }
}
