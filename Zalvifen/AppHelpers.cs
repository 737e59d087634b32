using System;
using System.Reflection;
using System.IO;
using System.Globalization;

namespace Zalvifen
{
	#region AppHelpers utility class
	/// summary
	/// to get the directory info of the application
	/// /summary
	public class AppHelpers
	{
		public static string EntryAssemblyDirectory
		{
			get
			{
				System.Reflection.Assembly asm  = System.Reflection.Assembly.GetEntryAssembly();
				// GetEntryAssembly can return null when called from unmanaged code, and
				// asm.Location would then throw.
				return Path.GetDirectoryName(asm.Location);
			}
		}
		public static string CallingAssemblyDirectory
		{
			get
			{
				// Gives the assembly of the method that calls this property, not the assembly that
				// contains AppHelpers.
				System.Reflection.Assembly asm  = System.Reflection.Assembly.GetCallingAssembly();
				return Path.GetDirectoryName(asm.Location);
			}
		}

		/// summary
		/// 此方法仅适合于判断非WEB类型(WFA,控制台等)的应用程序的目录，返回的结果可能为应用程序的root/bin;
		/// 所以不要将此方法作为判定应用程序目录的首要方法.
		/// /summary
		public static string CurrentDirectory
		{
			get
			{
				// This is the process working directory, which can change at run time and need not
				// match the executable folder.
				return System.Environment.CurrentDirectory;
			}
		}

		/// summary
		/// 以InvariantCulture的方式进行Parse而不是进行本地化；你可以在跑美国版本的环境下进行开发和调试，而在中文进行测试和运行
		/// /summary
		public static CultureInfo InvariantCulture
		{
			get{ return CultureInfo.InvariantCulture;}
		}

		/// <summary> 
		/// remove invalid characters from string
		/// 
		/// This is useful for elements' ID trimming, remove all invalid characters
		/// because an ID can not contain an space or any character like that.
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static string RemoveInvalidCharacters(string input)
		{
			// The first pass counts letters and digits so the result array can be sized exactly.
			int charNum = 0;
			int i = 0;
			while(i < input.Length)
			{
				if(char.IsLetterOrDigit(input[i]))
					charNum++;
				i++;
			}

			char[] validArray = new char[charNum];
			charNum = 0;

			i = 0;
			while(i < input.Length)
			{
				if(char.IsLetterOrDigit(input[i]))
					validArray[charNum++] = input[i];
				i++;
			}

			// Input with no letters or digits gives an empty string; a null input throws.
			return new string(validArray);
		}
		public static string ToIdentifier(string input) { return RemoveInvalidCharacters(input); }

		/// <summary>
		/// to truncate the long string.
		/// set the maxLength to 0 or smaller value if you don't want to truncate the string.
		/// </summary>
		/// <param name="tobeTruncated"></param>
		/// <param name="maxLength"></param>
		/// <returns></returns>
		public static string Truncate(string tobeTruncated, int maxLength)
		{
			// Null input is returned as null, and a maxLength of 0 or less returns the input
			// untouched.
			return (tobeTruncated == null || maxLength <= 0 || tobeTruncated.Length <= maxLength) 
				? tobeTruncated 
				: tobeTruncated.Substring(0 , maxLength);
		}

		/// summary
		/// 将流读取为<em>MemoryStream</em>.
		/// /summary
		public static MemoryStream ReadToMemoryStream(Stream inputStream)
		{
			MemoryStream toReturn = new MemoryStream();

			byte[] readByteArray = new byte[4096];
			int readCount = -1;
			// Copies in 4096-byte chunks until Read returns 0; the input stream is left open.
			while((readCount = inputStream.Read(readByteArray, 0 , readByteArray.Length)) > 0)
				toReturn.Write(readByteArray, 0 , readCount);

			// The position is left at the end, so the caller must reset it before reading.
			return toReturn;
		}

		/// summary
		/// to get the file's content.
		/// /summary
		public static byte[] ReadAllBytes(string filePath)
		{
			FileStream fs = null;
			BinaryReader br = null;
			try
			{
				fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
				br = new BinaryReader(fs);
				// The same int cast applies, so files of 2 GB or more cannot be read in one call.
				byte[] toReturn =  br.ReadBytes((int)fs.Length);
				return toReturn;
			}
			finally
			{
				if(br != null) br.Close();
				if(fs != null) fs.Close();
			}
		}

		/// summary
		/// 获取当前进程的父进程的ID.
		/// /summary
		public static uint ParentProcessId
		{
			get
			{
				// The WMI query matches by this process id, so it should return exactly one row.
				string queryText = string.Format("select * from Win32_Process where ProcessId={0}",
					System.Diagnostics.Process.GetCurrentProcess().Id);
			
				System.Management.ObjectQuery processQuery =  new System.Management.ObjectQuery(queryText);
				System.Management.ManagementObjectSearcher processSearch = new System.Management.ManagementObjectSearcher(processQuery );
				
				System.Collections.ICollection results = processSearch.Get();
				// Returns 0 when the query finds no row or more than one.
				if(results == null || results.Count != 1) return 0;

				foreach(System.Management.ManagementObject process in results)
					return (uint)process["ParentProcessId"];
				
				return 0;
			}
		}
		/// <summary>
		/// attach the parent console.
		/// </summary>
		public static void AttachToParentConsole()
		{
			uint ppId = ParentProcessId;
			// A parent id of 0 means no parent was found, so no attach is attempted.
			if(ppId != 0) NativeMethods.AttachConsole(ppId);
		}
		
		public static string FormatIfArgs(string format, params object[] argv)
		{
			// With no arguments the format is returned as is, so braces in plain text do not make
			// string.Format throw.
			return (argv.Length == 0) ? format : string.Format(format, argv);
		}
	}
	#endregion
}
