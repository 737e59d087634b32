/*
 * Joins child constraints with OR: CanOpen passes an object when any child passes it, or when
 * there are no children. Children come from the constructors, AddConstraint or XML, and
 * WriteXmlBody writes each back under the "constraint" element name. Attach and Bind hand the
 * query plan to every child, with Bind wrapping them between the formatter's Trim and Upper calls.
 */
namespace Zalvifen {
	using System;
	using System.Collections.Generic;
	using System.Xml;

	public class OrConstraint : BaseRule {
		public const string ConstraintElementName = "constraint";
		public List<IFolderController> Items = new List<IFolderController>();

		public OrConstraint( params IFolderController[] constraints ) {
			Items.AddRange( constraints );
		}

		public OrConstraint( IEnumerable<IFolderController> constraints ) {
			Items.AddRange( constraints );
		}

		 /// <summary>
		 /// Reads elements at the first child's depth or deeper as criteria until EOF or until the
		 /// reader climbs above that depth; the final Read runs even when there were no children.
		 /// </summary>
		 internal  OrConstraint(System.Xml.XmlReader xmlreader,Zalvifen.MetadataStore cache)
		 {
            if( XmlHelper.AdvanceToChild(xmlreader) )
            {
                int depth = xmlreader.Depth;
                while( !xmlreader.EOF && xmlreader.Depth >= depth )
                {
                    Items.Add( CriterionFactory.CreateCriterion( xmlreader, cache ) );
                }
            }
            xmlreader.Read();
		 }

        public override string TypeName
        {
            get { return "or"; }
        }

		/// <summary>
		/// Gets an enumerable list of constraints which defines this constraint
		/// </summary>
		public IEnumerable<IFolderController> Constraints {
			get { return Items; }
		}

		public void AddConstraint( IFolderController constraint ) {
			Items.Add( constraint );
		}

		public override void WriteXmlBody( XmlWriter writer ) {
			foreach( IFolderController constraint in Items ) {
				constraint.WriteXml( writer, ConstraintElementName );
			}
		}

		public override bool CanOpen( DomainObject obj ) {
			if( Items.Count == 0 ) {
				return true;
			}

			foreach( IFolderController constraint in Items ) {
				if( constraint.CanOpen( obj ) ) {
					return true;
				}
			}

			return false;
		}

		public override void Attach( QueryPlan plan ) {
			foreach( IFolderController constraint in Items ) {
				constraint.Attach( plan );
			}
		}

		/// <summary>
		/// True only when every child is ready; no children gives true.
		/// </summary>
		public override bool IsReadOnly {
			get {
				foreach( IFolderController constraint in Items ) {
					if( !constraint.IsReady ) {
						return false;
					}
				}
				return true;
			}
		}

		public override void Bind( IStringFormatter formatter, QueryPlan plan ) {
			// With no children the formatter is left untouched, skipping Trim and Upper too.
			if( Items.Count == 0 ) {
				return;
			}
			formatter.Trim();
			foreach( IFolderController constraint in Items ) {
				constraint.Bind( formatter, plan );
			}
			formatter.Upper();
		}
	}
}
