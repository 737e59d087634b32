/*
 * Adds only a constructor that passes the EntityModel to AuditStamper.
 */
using Microsoft.Win32;

namespace Zalvifen
{
	public class ModelCommand : AuditStamper
	{
		public ModelCommand(EntityModel model)
			: base(model)
		{
		}
	}
}
