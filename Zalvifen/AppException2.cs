using System;

namespace Zalvifen
{
	/// <summary>
	/// Exception raised by the application.
	/// </summary>
	public class AppException2 : FormattedException3
	{
        /// <summary>
        /// Constructor
        /// </summary>
        public AppException2() 
            : base(string.Empty, new object[0])
        {            
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="msg">Exception message</param>
        public AppException2(string msg) 
            : base(msg, new object[0])
        {            
        }
	}
}
