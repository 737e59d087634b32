/*
 * Pairs a database dialect with a local path, exposing both through IExtendedSource, and as an
 * IPathResolver picks a handler for a model by comparing its id with three well-known ids.
 */
using System;
using System.Security.Permissions;

namespace Zalvifen
{
	[Serializable]
	public class LocalDataSource : IExtendedSource, IPathResolver
	{
		public string LocalPath;
		public IDatabaseDialect DatabaseTypeValue = null;

		public LocalDataSource( IDatabaseDialect databaseType, string localPath )
		{
			DatabaseTypeValue = databaseType;
			LocalPath = localPath;
		}

		public IDatabaseDialect DatabaseType
		{
			get
			{
				return DatabaseTypeValue;
			}
		}

		public string Location
		{
			get
			{
				return LocalPath;
			}
		}

		IDatabaseDialect IExtendedSource.Source { get { return DatabaseType; } }
		string IExtendedSource.SourceName { get { return Location; } }


		public virtual IExtendedHandler ResolvePath( EntityModel model )
		{
			if ( model.Id == WellKnownIds.ConstraintTypeId )
				return new PublishTask( model );
			if ( model.Id == WellKnownIds.ConditionTypeId )
				return new ValidatedModelView( model );
			if ( model.Id == WellKnownIds.ProjectionTypeId )
				return new ModelRootView( model );
			// Ids are tested in turn and the first match returns; any other id falls through to a
			// QueryExecutor.
			return new QueryExecutor( model );
		}
	}
}
