namespace Zalvifen
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Windows.Forms;



	/// <summary>
	/// The whole point of this class is to let you say:
	/// 
	/// CommandLineArgs args = new CommandLineArgs(arguments);
	/// if (args.GetSwitch("foo") == "true") DoFoo();
	/// string[] loners = args.Positional;
	/// 
	/// Instead of:
	/// 
	/// foreach(string x in arguments)
	/// {
	///   if (x == "/foo" || x == "-foo" || x == "/foo:true" || x == "-foo" || x == "-foo:true")
	///      DoFoo();
	/// }
	/// </summary>
	public class CommandLineArgs
	{
		public ArrayList Arguments = new ArrayList();
		public NameValueCollection Switches = new NameValueCollection();

		public CommandLineArgs(string[] args)
		{
			foreach(string x in args)
			{
				// Throws on an empty string because x[0] is read. Any argument not starting with a
				// slash or dash is positional.
				if ( !(x[0] == '/' || x[0] == '-'))
				{
					Arguments.Add(x);
					continue;
				}

				// A lone slash or dash is dropped entirely.
				if ((x[0] == '/' || x[0] == '-') && x.Length > 1)
				{
					// Splits at the first colon. For example, "/Foo:a:b" gives the key "foo" and
					// the value "a:b".
					int i = x.IndexOf(':');
					if( i < 0 )
						Switches.Add(x.Substring(1).ToLower(), string.Empty);
					else if( i == x.Length - 1 )
						Switches.Add(x.Substring(1, i - 1).ToLower(), string.Empty);
					else
						Switches.Add(x.Substring(1, i - 1).ToLower(), x.Substring(i + 1));
				}
			}
		}

		public string[] Positional
		{
			get { return (string[])Arguments.ToArray(typeof(string)); }
		}

		[System.Runtime.CompilerServices.IndexerName("Argument")]
		public string this[int i] { get { return (string)Arguments[i]; } }

		public int ArgumentCount { get { return Arguments.Count; } }

		/// <summary>
		/// The lookup is case-insensitive because keys were stored lower-cased.
		/// </summary>
		public string GetSwitch(string x) { return Switches[x.ToLower()]; }
	}
}
