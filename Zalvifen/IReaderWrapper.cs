using System.Data;

namespace Zalvifen
{
	/// <summary>
	/// A data reader handed out by DatabaseConnection.
	/// </summary>
	public interface IReaderWrapper : IDataReader
	{
	}
}
