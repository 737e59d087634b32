/*
 * Keeps the ids of the data views that belong to one parent model view, and maps each view's
 * entity id to its view id through a Hashtable. The table is built only when it is first read.
 * Refresh adds a view id and clears the table, so the next read of Lookup rebuilds it from
 * IdSequence using CacheStore. FindChild and the entity indexer both read through Lookup, so they
 * always see the current set of views.
 */
using System;

using System.Collections;


namespace Zalvifen
{
    /// <summary>
    /// The data views of a model view, looked up by entity.
    /// </summary>
    public class ChildCollection : GuidList4
    {

        public ChildCollection(Guid parent, MetadataStore cache)
            : base(cache)
        {
            ParentId = parent;
        }//end method


        public System.Guid ParentId = System.Guid.Empty;


        public System.Collections.Hashtable LookupTable = null;

        public virtual void Refresh(ViewDefinition view)
        {
            AddIfAbsent(view.Id);
            // Clearing the table makes the next read of Lookup rebuild it, so the view just added
            // is included.
            LookupTable = null;
        }//end method


        public ModelView Parent
        {
            get
            {
                return CacheStore.FetchModelView(ParentId);
            }
        }//end method


        public System.Collections.Hashtable Lookup
        {
            get
            {
                if (LookupTable == null) BuildLookup();
                return LookupTable;
            }
        }//end method


        public ViewDefinition FindChild(Entity entity)
        {
            // A Hashtable returns null for a missing key, so an entity with no data view gives
            // null rather than an exception.
            if (Lookup[entity.Id] == null)
                return null;
            else
                return CacheStore.FetchDataView((Guid)Lookup[entity.Id]);
        }//end method


        public void BuildLookup()
        {
            System.Collections.Hashtable table = new System.Collections.Hashtable();

            foreach (Guid id in IdSequence)
            {
                ViewDefinition view = CacheStore.FetchDataView(id);
                // If two views have the same entity id, the one later in IdSequence replaces the
                // earlier one in the table.
                table[view.dataViewEntityId] = view.Id;
            }


            LookupTable = table;

        }//end method

        public ViewDefinition this[Entity entity]
        {
            get { return FindChild(entity); }
        }//end index

    }//end class
}//end namespace
