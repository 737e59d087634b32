/*
 * Accepts every item when the mask is zero and rejects every item otherwise; Empty gives zero.
 */
namespace Zalvifen
{
	public class MaskFilter : IFolderFilter
	{
		public int Mask = 0;

		public MaskFilter (int mask)
		{
			Mask = mask;
		}

		public static MaskFilter Empty
		{
			get
			{
				return new MaskFilter (0);
			}
		}

		public bool Accepts (DomainObject item)
		{
			return Mask == 0;
		}
	}
}
