/*
 * Updates one record. The target expression yields an EntityKey that is looked up in the context's
 * session, and each operand of the root expression sets the attribute named by its ParamName.
 */
using System;
using Microsoft.Win32;

namespace Zalvifen
{
	public class RecordUpdater : BusinessAction
	{
		internal RecordUpdater(Guid id, MetadataStore cache)
			: base(id, cache)
		{
		}

		public Entity Entity
		{
			get
			{
				return Cache.FetchEntity(EntityId);
			}
		}

		public override void Execute(DomainObject context)
		{
			ExpressionDefinition target = this.Parameters["target"];

			DomainObject o = context.Session[(EntityKey)target.Expression.GetValue(context)];

			Log.Info("updating " + o, new object[0]);

			ExpressionDefinition root = this.Parameters["root"];
			foreach (ExpressionDefinition att in root.Operands)
			{
				AttributeDef ad = o.Schema.Attributes[att.ParamName];

				object v = att.Expression.GetValue(context);
				if (ad.DataKind == "string")
				{
					string s = DataTypeUtil.ToStringValue(v);

					// String attributes are cut to their Length, e.g. Length 5 turns abcdefg into
					// abcde. Values that are not cut are stored as they were evaluated.
					if (s != null && s.Length > ad.Length) v = s.Substring(0, ad.Length);
				}
				o[att.ParamName] = v;

				Log.Info("updating " + att.ParamName + "=" + o[att.ParamName], new object[0]);
			}
		}
	}
}
