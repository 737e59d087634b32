using System;

namespace Zalvifen {
	/// <summary>
	/// Base of the watchers the background scheduler keeps until it stops. Each subclass does its
	/// clean-up in its own IDisposable.Dispose, which Dispose here calls.
	/// </summary>
	public abstract class DisposableResource {
		public void Dispose() {
			IDisposable resource = this as IDisposable;
			if (resource != null) resource.Dispose();
		}
	}
}
