/*
 * Holds two string constants naming propagation modes, for comparison against mode strings
 * elsewhere.
 */
using System.Drawing.Printing;
using System.Web;
using System.Web.UI;
using System.Data.Common;

using Zalvifen;

namespace Zalvifen {
    public class PropagationFlags {
        public const string PropagateNone = "nopropagate";
        public const string PropagateCheck = "propagatecheck";
	}
}
