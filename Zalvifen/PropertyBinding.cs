/*
 * Captures one attribute's state on a record at construction and reapplies it when the selection
 * changes. A bound snapshot restores the stored value. An unbound one restores the entry's second
 * value or, when there is none, clears the attribute. For aggregating records, the workspace's
 * Associate and AttachTo calls are updated to follow the key change.
 */
namespace Zalvifen
{
	public class PropertyBinding : ISelectionListener
	{
		/// <summary>
		/// IsCached decides which path OnSelectionChanged takes later, and Value is captured only
		/// when IsCached is set.
		/// </summary>
		public PropertyBinding(DomainObject wbo, IRecordBinding propertyNode)
		{
			this.Owner = wbo;
			this.Node = propertyNode.Owner;
			this.IsBound = propertyNode.IsCached;
			this.Value = (propertyNode.IsCached ? propertyNode.Source : null);
		}

		public void OnSelectionChanged(ModelWorkspace workspace)
		{
			bool flag = this.IsBound;
			if (flag)
			{
				// When bound, the entry must implement IExtendedState or the cast throws. The
				// previous value is read before being overwritten, so Associate receives the old
				// key and AttachTo the restored one.
				IRecordBinding entry = this.Owner.GetEntryFor(this.Node);
				IExtendedState state = (IExtendedState)entry;
				object oldValue = state.Value;
				state.Value = this.Value;
				flag = !(this.Node is AggregatingRecord);
				if (!flag)
				{
					AggregatingRecord record = this.Node as AggregatingRecord;
					workspace.Associate(this.Owner, record, (EntityKey)oldValue);
					workspace.AttachTo(this.Owner, record, (EntityKey)this.Value);
				}
			}
			else
			{
				// When not bound, the entry must be a LinkedValue, and its current Value3 is kept
				// as the old key for Associate.
				IRecordBinding entry2 = this.Owner.GetEntryFor(this.Node);
				LinkedValue linked = (LinkedValue)entry2;
				object oldValue2 = linked.Value3;
				flag = linked.HasSecond;
				if (flag)
				{
					linked.Value3 = linked.Second;
					flag = !(this.Node is AggregatingRecord);
					if (!flag)
					{
						AggregatingRecord record2 = this.Node as AggregatingRecord;
						workspace.Associate(this.Owner, record2, (EntityKey)oldValue2);
						workspace.AttachTo(this.Owner, record2, (EntityKey)linked.Second);
					}
				}
				else
				{
					flag = !(this.Node is ClassifiedAttribute);
					if (flag)
					{
						flag = !(this.Node is AggregatingRecord);
						if (!flag)
						{
							this.Owner.Fields.Remove(this.Node as AggregatingRecord);
							AggregatingRecord record3 = this.Node as AggregatingRecord;
							workspace.Associate(this.Owner, record3, (EntityKey)oldValue2);
						}
					}
					else
					{
						this.Owner.Values.Clear((ClassifiedAttribute)this.Node);
					}
				}
			}
		}

		public DomainObject Owner;

		public AttributeDef Node;

		public bool IsBound;

		public object Value;
	}
}
