using System;
using System.Collections;

namespace Zalvifen
{
	/// <summary>
	/// 业务模型属性集(对应于实体的属性)
	/// </summary>
	public class EntityNameIndex : CachedGuidList
	{		
		/// <summary>
		/// Id of the attribute whose enum values this list holds.
		/// </summary>
		public Guid ParentId = Guid.Empty;//the id of the business object
		public Hashtable NameTable=null;

		public EntityNameIndex(Guid parent,MetadataStore cache):base(cache)
		{
			ParentId = parent;			
		}

		public AttributeDef Parent
		{
			get{return CacheStore.FetchAttribute(ParentId);}
		}

		//指定业务对象属性的表达，属性名为英文名（引擎执行语句重载的方法）
		public AttributeMetadata this[string name]
		{
			// Throws instead of returning null when the name is unknown.
			get
			{
				AttributeMetadata attribute=FindByName(name);				
				if(AttributeMetadata.AreEqual(attribute,null))
					throw new EnumNotFoundException(name, CacheStore.FetchAttribute(ParentId));
				return attribute;
			}
		}
			
		/// <summary>
		/// Built lazily on first use. It is not rebuilt when Items changes later.
		/// </summary>
		public Hashtable NameIndex
		{
			get
			{
				if(NameTable==null)
					BuildNameIndex();
				return NameTable;
			}
		}
		
		public AttributeMetadata FindByName(string name)
		{
			if(NameIndex[name]==null) return null;
			return CacheStore.FetchEnum((System.Guid)NameIndex[name]);
		}

		public virtual bool ContainsName(string name)
		{
			return (AttributeMetadata.AreNotEqual(FindByName(name),null));
		}

		//属性值是非string数据类型的属性，取其的英文名属性名称建哈希表
		public void BuildNameIndex()
		{			
			// Values with an empty name are left out. With duplicate names, the last one wins.
			Hashtable table=new Hashtable();
	
			foreach (Guid id in Items)
			{
				AttributeMetadata attribute=CacheStore.FetchEnum(id);
				if(!DataTypeUtil.IsEmpty("string",attribute.EnumNameValue))
					table[attribute.EnumNameValue]=attribute.Id;
			}

			NameTable=table;
		}
	}
}
