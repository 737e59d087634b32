using System.Collections.Generic;

namespace Zalvifen
{
	/// <summary>
	/// A query criterion: tested on objects in memory (CanOpen, IsAllowed) and, when IsReady,
	/// written into the SQL where clause through Bind.
	/// </summary>
	public interface IFolderController : IXmlWritable
	{
		bool CanOpen(DomainObject item);
		void Attach(QueryPlan plan);
		bool IsAllowed(DomainObject item);
		void LoadItems(List<IRowCollection> rows);
		bool IsReady { get; }
		void Bind(IStringFormatter formatter, QueryPlan plan);
	}
}
