using System;
using System.Data;

namespace Zalvifen {
	/// <summary>
	/// Subclasses supply CreateNode and the Entity that paths are resolved against.
	/// </summary>
	public abstract class FilterBuilder {
		public abstract Entity Entity { get; set; }

		public abstract Parameter CreateNode(string nodeType);
		
		protected FilterBuilder() {
		}
		

		/// <summary>
		/// Create an XML expr which represents the root object of current Session.
		/// </summary>
		public Parameter Root2(){
			Parameter node = this.CreateNode("root");
			
			return node;
		}
		
		/// <summary>
		/// Create an XML expr which represents the object who triggers the DFL behaviour.
		/// </summary>
		public Parameter SelfValue(){
			Parameter node = this.CreateNode("selfvalue"); 

			return node;
		}

		public Parameter StaticValue(string dataType, object value){
            Parameter node = this.CreateNode("staticvalue");
			// Throws when value is null, because ToString is called on it.
			node.Value =  value.ToString();
			node.DataType = dataType;

			return node;
		}  

		/// <summary>
		/// Create an XML expr which represents a reference object of current DFL behaviour caller.
		/// </summary>
		/// <param name="key">The key of the referenced object.</param>
		public Parameter StaticObject(EntityKey key){
			Parameter node = this.CreateNode("staticobject");
			// Builds a node holding the entity id with one child holding the record's id.
			node.Value = key.Entity.Id.ToString();
			node.ObjectId = key.Entity.Id;
			node.DataType = "lookup";

			Parameter idValue = this.CreateNode("staticvalue");
			idValue.Value = key.Id.ToString();
			idValue.ObjectId = key.Id;
			idValue.DataType = "guid";
			
			node.ChildParameters.Add(idValue);
			
			return node;
		}

		public Parameter PropertyValue(AttributeDef attribute){ 
			return this.PropertyPath(attribute.Name);
		}
		
		/// <summary>
		/// Create an XML expr which represents a property of a particular object
		/// </summary>
		/// <param name="path">The name traverse path to a specific property of Current Session Object.</param>
		public Parameter PropertyPath(params string[] path){
            Entity currentEntity = Entity;
			Parameter node= null;
			
			foreach(string name in path){
				// Throws or yields null when a name is not on the current entity, depending on the
				// Attributes indexer.
				AttributeDef attribute = currentEntity.Attributes[name];
				Parameter property = this.CreateNode("propertyvalue");
				property.ObjectId = attribute.Id;
				property.DataType = attribute.DataKind;
				property.Position = 0;
				
				if(node != null)
					property.ChildParameters.Add(node);
				
				node = property;
				if(attribute.TypeName == "associate") {
					BranchSelector selector = attribute as BranchSelector;
					currentEntity = selector.ActiveKey;
				}
				else break;
			}
			
			return node;
		}


		/// <summary>
		/// Reuses the path node and re-tags it as a boolean "ischanged" test.
		/// </summary>
		public Parameter IsChanged(params string[] path){
			Parameter node = this.PropertyPath(path);
			node.ParameterType = "ischanged";
			node.DataType = "boolean";
			return node;
		}


		
		/// <summary>
		/// Construct a function expr from an array of unspecified number of exprs.
		/// </summary>
		public Parameter Combine(string function, params Parameter[] arguments){
			Parameter node = this.CreateNode(function); 
			// Each argument's Position is set to its index in the call; for example, eq(a, b)
			// gives a position 0 and b position 1.
			for(int index=0; index<arguments.Length; index++)
			{
				node.ChildParameters.Add(arguments[index]);
				arguments[index].Position = index;	
			}
            return node;
		}
		
		/// <summary>
		/// Construct an or function expr of the negated left expr and the right expr
		/// </summary>
		/// <param name="left">left expr</param>
		/// <param name="right">right expr</param>
		public Parameter AndNot(Parameter left, Parameter right){
			return this.Or(this.Not(left), right);
		}

		
		/// <summary>
		/// Construct a logic and function expr from a array of unspecified number of exprs.  
		/// </summary>
		public Parameter And(params Parameter[] arguments){
			return this.Combine("and",arguments);
		}

		/// <summary>
		/// Construct a logic or function expr from an array of unspecified number of exprs.  
		/// </summary>
		public Parameter Or(params Parameter[] arguments){
			return this.Combine("or",arguments);
		}
		
		/// <summary>
		/// Construct a logic not function expr
		/// </summary>
		public Parameter Not(Parameter argument){
			return this.Combine("not",argument);
		}

		public Parameter Equal(params Parameter[] arguments){
			return this.Combine("eq",arguments);
		}
		
		public Parameter Null(string dataType){
			Parameter node = this.CreateNode("null"); 
			node.DataType = dataType;
			return node;
		}

		public Parameter IsNull(Parameter argument){
			return this.Combine("isnull", argument);
		}

		public Parameter IsNotNull(Parameter argument){
			return this.Combine("not", this.IsNull(argument));
		}

		public Parameter Contains(Parameter container,Parameter item){
			return this.Combine("contain",container, item);
		}
	}
}
