/*
 * Defines a greater-than binder for string, integer, decimal and datetime attributes, and a folder
 * rule matching items in a folder or any descendant folder. The folder rule gathers the tree level
 * by level through repeated queries on the parentfolder attribute. It then emits an SQL EXISTS
 * clause against the folder-item link table.
 */
namespace Zalvifen
{
	using System;
	using System.Collections;
	using System.Security.Cryptography;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using System.Xml.Serialization;
	using System.Text;
	using System.Data;
	using System.Xml;
	using Systr = System.Text.RegularExpressions;
	
	public class GreaterThanOperator : AttributeBinder {
		public GreaterThanOperator() {}
		/// <summary>
		/// Decides from the DataKind of the path's last element; any other kind returns false.
		/// </summary>
		public override bool CanDelete(IRowCollection attribute) {
			switch (attribute.Last.DataKind) {
				case "string":
				case "integer":
				case "decimal":
				case "datetime":
					return true;
			}
			return false;
		}
		/// <summary>
		/// Returns a fixed identifier string, not display text; ToString supplies the label.
		/// </summary>
		public override string AttributeName{get{
			return "349e0054-5118-4330-998c-8606d302cbdd";
		}}
		public override IFolderController ResolveTarget(BinaryConstraintControl control) {
			return new GreaterThanCondition((IRowCollection)control.Attribute, control.ValueEditor.Value);
		}

		public override string ToString() {
			return "Greater than";
		}
	}
	public class FolderItem: BaseRule {
		public EntityKey Folder;
		public FolderItem(EntityKey folderObject) { 
			Folder = folderObject; 
		}
		/// <summary>
		/// Reads entity and id as GUID strings matching WriteXmlBody; new Guid throws on a missing
		/// or malformed value. The final Read moves past the element.
		/// </summary>
		public FolderItem(XmlReader xmlreader, MetadataStore cache) {
			string entname = xmlreader.GetAttribute("entity");
			string id = xmlreader.GetAttribute("id");
			Folder = new EntityKey(cache.FetchEntity(new Guid(entname)),new Guid(id));
			xmlreader.Read();
		}
		public override string TypeName { get { 
			return GetType().AssemblyQualifiedName; 
		} }
		public override void WriteXmlBody(XmlWriter writer) {
			writer.WriteAttributeString("entity", Folder.Entity.Id.ToString());
			writer.WriteAttributeString("id", Folder.Id.ToString());
		}
		public override bool CanOpen(DomainObject obj) { return true; }
		public override bool IsReadOnly { get { return true; } }
		public override void Bind(IStringFormatter formatter,QueryPlan plan) {
			string pimfolderitemc = "pimfolderitem";
			string fromfolderc = "fromfolder";
			string toitemc = "toitem";
			StringBuilder sb = new StringBuilder();
			sb.Append("(");
			AlternatingValue split=new AlternatingValue(string.Empty,",");
			ModelWorkspace cenm=new ModelWorkspace(Folder.Entity.Model);
			// Starts at the folder itself; each pass appends the current level's keys, then
			// queries folders whose parentfolder is in that level.
			IEnumerable objs = new object[] { Folder };
			while (true)
			{
				foreach (EntityKey item in objs)
				{
					string convext=formatter.FormatValue("lookup",item);
					sb.Append(split.Next);
					sb.Append(convext);
				}
				QueryPlan nqry1=new QueryPlan(Folder.Entity,new string[0]);
				nqry1.AddCondition(new InExpression((IRowCollection)Folder.Entity.Attributes["parentfolder"],objs));
				WorkingCollectionBase rs1n=cenm.Compile(nqry1);
				// Stops at a level with no children: root R with children A and B and grandchild C
				// gives passes {R}, {A,B}, {C}, producing (R,A,B,C).
				if(rs1n.Count==0) break;
				objs=WorkingCollectionBase.ToCollection(rs1n);
			}
			sb.Append(")");
			QueryNode tb1 = plan.Context;
			// The root definition uses its existing folders attribute; any other definition gets a
			// path through itembase to folders.
			IRowCollection rootmdar = !(plan.Definition == AppConstants.RootItem) ?  plan.Definition.Attributes.CreateAttribute("itembase", new string[] { "folders" }) :
				plan.Definition.Attributes["folders"];
			QueryNode tb2=tb1.EnsurePath(rootmdar);
			// Matches when a link row has fromfolder in the collected list and toitem equal to the
			// id column of the joined folders path.
			formatter.FormatAll("(exists (select 1 from {0} as e where {1} in {2} and {3} = {4}.{5} ))",
			               new object[] { formatter.Format(pimfolderitemc), fromfolderc, sb.ToString(), toitemc,tb2.Name,tb2.Entity.IdAttributeName });
		}
	}
}
