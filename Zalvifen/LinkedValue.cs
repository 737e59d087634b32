namespace Zalvifen
{
	/// <summary>
	/// One attribute's entry in a DomainObject's property bag. It keeps the value loaded from the
	/// store (Context, IsActive) apart from the value set in the workspace since (Source,
	/// IsCached); Payload is the set value when there is one, else the loaded one.
	/// </summary>
	public class LinkedValue : IExtendedState, IValueHolder, IRecordBinding
	{
		public AttributeDef Attribute;
		public object Loaded = null;
		public bool HasLoaded = false;
		public object Changed = null;
		public bool HasChanged = false;

		public LinkedValue(AttributeDef attribute)
		{
			Attribute = attribute;
		}

		/// <summary>
		/// Takes a value read from the store; a value set in the workspace is kept and still wins.
		/// </summary>
		public void Load(object value)
		{
			Loaded = value;
			HasLoaded = true;
		}

		public AttributeDef Owner { get { return Attribute; } }
		public object Payload { get { return HasChanged ? Changed : Loaded; } }
		public bool IsLinked { get { return HasChanged || HasLoaded; } }
		public object Source { get { return Changed; } }
		public bool IsCached { get { return HasChanged; } }
		public object Context { get { return Loaded; } }
		public bool IsActive { get { return HasLoaded; } }

		public object Primary { get { return Attribute; } }
		public object Secondary { get { return Payload; } }

		/// <summary>
		/// The value set in the workspace; setting it marks the entry as changed.
		/// </summary>
		public object Value
		{
			get { return Changed; }
			set
			{
				Changed = value;
				HasChanged = true;
			}
		}

		/// <summary>
		/// Like Value, except that setting the loaded value back drops the change.
		/// </summary>
		public object Value3
		{
			get { return Changed; }
			set
			{
				if (HasLoaded && DataTypeUtil.AreEqual(value, Loaded))
				{
					Changed = null;
					HasChanged = false;
				}
				else
					Value = value;
			}
		}

		public bool HasSecond { get { return HasLoaded; } }
		public object Second { get { return Loaded; } }
	}
}
