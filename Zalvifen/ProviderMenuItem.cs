/*
 * Tool strip menu item whose text is the provider's FilterText. It keeps the provider available
 * through Provider and MenuProvider.
 */
using System;

namespace Zalvifen
{
	public class ProviderMenuItem : System.Windows.Forms.ToolStripMenuItem
	{
		public IFilterSource Provider;
		public ProviderMenuItem(IFilterSource provider, System.Drawing.Image image, EventHandler onClick) : base(provider.FilterText, image, onClick)
		{
			this.Provider = provider;
		}

		public IFilterSource MenuProvider
		{
			get
			{
				return Provider;
			}
		}
	}
}
