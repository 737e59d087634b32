namespace Zalvifen
{
	public class LookupCellBinder : LookupControl, IPanelHost, IExtendedPanelHost
	{
		public FormControl Form;
		public LookupAttribute LookupCell;//查找的单元格

		public LookupCellBinder(FormControl cform,LookupAttribute lookupCell)
		{
			Form = cform;			
			LookupCell= lookupCell;			
			CurrentAttribute= lookupCell.Lookup;
		}

		/// <summary>
		/// Loads the referenced object into the control and marks it unmodified.
		/// </summary>
		public void Detach(DomainObject business)
		{
			EntityKey mydata = business.ReadPath(LookupCell.Path) as EntityKey;
			RecordReference oCombo = new RecordReference(business.Session[mydata]);
			Value=oCombo;
			IsModified=false;
		}

		/// <summary>
		/// Writes the key back only if the user changed it. The flag is then cleared, so a repeat
		/// call does nothing.
		/// </summary>
		public void Attach(DomainObject target)
		{			
			if(IsModified)
			{
				IDataHolder holder = Value;
				EntityKey key = (EntityKey)holder.Data;
				target.WritePath(LookupCell.Path, key);
				IsModified=false;
			}
		}
	}
}
