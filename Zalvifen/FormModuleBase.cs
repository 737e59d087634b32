using System;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
namespace Zalvifen {
	public abstract class FormModuleBase {
		public ChangedHandler Handlers;
		public FormModel Form= null;
		protected FormModuleBase( FormModel form){
			// Param Constructor.
			Form= form;
		}
		/// <summary>
		/// The accessors lock on the instance, so handlers can subscribe from other threads.
		/// </summary>
		public event ChangedHandler StateChanged{
			[MethodImpl( MethodImplOptions.Synchronized)]
			add { Handlers+= value;}
			[MethodImpl( MethodImplOptions.Synchronized)]
			remove { Handlers-= value;}
		}
		public virtual int GetPriority(){
			return 0;
		}
		public FormModel OwnerForm{
			get { return Form;}
		}
		public virtual void RaiseStateChanged(){
			// Raised with this module as sender and empty event arguments.
			if( Handlers != null) Handlers(this, new EventArgs());
		}
		public virtual void Load(){
			// This is an overridable method.
		}
		public virtual void Unload(){
			// This is an overridable method.
		}
		public virtual void Refresh(){
			// This is an overridable method.
		}
		public virtual void Validate(){
			// This is an overridable method.
		}
	}
}
