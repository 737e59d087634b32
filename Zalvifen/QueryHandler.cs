namespace Zalvifen {
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Reflection.Emit;

	public class QueryHandler : IQueryProvider {
		public ModelWorkspace Workspace;

		protected QueryHandler() 
		{
		}

		public QueryHandler( ModelWorkspace ws ) {
			Workspace = ws;
		}

		// return true if <paramref name="obj"/> is the target entity object according to the nested constraint expression
		public bool IsIncluded( DomainObject obj, QueryPlan plan ) {
			// Objects of another schema never match, even when they would pass the conditions.
			if( plan.Definition != obj.Schema ) {
				return false;
			}

			// A non-empty plan id selects a single object by uuid and the conditions are not
			// checked.
			if( plan.Id != Guid.Empty ) {
				return plan.Id == obj.Uuid;
			}

			foreach( IFolderController constraint in plan.Conditions ) {
				if( !constraint.CanOpen( obj ) ) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Generates the XML of the first entity which conforms to the query plan.
		/// </summary>
		/// <param name="plan"></param>
		/// <returns></returns>
		public virtual string GetStatement( QueryPlan plan ) {
			// Writes only the first match in workspace order and throws when nothing matches.
			foreach( DomainObject obj in Workspace ) {
				if( IsIncluded( obj, plan ) ) {
					XmlEntityWriter writer = new XmlEntityWriter();
					writer.WriteEntity( obj, plan.Context );
					return writer.ToString();
				}
			}

			throw new EntityNotFoundException( plan.Definition );
		}

		/// <summary>
		/// Gets the result entity list which conforms to the constraints, ordering and paging of the query plan.
		/// </summary>
		/// <param name="plan"></param>
		/// <returns></returns>
		public WorkingCollectionBase BuildResultSet( QueryPlan plan ) {
			WorkingCollectionBase result = Workspace.CreateAccessor( plan.Definition );

			foreach( DomainObject obj in Workspace ) {
				if( IsIncluded( obj, plan ) ) {
					result.Add( obj );
				}
			}
			// Ordering is applied before paging, so the page boundary follows the sorted order.
			result.AddRange( plan.OrderingItems );
			if( plan.HasPaging ) {
				WorkingCollectionBase page = Workspace.CreateAccessor( plan.Definition );
				// Paging starts after the object whose uuid is PagingAfter, which is itself left
				// out; an empty id keeps every result. If that uuid is not in the result, the page
				// is empty.
				bool found = plan.PagingAfter == Guid.Empty;
				foreach( DomainObject obj in result ) {
					if( !found ) {
						found = plan.PagingAfter == obj.Uuid;
					}
					else {
						page.Add( obj );
					}
				}
				result = page;
			}
			return result;
		}

		public virtual string GetResultSetXml( QueryPlan plan ) {
			WorkingCollectionBase result = BuildResultSet( plan );
			XmlEntityWriter writer = new XmlEntityWriter();
			writer.WriteCollection( result, "resultset", plan.Context );
			return writer.ToString();
		}

		public string GetCommandText( QueryPlan plan ) { return GetResultSetXml( plan ); }


		/// <summary>
		/// Goes through the XML form so the returned object is read into the given workspace rather
		/// than shared with this one.
		/// </summary>
		public virtual DomainObject OpenReader( ModelWorkspace workspace, QueryPlan plan ) {
			string xml = GetStatement( plan );
			XmlEntityReader reader = new XmlEntityReader( xml );
			return reader.ReadObject( workspace, plan.Definition );
		}

		public virtual WorkingCollectionBase ExecuteQuery( ModelWorkspace workspace, QueryPlan plan ) {
			string xml = GetResultSetXml( plan );
			XmlEntityReader reader = new XmlEntityReader( xml );
			return reader.ReadCollection( workspace, plan.Definition );
		}

		/// <summary>
		/// Gets the number of items in the workspace which conform to the query plan
		/// </summary>
		/// <param name="plan"></param>
		/// <returns></returns>
		public int ExecuteScalar( QueryPlan plan ) {
			// Counts with the same test as BuildResultSet but ignores ordering and paging.
			int count = 0;
			foreach( DomainObject obj in Workspace ) {
				if( IsIncluded( obj, plan ) ) {
					count++;
				}
			}
			return count;
		}

		public DataTable FillTable( QueryPlan plan ) {
			throw new Exception( "The method or operation is not implemented." );
		}
	}
}
