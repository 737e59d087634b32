/*
 * Typed wrapper over a DomainObject of the "task" entity. Each property reads or writes one named
 * field of Row, ItemBase converts through Folder, and the static helpers convert between wrapper,
 * row and key, passing null through. Equality and hashing use the row's Uuid.
 */
using Zalvifen;

namespace Zalvifen
{
	public class TaskItem : IFolderSource
	{
		public TaskItem(ModelWorkspace ws)
		{
			// Creates a new row in the given workspace from the model's "task" entity.
			Row = ws.CreateNew(ws.Model.Entities["task"]);
		}
		public DomainObject Row = null;

		public TaskItem(DomainObject wbo)
		{
			Row = wbo;
		}
		[System.Runtime.CompilerServices.SpecialName()]
		public static EntityKey ToEntity(TaskItem task)
		{
			return DomainObject.GetId((((task) != (null)) ? (task.Row) : (null)));
		}

		[System.Runtime.CompilerServices.SpecialName()]
		public static DomainObject ToRow(TaskItem task)
		{
			return (((task) != (null)) ? (task.Row) : (null));
		}

		[System.Runtime.CompilerServices.SpecialName()]
		public static TaskItem FromRow(DomainObject row)
		{
			return (((row) != (null)) ? (new TaskItem(row)) : (null));
		}
		public virtual string Description
		{
			get
			{
				return ((string)(Row["description"]));
			}
			set
			{
				Row["description"] = value;
			}
		}

		public virtual string Status
		{
			get
			{
				return ((string)(Row["status"]));
			}
			set
			{
				Row["status"] = value;
			}
		}

		public virtual int CompletePercentage
		{
			get
			{
				// Unboxing to int throws if the field holds null; the DateTime and bool getters
				// below behave the same way.
				return ((int)(Row["completepercentage"]));
			}
			set
			{
				Row["completepercentage"] = value;
			}
		}

		public virtual string Priority
		{
			get
			{
				return ((string)(Row["priority"]));
			}
			set
			{
				Row["priority"] = value;
			}
		}

		public virtual System.DateTime StartTime
		{
			get
			{
				return ((System.DateTime)(Row["starttime"]));
			}
			set
			{
				Row["starttime"] = value;
			}
		}

		public virtual System.DateTime DueTime
		{
			get
			{
				return ((System.DateTime)(Row["duetime"]));
			}
			set
			{
				Row["duetime"] = value;
			}
		}

		public virtual System.DateTime CompletionTime
		{
			get
			{
				return ((System.DateTime)(Row["completiontime"]));
			}
			set
			{
				Row["completiontime"] = value;
			}
		}

		public virtual System.DateTime ReminderTime
		{
			get
			{
				return ((System.DateTime)(Row["remindertime"]));
			}
			set
			{
				Row["remindertime"] = value;
			}
		}

		public virtual bool Reminded
		{
			get
			{
				// Reads and writes the field named "remindered", not "reminded".
				return ((bool)(Row["remindered"]));
			}
			set
			{
				Row["remindered"] = value;
			}
		}

		public Folder ItemBase
		{
			get
			{
				// The item base is stored as an entity value and converted by Folder.FromEntity
				// and Folder.ToEntity.
				return Folder.FromEntity(Row.Fields["itembase"]);
			}
			set
			{
				Row.Fields["itembase"] = Folder.ToEntity(value);
			}
		}

		public System.Guid Id
		{
			get
			{
				return Row.Uuid;
			}
		}

		public string SourceName
		{
			get
			{
				return Row.DebugText;
			}
		}

		public string SourceTitle
		{
			get
			{
				return Row.FullText;
			}
		}

		public override bool Equals(object obj)
		{
			// Wrappers over rows with the same Uuid are equal even when they are different
			// objects; null is never equal.
			return ((((obj) is TaskItem)) && ((((TaskItem)(obj)).Id) == (Id)));
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public DomainObject Record
		{
			get
			{
				return Row;
			}
		}


		/// <summary>
		/// Gives untyped access to any field of the row by name, including fields without a
		/// property.
		/// </summary>
		public object this[string name]
		{
			get
			{
				return Row[name];
			}
			set
			{
				Row[name] = value;
			}
		}
	}

}
