using System;


namespace Zalvifen
{
	/// <summary>
	/// Wrapper class for workspace settings
	/// </summary>
	public class SettingWrapper : IFolderSource
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SettingWrapper"/> class.
		/// </summary>
		/// <param name="ws">The workspace.</param>
		public SettingWrapper(ModelWorkspace ws) {
			Node = null;

			// Creates a new object of the "setting" entity in the workspace.
			Node = ws.CreateNew(ws.Model.Entities["setting"]);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingWrapper"/> class.
		/// </summary>
		/// <param name="wbo">The settings object.</param>
		public SettingWrapper(DomainObject wbo) {
			Node = wbo;
		}

		public DomainObject Node = null;

		/// <summary>
		/// Returns the key of the wrapped object
		/// </summary>
		/// <returns></returns>
		public static EntityKey UnwrapKey(SettingWrapper setting) {
			// A null wrapper gives GetId a null object.
			return DomainObject.GetId(setting != null ? setting.Node : null);
		}

		/// <summary>
		/// Converts a wrapper to the wrapped object
		/// </summary>
		/// <param name="setting">The setting.</param>
		/// <returns></returns>
		public static DomainObject Unwrap(SettingWrapper setting) {
			return setting != null ? setting.Node : null;
		}

		/// <summary>
		/// Converts an object to a settings wrapper
		/// </summary>
		/// <param name="settingsBo"></param>
		/// <returns></returns>
		public static SettingWrapper Wrap(DomainObject settingsBo) {
			return settingsBo != null ? new SettingWrapper(settingsBo) : null;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public virtual string Name {
			get {
				// The casts throw if the stored value has a different type.
				return (string)Node["name"];
			}
			set {
				Node["name"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of the value.
		/// </summary>
		/// <value>The type of the value.</value>
		public virtual string Type {
			get {
				return (string)Node["type"];
			}
			set{
				Node["type"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the setting
		/// </summary>
		/// <value>The value.</value>
		public virtual byte[] Value {
			get { return (byte[])Node["value"]; }
			set { Node["value"] = value; }
		}

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>The id.</value>
		public Guid Id {
			get {
				return Node.Uuid;
			}
		}

		/// <summary>
		/// Gets the caption.
		/// </summary>
		/// <value>The caption.</value>
		public string Tag {
			get {
				return Node.DebugText;
			}
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Namespace {
			get {
				return Node.FullText;
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>.</param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj) {
			// Equality depends only on the id, and the hash code matches it.
			return obj is SettingWrapper && (obj as SettingWrapper).Id == Id;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"></see>.
		/// </returns>
		public override int GetHashCode() {
			return Id.GetHashCode();
		}

		/// <summary>
		/// Returns the settings object
		/// </summary>
		/// <value>The settings object.</value>
		public DomainObject Element {
			get {
				return Node;
			}
		}

		/// <summary>
		/// Gets the <see cref="System.Object"/> with the specified prop name.
		/// </summary>
		/// <value></value>
		public object this[string propName]
		{
			get { return Node[propName]; }
			set { Node[propName] = value; }
		}
	}
}
