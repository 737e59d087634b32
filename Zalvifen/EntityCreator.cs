/*
 * Creates a new object of the target entity in the source object's session. It then fills fields
 * from the operands of the "root" parameter and logs each value it sets.
 */
namespace Zalvifen
{
    using System;
	using System.Windows.Forms;




	public class EntityCreator : BusinessAction
	{
		//fields----------------------------------------------
		public Entity TargetKey
		{
			get {
				return Cache.FetchEntity(EntityId);
			}
		}
		//---------------------
		internal EntityCreator(Guid id, MetadataStore cache)
			: base(id, cache) {}
		//---------------------
		public override void Execute(DomainObject source)
		{
			Entity entity = TargetKey;
			DomainObject created = source.Session.CreateNew(entity);
			Log.Info(string.Concat("creating ", created), new object[0]);
			foreach(ExpressionDefinition operand in this.Parameters["root"].Operands)
			{
				// Each operand's ParamName names the field on the new object, and its expression
				// is evaluated against the source object.
				created[operand.ParamName] = operand.Expression.GetValue(source);
				Log.Info(string.Concat("setting ",operand.ParamName,"=",created[operand.ParamName]), new object[0]);
			}
		}
	}
}
