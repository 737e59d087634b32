/*
 * Makes Guids that share fixed trailing fields and differ only in their first field.
 */
using System;
namespace Zalvifen {
	public class GuidGenerator {
		public GuidGenerator(){
			// Do nothing
		}
		public static GuidProvider Factory= new GuidProvider( Guid.NewGuid);
		public static int Counter= 924691920;
		public static Int16 ShortPartOne= 18227;
		public static Int16 ShortPartTwo= 16722;
		public static byte[] TailBytes = new byte[] { 0xBE, 0xBC, 0x7C, 0xE5, 0x4E, 0x0B, 0x54, 0x41 } ;
		public static Guid Create(){
			// The first field comes from the static counter, which is read and then incremented,
			// so successive calls give consecutive values in that field.
			return new Guid( Counter++, ShortPartOne, ShortPartTwo, TailBytes);
		}
	}
}
