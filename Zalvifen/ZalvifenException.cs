/*
 * A serializable exception whose two constructors pass a format string with arguments, or
 * serialization data, straight to FormattedException3.
 */
using System;
using System.Web;
using System.Net.Mail;
using System.Runtime.Serialization;


namespace Zalvifen
{
	#region item exception
	[Serializable]
	public class ZalvifenException : FormattedException3
	{
		#region Constructors
		public ZalvifenException(SerializationInfo info, StreamingContext context) : base(info, context) 
		{
		}

		public ZalvifenException(string format, params object[] args) : base(format, args)
		{
		}
		#endregion
	}
	#endregion
}
