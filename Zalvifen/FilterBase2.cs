/*
 * Base link of a filter chain: Accepts passes the binding and value to Successor and accepts
 * anything once no successor remains.
 */
namespace Zalvifen
{
	using System.Windows.Forms;

	public abstract class FilterBase2
	{
		public FilterBase2 Successor ;

		protected FilterBase2()
		{
		}

		public virtual bool Accepts ( IRecordBinding binding , object value ) 
		{
			if ( Successor == null ) return true ;
			return Successor.Accepts( binding , value ) ;
		}

		public FilterBase2 Next
		{
			get{ return Successor ; }
			set{ Successor = value ;}
		}
	}
}
