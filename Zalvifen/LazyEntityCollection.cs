using System;

namespace Zalvifen {
	/// <summary>
	/// An attribute whose value can be any of a restricted set of options
	/// </summary>
	public class LazyEntityCollection : AttributeDef, IRowCollection {
		/// <summary>
		/// Initializes a new instance of the <see cref="LazyEntityCollection"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="cache">The cache.</param>
		public LazyEntityCollection(System.Guid id, MetadataStore cache)
			: base(id, cache) {
		}

		/// <summary>
		/// Enumerable list of enumeration items
		/// </summary>
		public AttributePath InnerCollection = null;

		/// <summary>
		/// Gets the list of options
		/// </summary>
		/// <value></value>
		public IRowCollection Source {
			// The first read builds the path with an empty name array. If two threads race here,
			// each may build one, and the last exchange is the one kept.
			get {
				if (InnerCollection == null)
					System.Threading.Interlocked.Exchange<AttributePath>(ref InnerCollection, new AttributePath(Entity, AttributeExpr, new string[0]));

				return InnerCollection;
			}
		}
		#region MetaEnumeration Members

		/// <summary>
		/// Gets a value indicating whether this <see cref="LazyEntityCollection"/> is resolved.
		/// </summary>
		/// <value><c>true</c> if resolved; otherwise, <c>false</c>.</value>
		bool IRowCollection.IsEmpty {
			get {
				// This always reports true, whether or not Source has been built.
				return true;
			}
		}

		/// <summary>
		/// Gets the attribute.
		/// </summary>
		/// <value>The attribute.</value>
		AttributeDef IRowCollection.Last {
			get {
				return Source.Last;
			}
		}

		#endregion

		#region MetaAttribute Members

		/// <summary>
		/// Gets the column.
		/// </summary>
		/// <value>The column.</value>
		public override string DataKind {
			get {
				// DataKind, SubTypeName and Length all come from the last attribute in the path,
				// so the first read of any of them builds Source.
				return Source.Last.DataKind;
			}
		}

		/// <summary>
		/// Gets the table.
		/// </summary>
		/// <value>The table.</value>
		public override string SubTypeName {
			get {
				return Source.Last.SubTypeName;
			}
		}
		/// <summary>
		/// Gets the string size.
		/// </summary>
		/// <value>The string size.</value>
		public override int Length {
			get {
				return Source.Last.Length;
			}
		}

		#endregion
	}
}
