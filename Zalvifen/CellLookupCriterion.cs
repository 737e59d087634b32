/*
 * Moves an entity key between a domain object and the lookup editor, reading and writing it
 * through the lookup cell's attribute path.
 */
namespace Zalvifen
{
    public class CellLookupCriterion : LookupEditor, IPanelHost, IExtendedPanelHost
    {
		public FormDesignControl Form;
		public LookupAttribute LookupCell;
		//parameters------------
		//constructors----------
		public CellLookupCriterion(FormDesignControl cform, LookupAttribute lookupCell)
		{
			Form = cform;
			LookupCell = lookupCell;
		}
		//-----------------------
		public void Detach(DomainObject target)
		{
			// A value at the path that is not an EntityKey becomes null through the as cast.
			RecordReference reference = new RecordReference(target.ReadPath(LookupCell.AttributePath) as EntityKey);
			Lookup = reference;
			Cleared = false;
		}
		public void Attach(DomainObject target)
		{
			// Writes back only while Cleared is set; otherwise the target keeps its current value.
			if(Cleared)
			{
				IDataHolder holder = Lookup;
				EntityKey key = (EntityKey)holder.Data;
				target.WritePath(LookupCell.AttributePath, key);
			}
		}
	}
}
