/*
 * Marker attribute with no data, applicable to classes only.
 */
using System;

namespace Zalvifen
{
	[AttributeUsage(AttributeTargets.Class)]
	public class MappedClassAttribute : System.Attribute
	{
		public MappedClassAttribute()
		{
		}
	}
}
