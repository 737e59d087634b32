/*
 * Static entry point for the database dialect. Provider and ProviderCode read the dialect and its
 * name from GlobalState.Provider, but only when that object implements IExtendedSource.
 * DatabaseType and ConnectionTemplate read and write entries in GlobalState.Registry.
 * CurrentProvider and GetProvider build a new dialect from a type name, while QuoteIdentifier and
 * FormatTruncated forward to the dialect from Provider.
 */
using System.Web;
using System.Data.OleDb;
using System.IO;

namespace Zalvifen{
   	public class DatabaseProvider{
        public DatabaseProvider(){}
		
		/// <summary>
		/// 数据库适配器
		/// </summary>
		public static IDatabaseDialect Provider{
			get{
				if(GlobalState.Provider is IExtendedSource )
					return (((IExtendedSource)GlobalState.Provider) as IExtendedSource).Source;
				return null;
			}
		}
		
		public static string ProviderCode{
			get{
				if(GlobalState.Provider is IExtendedSource )
					return ((IExtendedSource)GlobalState.Provider).SourceName;
				return null;
			}
		}
		
		public static string DatabaseType
		{
			get{
				return GlobalState.Registry["databasetype"];
			}
			
			set{
				GlobalState.Registry["databasetype"] = value;
			}
		}
		
		public static string ConnectionTemplate
		{
			get{
				return GlobalState.Registry["connectiontemplate"];
			}
			set{
				GlobalState.Registry["connectiontemplate"] = value;
			}
		}  
		
		public static IDatabaseDialect CurrentProvider(){
			string databaseType = DatabaseType;
			//如果xmlconfig中databasetype为空
			if (string.IsNullOrEmpty(databaseType))
				databaseType = "access";
			return GetProvider(databaseType);
		}
		
		/// <summary>
		/// 定制创建一个数据库适配器
		/// </summary>
		public static IDatabaseDialect GetProvider(string databaseType){
			switch(databaseType){
				case "access":
					return AccessDatabase.CreateDefault();
				case "mssql":
					return SqlServerDatabase.Create();
			}
			// Any other name ends here with null; the match is case-sensitive, so "MSSQL" also
			// returns null.
			return null;
		}
		
		public static string QuoteIdentifier(string name){
			// Provider is null unless GlobalState.Provider implements IExtendedSource, so this
			// call and FormatTruncated need that set up first.
			return Provider.QuoteName(name);
		}
		
		public static string FormatTruncated(string value,int length){
			return Provider.FormatLength(value,length);
		}
	}
}
