#region using
using System;
#endregion

namespace Zalvifen 
{	
	/// <summary>
	/// 实体指针表达式(通常表示外挂字典实体)
	/// </summary>
	public class EntityLookupExpression:IValueProvider
	{	
		/// <summary>
		/// 指向的元模型实体
		/// </summary>
		public Entity Entity=null;

		/// <summary>
		/// 指向的实体的Instanid表达式
		/// </summary>
		public IValueProvider IdExpression=null;
		
		public EntityLookupExpression(Entity entity,IValueProvider idExpr)
		{			
			Entity= entity;
			IdExpression= idExpr;
		}

		/// <summary>
		/// Uses the entity and id from an existing key.
		/// </summary>
		public EntityLookupExpression(EntityKey tbo):this(tbo.Entity, tbo.Id){}

		public EntityLookupExpression(Entity entity,System.Guid id)
		{
			Entity = entity;
			// Wraps a fixed id as a constant guid-typed expression.
			IdExpression = new TypedValue("guid",id);
		}

        /// <summary>
        /// 通过(属性值表达式或函数返回值设置的)实体指针参数创建属性表达式对象，参数传递的是实体的名称
        /// </summary>
        public EntityLookupExpression(ExpressionDefinition parameter)
		{
			Entity= null;
			IdExpression= null;
			// The id expression is used only when there is exactly one operand. Otherwise it stays
			// null, and GetValue gives null.
			Entity = MetadataStore.EntityIndex.GetEntity(parameter.ObjectGuid);			
			if(parameter.Operands.Count == 1)
				IdExpression= parameter.Operands[0].Expression;
		}
				

		/// <summary>
		/// 功能：获取表达式的类型
		/// </summary>
		public virtual string ExpressionType
		{
			get{ return "lookup"; }
		}
		string IValueProvider.Label { get { return ExpressionType; } }
		
		/// <summary>
		/// 返回外挂实体的元模型实体对象
		/// </summary>
		public Entity EntityValue
		{			
			get{ return Entity; }
		}

		/// <summary>
		/// 返回实体Id的表达式
		/// </summary>
		public IValueProvider IdValue
		{			
			get{ return IdExpression; }
		}

		/// <summary>
		/// Gives null when the entity, the id expression, or the evaluated id is missing. Otherwise
		/// gives a key built from the id converted to a Guid.
		/// </summary>
		public virtual object GetValue(DomainObject item)
		{
			object id;			
		
			if(Entity == null || IdExpression==null) return null;
			id= IdExpression.GetValue(item);			

			if(id==null) return null;
			return new EntityKey(Entity,DataTypeUtil.ToGuid(id));
		}		
	}
}
