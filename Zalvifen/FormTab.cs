/*
 * Typed wrapper over a DomainObject of the "tab" entity. Each property reads or writes one named
 * field of Row, and the form link and section collection are converted through their own wrapper
 * types. The Add*Section helpers fill in a section with fixed placement. Two wrappers are equal
 * when their rows share a Uuid.
 */
using Zalvifen;

namespace Zalvifen
{
	public class FormTab : IFolderSource
	{
		public FormTab(ModelWorkspace ws)
		{
			// Creates a new row in the workspace from the model's "tab" entity.
			Row = ws.CreateNew(ws.Model.Entities["tab"]);
		}
		public DomainObject Row = null;

		public FormTab(DomainObject wbo)
		{
			Row = wbo;
		}
		[System.Runtime.CompilerServices.SpecialName()]
		public static EntityKey ToEntity(FormTab tab)
		{
			return DomainObject.GetId((((tab) != (null)) ? (tab.Row) : (null)));
		}

		[System.Runtime.CompilerServices.SpecialName()]
		public static DomainObject ToRow(FormTab tab)
		{
			return (((tab) != (null)) ? (tab.Row) : (null));
		}

		[System.Runtime.CompilerServices.SpecialName()]
		public static FormTab FromRow(DomainObject row)
		{
			return (((row) != (null)) ? (new FormTab(row)) : (null));
		}
		public virtual string Label
		{
			get
			{
				return ((string)(Row["label"]));
			}
			set
			{
				Row["label"] = value;
			}
		}

		public virtual int Order
		{
			get
			{
				// Unboxing to int throws if the field holds null.
				return ((int)(Row["order"]));
			}
			set
			{
				Row["order"] = value;
			}
		}

		public virtual int EditMask
		{
			get
			{
				return ((int)(Row["editmask"]));
			}
			set
			{
				Row["editmask"] = value;
			}
		}

		public FormModel Form
		{
			get
			{
				// The form link is stored as a record and converted by FormModel.FromRecord and
				// ToRecord.
				return FormModel.FromRecord(Row.Fields["form"]);
			}
			set
			{
				Row.Fields["form"] = FormModel.ToRecord(value);
			}
		}

		public LinkCollection Sections
		{
			get
			{
				return LinkCollection.FromSource(((RemoteAssociateCollection)(Row.Collections["sections"])));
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
			return ((((obj) is FormTab)) && ((((FormTab)(obj)).Id) == (Id)));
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

		/// <summary>
		/// The next ordinal is taken before the section is fetched. The section returned by
		/// Sections.GetFirst is then set up as a line section at column 0, row 0, with a two-column
		/// layout.
		/// </summary>
		public FormSection AddLineSection(string label)
		{
			int order = Sections.NextOrdinal();
			FormSection section = Sections.GetFirst();
			section.SectionType = "linesection";
			section.Label = label;
			section.Order = order;
			section.Column = 0;
			section.Row = 0;
			section.Layout = "twocolumn";
			return section;
		}

		public FormSection AddListSection(string label, AttributeDef attribute)
		{
			int order = Sections.NextOrdinal();
			FormSection section = Sections.GetFirst();
			section.SectionType = "listsection";
			// The section expression stores the attribute's name, so the attribute must not be
			// null.
			section.SectionExpression = attribute.Name;
			section.Label = label;
			section.Order = order;
			section.Column = 0;
			section.Row = 0;
			section.Layout = "twocolumn";
			return section;
		}

		public FormSection AddHtmlSection(string label, AttributeDef attribute)
		{
			int order = Sections.NextOrdinal();
			FormSection section = Sections.GetFirst();
			section.SectionType = "htmlsection";
			section.SectionExpression = attribute.Name;
			section.Label = label;
			section.Order = order;
			section.Column = 0;
			section.Row = 0;
			section.Layout = "twocolumn";
			return section;
		}

		public FormSection AddTextSection(string label, AttributeDef attribute)
		{
			int order = Sections.NextOrdinal();
			FormSection section = Sections.GetFirst();
			section.SectionType = "textsection";
			section.SectionExpression = attribute.Name;
			section.Label = label;
			// Unlike the other helpers, this one also makes the section show its label.
			section.ShowLabel = true;
			section.Order = order;
			section.Column = 0;
			section.Row = 0;
			section.Layout = "twocolumn";
			return section;
		}
	}

}
