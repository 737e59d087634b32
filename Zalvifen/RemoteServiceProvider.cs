using System;
using System.Web;

namespace Zalvifen
{
	/// <summary>
	/// Resolves paths to a data service at a fixed TCP URI.
	/// </summary>
	[Serializable]
	public class RemoteServiceProvider : IPathResolver
	{
		public RemoteServiceProvider(string server, int port)
			: this(string.Format("tcp://{0}:{1}", server, port))
		{
		}

		public RemoteServiceProvider(string serviceUri)
		{
			this.ServiceUri = serviceUri;
		}

		public IExtendedHandler ResolvePath(EntityModel model)
		{
			return new DataServiceFactory(this.ServiceUri);
		}

		public string ServiceUri = null;
	}
}
