/*
 * Represents an "in" rule with one argument term and a list of value terms. It is built from
 * terms, from an attribute path with literal values, or from XML. It is written back as one "arg"
 * element followed by one "value" element per term. CanOpen tests an object in memory, while Bind
 * writes SQL text through the formatter.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

namespace Zalvifen
{
	public class InExpression : BaseRule
	{
		public const string ArgumentName = "arg";
		public const string ValueName = "value";
		
		public ITerm Argument;
		public System.Collections.Generic.List<ITerm> Values; 

		public InExpression( ITerm argExpr, params ITerm[] valueExprs )
		{
			Argument = argExpr;
			Values = new System.Collections.Generic.List<ITerm>( valueExprs );
		}
		
		public InExpression(IRowCollection compositeAttribute, params object[] values) : this(compositeAttribute, (System.Collections.IEnumerable)values)
		{
		}
		
		/// <summary>
		/// Each value becomes a literal typed by the last attribute in the path, so all values
		/// share the argument's data type.
		/// </summary>
		public InExpression(IRowCollection compositeAttribute, System.Collections.IEnumerable values)
		{
			Argument = new EntityAttributeField(compositeAttribute);
			Values = new System.Collections.Generic.List<ITerm>();
			foreach (object value in values)
			{
				AttributeValue2 expr2 = new AttributeValue2(compositeAttribute.Last, value);
				Values.Add(expr2);
			}
		}

		/// <summary>
		/// The first Read steps past the rule's own element to the argument. Values are then read
		/// while the reader stays at least as deep as it was after the argument, and the final Read
		/// moves past the closing element.
		/// </summary>
		public InExpression( XmlReader xmlreader, MetadataStore cache )
		{
			xmlreader.Read();
			Argument = OperandFactory.Create( xmlreader, cache );

			Values = new System.Collections.Generic.List<ITerm>();
			int depth = xmlreader.Depth;
			while ( !xmlreader.EOF && !( xmlreader.Depth < depth ) )
				Values.Add( OperandFactory.Create( xmlreader, cache ) );
			xmlreader.Read();
		}

		public override string TypeName 
		{
			get 
			{
				return "in";
			}
		}

		public override void WriteXmlBody( System.Xml.XmlWriter writer )
		{
			Argument.WriteXml( writer, ArgumentName );
			foreach ( ITerm expr in Values ) expr.WriteXml( writer, ValueName );
		}

		
		public override bool CanOpen( DomainObject businessObject )
		{
			object argValue = Argument.GetValue( businessObject );
			foreach ( ITerm term in Values )
			{
				object value = term.GetValue( businessObject );
				// Values are compared using the argument's data type. The first match returns
				// true, and an empty list returns false.
				if ( DataTypeUtil.AreValuesEqual( Argument.exprArgType, argValue, value ) ) return true;
			}
			return false;
		}

		
		public override void Attach( QueryPlan plan )
		{
			Argument.Remove( plan );
			foreach ( ITerm expr in Values ) expr.Remove( plan );
		}
		
		public override void LoadItems( System.Collections.Generic.List<IRowCollection> attributes )
		{
			Argument.CollectAttributes( attributes );
			foreach ( ITerm expr in Values ) expr.CollectAttributes( attributes );
		}
		
		/// <summary>
		/// True only for a field argument whose values are all literals, which is the shape Bind
		/// casts to; an empty value list also gives true.
		/// </summary>
		public override bool IsReadOnly
		{
			get 
			{
				if ( Argument is EntityAttributeField ) 
				{
					foreach ( ITerm term in Values ) if ( !( term is AttributeValue2 ) ) return false;
					return true;
				}
				return false;
			}
		}
		
		/// <summary>
		/// EnsurePath makes the argument's attribute path part of the plan and returns the node
		/// whose name qualifies the column. For values 1, 2 and 3 the text is (col in (1,2,3)),
		/// because the AlternatingValue separator yields an empty string first and a comma after
		/// that.
		/// </summary>
		public override void Bind( IStringFormatter formatter, QueryPlan plan )
		{
			EntityAttributeField field =  ( EntityAttributeField ) Argument;
			QueryNode node = plan.Context.EnsurePath( field.Attribute );
			
			// With an empty value list nothing matches, as in CanOpen.
			if ( Values.Count == 0 )
			{
				formatter.FormatAll( "(1=0)", new object[0] );
				return;
			}
			
			System.Text.StringBuilder sql = new System.Text.StringBuilder();
			sql.AppendFormat( "({0} in (", formatter.FormatWith( node.Name, field.Attribute.Last ) );
			
			AlternatingValue separator = new AlternatingValue( string.Empty, "," );
			foreach ( AttributeValue2 value in Values )
			{
				string text =  formatter.FormatValue( field.Attribute.Last.DataKind, value.Value );
				sql.Append( separator.Next + text );
			}
			
			sql.Append( "))" );
			formatter.FormatAll( sql.ToString(), new object[0] );
		}
	}
}
