/*
 * Groups several independent helpers. A factory turns an XML criterion element into a filter
 * object chosen by its "type" attribute. An abstract query provider routes every query operation
 * through a string codec. An abstract base for criterion terms writes itself as an XML element
 * carrying the same "type" attribute the factory reads. Windows message helpers classify mouse and
 * key messages and open a context menu at a click point.
 */
using System.Web;
using System.Xml;
using System.Windows.Forms;
using System;

namespace Zalvifen {
    /// <summary>
    /// Maps the lower-case operator keys below to concrete criterion classes. The switch compares
    /// keys exactly, so "EQ" does not hit OpEq and falls through to the type-name lookup.
    /// </summary>
    public class CriterionFactory {
        public const string OpEq = "eq";
        public const string OpNe = "ne";
        public const string OpGt = "gt";
        public const string OpGe = "ge";
        public const string OpLt = "lt";
        public const string OpLe = "le";
        public const string OpIn = "in";
        public const string OpContain = "contain";
        public const string OpInclude = "include";
        public const string OpIsNull = "isnull";
        public const string OpNotNull = "notnull";
        public const string OpNop = "nop";
        public const string OpAnd = "and";
        public const string OpOr = "or";
        public const string OpIf = "if";
        public const string OpIsModified = "ismodified";
        public const string OpIsCreated = "iscreated";
        public const string OpIsDeleted = "isdeleted";
        public const string OpIsExisting = "isexisting";
        public const string OpIsChanged = "ischanged";
        /// <summary>
        /// Read by CreateCriterion; Criterion2.WriteXml writes the same attribute name as a
        /// literal.
        /// </summary>
        public const string TypeAttributeName = "type";

        /// <summary>
        /// Only the type attribute of the reader's current element is read here; the chosen
        /// constructor receives the reader and store unchanged.
        /// </summary>
        public static IFolderController CreateCriterion(XmlReader reader, MetadataStore store) {
            string c = reader.GetAttribute(TypeAttributeName);

            switch (c) {
                case OpEq:
                    return new EqualityFilter(reader, store);
                case OpNe:
                    return new NotEqualExpression(reader, store);
                case OpGe:
                    return new GreaterOrEqualCondition(reader, store);
                case OpGt:
                    return new GreaterThanCondition(reader, store);
                case OpLe:
                    return new LessOrEqualCondition(reader, store);
                case OpLt:
                    return new LessThanCondition(reader, store);
                case OpIsNull:
                    return new IsNullCondition(reader, store);
                case OpNotNull:
                    return new NotNullAttributeCriterion(reader, store);
                case OpNop:
                    return new CookieConstraint(reader, store);
                case OpAnd:
                    return new AndFilter(reader, store);
                case OpOr:
                    return new OrConstraint(reader, store);
                case OpIf:
                    return new IfThenElseCondition(reader, store);
                case OpIn:
                    return new InExpression(reader, store);
                case OpInclude:
                    return new ValueListExpression(reader, store);
                case OpContain:
                    return new ContainsTerm(reader, store);
                case OpIsCreated:
                    return new CreatedStateFilter(reader, store);
                case OpIsModified:
                    return new IsModifiedCondition(reader, store);
                case OpIsExisting:
                    return new ExistingObjectRule(reader, store);
                case OpIsDeleted:
                    return new DeletedStateFilter(reader, store);
                case OpIsChanged:
                    return new ChangedCondition(reader, store);
                default:
                    // An unknown key is treated as a type name and resolved case-insensitively
                    // without throwing. An unresolvable name, an abstract type, or a type not
                    // implementing IFolderController raises ConstraintTypeException.
                    Type type = Type.GetType(c, false, true);
                    if (type == null || type.IsAbstract || !typeof(IFolderController).IsAssignableFrom(type))
                        throw new ConstraintTypeException(c);
                    // The resolved type needs a public constructor accepting (XmlReader,
                    // MetadataStore); otherwise Activator throws MissingMethodException.
                    return System.Activator.CreateInstance(type, new object[] {
                        reader,
                        store
                    }) as IFolderController;
            }
        }
    }

    /// <summary>
    /// Implements the query-provider and workspace-handler interfaces by passing the plan's query
    /// text through the codec from GetProvider. GetProvider is called again for every operation, so
    /// subclasses decide whether that codec is shared.
    /// </summary>
    public abstract class ProviderBase : IQueryProvider, IExtendedHandler {
        public abstract IStringCodec GetProvider();
        protected ProviderBase() {
        }

        string IQueryProvider.GetStatement(QueryPlan plan) {
            var codec = GetProvider();
            return codec.Encode(plan.QueryText);
        }

        string IQueryProvider.GetCommandText(QueryPlan plan) {

            var codec = GetProvider();
            return codec.Decode(plan.QueryText);
        }

        /// <summary>
        /// Single-object reads parse the encoded query text, while ExecuteQuery parses the decoded
        /// text; both use the plan's definition.
        /// </summary>
        DomainObject IQueryProvider.OpenReader(ModelWorkspace workspace, QueryPlan plan) {
            string text = GetProvider().Encode(plan.QueryText);
            var reader = new XmlEntityReader(text);
            return reader.ReadObject(workspace, plan.Definition);
        }

        WorkingCollectionBase IQueryProvider.ExecuteQuery(ModelWorkspace workspace, QueryPlan plan) {
            string text = GetProvider().Decode(plan.QueryText);
            var reader = new XmlEntityReader(text);
            return reader.ReadCollection(workspace, plan.Definition);
        }

        /// <summary>
        /// The scalar result is whatever the codec's IndexOf returns for the query text.
        /// </summary>
        int IQueryProvider.ExecuteScalar(QueryPlan plan) {
            var codec = GetProvider();
            return codec.IndexOf(plan.QueryText);
        }

        /// <summary>
        /// The normalized text is read as XML into a new DataTable; DataTable.ReadXml does not
        /// infer a schema, so the XML needs an inline one.
        /// </summary>
        System.Data.DataTable IQueryProvider.FillTable(QueryPlan plan) {
            string text = GetProvider().Normalize(plan.QueryText);
            var reader = new XmlStringReader(text);
            System.Data.DataTable res = new System.Data.DataTable();
            res.ReadXml(XmlStringReader.ToXmlReader(reader));
            return res;
        }

        /// <summary>
        /// Serializes the whole workspace to an XML string and hands that string to the codec's
        /// Remove.
        /// </summary>
        void IExtendedHandler.Handle(ModelWorkspace workspace) {
            var writer = new XmlObjectWriter();
            writer.WriteWorkspace(workspace);
            IStringCodec codec = GetProvider();
            codec.Remove(writer.ToString());
        }
    }

    /// <summary>
    /// Base for criterion terms. Subclasses supply the type key, display name, evaluation and
    /// formatting. The virtual hooks default to doing nothing and reporting no children.
    /// </summary>
    public abstract class Criterion2 : ITerm, IXmlWritable {
        public abstract string TypeName {
            get;
        }
        public abstract string DisplayName {
            get;
        }
        string ITerm.exprArgType { get { return DisplayName; } }

        protected Criterion2() {
        }

        public virtual void Remove(QueryPlan plan) {
        }

        public virtual void CollectAttributes(System.Collections.Generic.List<IRowCollection> attributes) {
        }

        public virtual bool HasChildren {
            get {
                return false;
            }
        }
        /// <summary>
        /// The interface's hasValue maps to HasChildren, just as exprArgType maps to DisplayName.
        /// </summary>
        bool ITerm.hasValue { get { return HasChildren; } }

        public virtual void WriteContent(System.Xml.XmlWriter writer) {
        }

        /// <summary>
        /// Writes an element named elementName with a type attribute set to TypeName, then
        /// WriteContent's output, then the end tag. With the default WriteContent the element is
        /// empty.
        /// </summary>
        public virtual void WriteXml(System.Xml.XmlWriter writer, string elementName) {
            writer.WriteStartElement(elementName);
            writer.WriteAttributeString("type", this.TypeName);
            this.WriteContent(writer);
            writer.WriteEndElement();
        }
        public abstract object GetValue(DomainObject obj);
        public abstract string Format(IStringFormatter formatter, QueryPlan plan);
    }

    /// <summary>
    /// Windows message numbers and predicates over them. MouseMove and MouseMoveAlt are the same
    /// value (0x200 is 512), and the predicates mix hex and decimal forms of the same numbers.
    /// </summary>
    public class MessageFilter {
        public const int MouseMove = 0x200;
        public const int MouseMoveAlt = 512;
        public const int LeftButtonDown = 513;
        public const int LeftButtonUp = 514;
        public const int LeftButtonDoubleClick = 515;
        public const int RightButtonDown = 516;
        public const int RightButtonUp = 517;
        public const int RightButtonDoubleClick = 518;
        public const int MiddleButtonDown = 519;
        public const int MiddleButtonUp = 520;
        public const int MiddleButtonDoubleClick = 521;
        public const int MouseHover = 673;
        public const int MouseLeave = 675;
        public const int EndSessionQuery = 0x11;
        public const int KeyDown = 0x100;
        public const int KeyUp = 0x101;
        public const int FocusGained = 7;
        public const int FocusLost = 8;

        /// <summary>
        /// Accepts mouse move, hover (0x2a1), leave (0x2a3) and every button message from 513 to
        /// 520. Middle-button double-click (521) is therefore not accepted.
        /// </summary>
        public static bool IsRelevantMouseMessage(Message message) {
            if ((((message.Msg == 512) || (message.Msg == 0x200)) || ((message.Msg == 0x201) || (message.Msg == 514))) || (((message.Msg == 0x203) || (message.Msg == 0x204)) || ((message.Msg == 0x205) || (message.Msg == 0x206))) || (((message.Msg == 0x207) || (message.Msg == 520)) || ((message.Msg == 0x2a1) || (message.Msg == 0x2a3)))) {
                return true;
            }
            return false;
        }

        public static bool IsRelevantMessage(Message message) {
            // Same set as the mouse check except that left button up (514) is also left out;
            // neither predicate accepts 521.
            if ((((message.Msg == 512) || (message.Msg == 0x200)) || ((message.Msg == 0x201) || (message.Msg == 0x203))) || (((message.Msg == 0x204) || (message.Msg == 0x205)) || ((message.Msg == 0x206) || (message.Msg == 0x207))) || (((message.Msg == 520) || (message.Msg == 0x2a1)) || (message.Msg == 0x2a3))) {
                return true;
            }
            return false;
        }

        public static bool IsKeyMessage(Message message) {
            if (message.Msg == 0x100) {
                return true;
            }
            if (message.Msg == 0x101) {
                return true;
            }
            return false;
        }

        public static void ShowMenuAtClick(System.Windows.Forms.Control control, Message message) {
            // LParam packs the click point with x in the low 16 bits and y in the high bits, so
            // 0x00320064 gives x 100 and y 50. The control's form must implement IMenuFactory, or
            // the as-cast yields null and the call throws.
            int position = message.LParam.ToInt32();
            (control.FindForm() as IMenuFactory).CreateMenu(control, position & 0xffff, position >> 16);
        }
    }
}
