/*
 * Rule that combines child constraints with logical AND and forwards each operation to every child
 * in list order. CanOpen succeeds only when each child accepts the object, IsReadOnly is true only
 * when each child reports IsReady, and Attach and Bind hand the same plan to every child. Children
 * come from the constructors, from AddConstraint, or from the child elements of an XML element,
 * each parsed by CriterionFactory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Zalvifen
{
    public class AndFilter: BaseRule    {
        public const string ConstraintElement = "constraint";
        public List<IFolderController> Constraints = new List<IFolderController>();

        public AndFilter(params IFolderController[] constraints) {
            Constraints.AddRange(constraints);
        }

        public AndFilter(IEnumerable<IFolderController> constraints) {
            Constraints.AddRange(constraints);
        }

        public AndFilter(XmlReader xmlreader, MetadataStore cache) {
            if (XmlHelper.AdvanceToChild(xmlreader)) {
               int depth = xmlreader.Depth;
               // Collects every element at the first child's depth. The loop only ends if
               // CreateCriterion moves the reader past each element it reads.
               while(!xmlreader.EOF && (xmlreader.Depth >= depth)) {
                    Constraints.Add(CriterionFactory.CreateCriterion(xmlreader, cache));
                }
           } 
           xmlreader.Read();
        }

        public override string TypeName {
            get {return "and";}
        }

        public IList<IFolderController> ConstraintList {get{return Constraints;}}

        public void AddConstraint(IFolderController constraint) {
            Constraints.Add(constraint);
        }

        public override void WriteXmlBody(XmlWriter writer)	{
            foreach (IFolderController constraint in Constraints) {
                constraint.WriteXml(writer, ConstraintElement);
            }
        }

        public override bool CanOpen (DomainObject obj) {
            // An empty list accepts every object.
            if (Constraints.Count == 0) return true;
            else {  
                foreach(IFolderController constraint in Constraints) {
                    if(!constraint.CanOpen(obj)) return false;
                }
                return true;
            }
        }

        public override void Attach (QueryPlan plan) {
            foreach(IFolderController constraint in Constraints) {
                constraint.Attach(plan);
            }
        }

        public override bool IsReadOnly {
            get {
                foreach (IFolderController constraint in Constraints) {
                    if(!constraint.IsReady) return false;
                }
                return true;
            }
        }

        public override void Bind (IStringFormatter formatter, QueryPlan plan) {
            // With no constraints nothing is emitted, not even the Lower and Normalize calls.
            if (Constraints.Count == 0) return;
            // Children bind between Lower and Normalize on the shared formatter.
            formatter.Lower();
                foreach(IFolderController constraint in Constraints) {
                    constraint.Bind(formatter, plan);
                }
            formatter.Normalize();
        }
    }
}
