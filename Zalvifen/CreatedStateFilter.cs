using System.Xml;
using System.Data;

using Zalvifen;

namespace Zalvifen
{
	/// <summary>
	/// Created is a virtual property, from a framework perspective not a property of 
	/// the object but rather of the session of communication with the server.
	/// </summary>
	public class CreatedStateFilter : Criterion
	{
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Zalvifen.CreatedStateFilter"/> class.
        /// </summary>
        /// 
        /// <param name="arg">The argument term.</param>
        public CreatedStateFilter(ITerm arg) : base(arg)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CreatedStateFilter class.
        /// </summary>
        /// 
        /// <param name="xmlreader">An Xml reader.</param>
        /// <param name="cache">A cache index.</param>
        public CreatedStateFilter(System.Xml.XmlReader xmlreader, MetadataStore cache)
            : base(xmlreader, cache)
        {
        }

        #endregion

        /// <summary>
        /// Returns the name identifier of the CreatedStateFilter object.
        /// </summary>
        public override string KindName
		{
			// Identifier used to name this criterion kind.
			get{ return "iscreated"; }
		}

		/// <summary>
		/// Tests whether the referenced object was created in the current session.
		/// </summary>
		public override bool CanOpen(DomainObject target)
		{
            // The argument value is converted to an entity key; a null key means there is no
            // referenced object.
            EntityKey b = DataTypeUtil.ToEntityKey(Argument.GetValue(target));
			// The key is checked for null before the session lookup, so a missing reference gives
			// false instead of an exception.
			return (!EntityKey.AreEqual(b,null) && (bool)target.Session[b].IsCreated);
		}

		public override bool RequiresJoin
		{
			// Evaluated on the in-memory object, so no table join is needed.
			get{ return false; }
		}

		/// <summary>
		/// Adds nothing to the generated statement, because creation state exists only in the
		/// session, not in the database.
		/// </summary>
		public override void Bind(IStringFormatter formatter, QueryPlan plan)
		{
		}
	}
}
