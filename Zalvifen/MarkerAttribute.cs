using System;

namespace Zalvifen
{
    /// <summary>
    /// A simple marker attribute.
    /// </summary>
    public class MarkerAttribute : System.Attribute{ }
}
