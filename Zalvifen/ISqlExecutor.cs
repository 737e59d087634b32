namespace Zalvifen
{
	/// <summary>
	/// Marks a service that runs SQL scripts against a database (SqlScriptExecutor).
	/// </summary>
	public interface ISqlExecutor
	{
	}
}
