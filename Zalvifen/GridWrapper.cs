/*
 * Wrappers, list items, filters, exceptions and constants for a data model whose records are
 * DomainObject instances read and written by string field names. GridWrapper, ConditionWrapper and
 * NoteWrapper each hold one DomainObject, expose its named fields as typed properties, and compare
 * equal by the object's Uuid; their static To/From helpers pass null through. Editors such as
 * TextCellEditor move a value between a DomainObject path and a text box, passing it through the
 * active context's Protector when the attribute is a user-classified one. ConditionDefinition is
 * filled from XML into a MetadataStore, while SortOrderRule, FileWatcher and LastMonthFilter
 * supply rule evaluation, file intake and a date filter.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.Serialization;
using Zalvifen;
namespace Zalvifen
{
 /// <summary>
 /// Typed view over a "grid" DomainObject: every property reads or writes one named field of
 /// WrappedObject, so changes land directly on that object.
 /// </summary>
 public class GridWrapper:IFolderSource
    {
        /// <summary>
        /// Creates a new record of the model's "grid" entity in the given workspace.
        /// </summary>
        public GridWrapper(ModelWorkspace ws)
        { WrappedObject = null; WrappedObject = ws.CreateNew(ws.Model.Entities[("grid")]); }
        public DomainObject WrappedObject = null;
        public GridWrapper(DomainObject wbo)
        { WrappedObject = wbo; }
        /// <summary>
        /// Chains to the workspace constructor first, so WrappedObject exists before the Entity
        /// setter writes the gridentity field.
        /// </summary>
        public GridWrapper(ModelWorkspace ws, Entity entity)
        : this(ws)
        {
            Entity = entity;
        }

        /// <summary>
        /// The static helpers tolerate null: a null wrapper yields a null object (GetId receives
        /// null), and FromBusinessObject maps null back to null instead of wrapping it.
        /// </summary>
        public static EntityKey ToEntity(GridWrapper grid){ return DomainObject.GetId(grid!= null?grid.WrappedObject:null); }

        public static DomainObject ToBusinessObject(GridWrapper grid){ return grid!=null?grid.WrappedObject:null; }

        public static GridWrapper FromBusinessObject(DomainObject obj){ return obj!=null?new GridWrapper(obj):null; }

        public virtual string Title{
            get{ return (string)WrappedObject["title"]; }
            set{ WrappedObject["title"] = value; }
        }

        public virtual string GridName{
            get{ return (string)WrappedObject["gridname"]; }
            set{ WrappedObject["gridname"] = value; }
        }

        /// <summary>
        /// Unboxing cast: a null field throws NullReferenceException and a boxed value of another
        /// type throws InvalidCastException; the same holds for AutoResize and SortOrder.
        /// </summary>
        public virtual int GridCode{
            get{ return (int)WrappedObject["gridcode"]; }
            set{ WrappedObject["gridcode"] = (object)value; }
        }

        public virtual bool AutoResize{
            get{ return (bool)WrappedObject["autoresize"]; }
            set{ WrappedObject["autoresize"] = (object)value; }
        }

        public virtual string Description{
            get{ return (string)WrappedObject["description"]; }
            set{ WrappedObject["description"] = value; }
        }

        public EntityCollectionWrapper Columns{
            // EntityCollectionWrapper.FromCollection is called on every read over the "columns"
            // collection.
            get{return EntityCollectionWrapper.FromCollection((RemoteAssociateCollection)(object)WrappedObject.Collections[("columns")]); }
        }

        public TypedBusinessObject SortColumn{
            get{return TypedBusinessObject.FromBusinessObject(WrappedObject.Fields[("sortcolumn")]); }
            set{WrappedObject.Fields[("sortcolumn")]=TypedBusinessObject.ToBusinessObject(value); }
        }

        public virtual bool SortOrder{
            get{ return (bool)WrappedObject["sortorder"]; }
            set{ WrappedObject["sortorder"] = (object)value; }
        }

        /// <summary>
        /// Id, Name and Code expose the record's Uuid, DebugText and FullText.
        /// </summary>
        public System.Guid Id{
            get{return WrappedObject.Uuid;}
        }

        public string Name{
            get{return WrappedObject.DebugText;}
        }

        public string Code{
            get{return WrappedObject.FullText;}
        }

        /// <summary>
        /// Two wrappers are equal when their records share a Uuid, even if they wrap different
        /// DomainObject instances; GetHashCode uses the same Uuid so hashing agrees with Equals.
        /// </summary>
        public override bool Equals(object obj){
             return obj is GridWrapper && ((GridWrapper)obj).Id==Id; }

        public override int GetHashCode(){return Id.GetHashCode();}

        public DomainObject BusinessObject{get{return WrappedObject;}}

        /// <summary>
        /// Reaches any field by name, including fields that have no typed property.
        /// </summary>
        public object this[string name]{
            get{return WrappedObject[name]; }
            set{WrappedObject[name]=value; }
        }

        public Entity Entity{
            // Resolves the entity definition through the schema's MetadataStore by the Uuid held
            // in the gridentity field.
            get{MetadataStore c=BusinessObject.Schema.Cache;
            return c.FetchEntity(BusinessObject.Fields[("gridentity")].Uuid); }
            set{MetadataStore c=BusinessObject.Schema.Cache;
            // Stores an EntityKey built from the "entity" entity of the model named "model" and
            // the given entity's Id; a null value throws when value.Id is read.
            EntityKey d=new EntityKey(c.GetModelByName("model").Entities[("entity")],value.Id); ModelWorkspace e=BusinessObject.Session;
            BusinessObject["gridentity"]=d; }
        }

        /// <summary>
        /// Text column with fill ratio 0; the attributes are turned into an AttributePath by
        /// AddColumn and passed on to CreateTextColumn.
        /// </summary>
        public TypedBusinessObject AddTextColumn(string label, int minWidth, params AttributeDef[] attributes)
        {return AddColumn(label,minWidth,0,attributes);}

        public TypedBusinessObject AddColumn(string label, int minWidth, int fillRatio, params AttributeDef[] attributes)
        {AttributePath c=new AttributePath(attributes); return CreateTextColumn(label,minWidth,fillRatio,c);}

        public TypedBusinessObject CreateTextColumn(string label, int minWidth, int fillRatio, IRowCollection path)
        {int c=Columns.NextIndex(); TypedBusinessObject d=Columns.GetFirstItem();
        d.ColumnType=("text"); d.Order=c; d.Label=label; d.MinWidth=minWidth;
        d.FillRatio=fillRatio; d.ColumnExpression=path.Title; return d;}
    }

    /// <summary>
    /// List row for one record of a Grid, with one sub-item per grid column and the record held
    /// through a RecordReference.
    /// </summary>
    public class GridListItem:System.Windows.Forms.ListViewItem{
        public RecordReference Data;
        public GridListItem(Grid grid, DomainObject wbo):base(){Data=null;
            Data=new RecordReference(wbo);
            foreach(GridColumn i in grid.Columns)
            {object v = wbo.ReadPath(i.ColumnDefinition);
             ClassifiedAttribute attribute = i.ColumnDefinition.Last as ClassifiedAttribute;
             if(AttributeDef.IsDifferentFrom(attribute,null) && attribute.IsUser) v = GlobalState.ActiveContext.Protector.Decrypt(attribute.TypeName2,v as byte[]); 
             // Null values become string.Empty, so every column adds exactly one sub-item and the
             // columns stay aligned.
             SubItems.Add(DataTypeUtil.ToStringOrDefault(v,string.Empty));}

             // A new ListViewItem already holds sub-item 0 (its own text), so index 1 is the first
             // grid column's value; the grid needs at least one column or this index throws
             // ArgumentOutOfRangeException.
             SubItems[1].BackColor = SystemColors.ControlLight;
        }

        /// <summary>
        /// Null when no record reference is held, otherwise the key of the referenced record.
        /// </summary>
        public EntityKey Entity{get{ return Data!=null?Data.RecordValue:null; }}

        public RecordReference ItemWrapper{get{ return Data; }}
    }

    /// <summary>
    /// The (SerializationInfo, StreamingContext) constructor lets the runtime rebuild the exception
    /// after serialization; the message puts the attribute name at {0} and the parent at {1}.
    /// </summary>
    [Serializable]
    public class AttributeNotFoundException:FormattedException3
    {
        public AttributeNotFoundException(SerializationInfo info, StreamingContext context):
            base(info,context){}
        public AttributeNotFoundException(object attributename, object parent):
            base("Attribute {0} not found in {1}'s EntityAttributes collection.",
                attributename, parent){}
    }

    /// <summary>
    /// ToString returns Name, so list and combo controls that display items through ToString show
    /// the view name.
    /// </summary>
    public class ViewInfo{
        public string Name;
        public System.Drawing.Icon IconImage;
        public ViewInfo(string viewName, Icon vi){Name=viewName; IconImage=vi;}

        public string ViewName{get{return Name;}}

        public Icon Icon{get{return IconImage;}}

        public override string ToString(){return Name;}
    }

    /// <summary>
    /// ICollection view over a RemoteAssociateCollection whose records are handed out as
    /// ActionWrapper objects; most members delegate straight to InnerCollection.
    /// </summary>
    public class RecordCollection2:ICollection,IEnumerable,IValueConverter
    {
        public RemoteAssociateCollection InnerCollection = null;
        public RecordCollection2(RemoteAssociateCollection collection){InnerCollection=collection;}

        /// <summary>
        /// Null passes through both conversions unchanged.
        /// </summary>
        public static RemoteAssociateCollection ToInnerCollection(RecordCollection2 records){return records!=null?records.InnerCollection:null;}
        public static RecordCollection2 FromInnerCollection(RemoteAssociateCollection collection){return collection!=null?new RecordCollection2(collection):null;}

        public Entity EntityType{get{return InnerCollection.ElementType;}}

        /// <summary>
        /// Wraps the collection's Parent record as a BusinessRule.
        /// </summary>
        public BusinessRule Model{get{return BusinessRule.FromRecord(InnerCollection.Parent); }}

        public ActionWrapper CreateRecord(){return ActionWrapper.Wrap(InnerCollection.CreateNew()); }
        /// <summary>
        /// CreateWithId gives the new record the supplied Guid; the result is wrapped in the same
        /// way as in CreateRecord.
        /// </summary>
        public ActionWrapper GetById(Guid id){return ActionWrapper.Wrap(InnerCollection.CreateWithId(id));}

        /// <summary>
        /// The record is unwrapped to its DomainObject before it is added to the inner collection.
        /// </summary>
        public void AddRecord(ActionWrapper record){ InnerCollection.Add(ActionWrapper.Unwrap(record)); }

        /// <summary>
        /// Returns one more than the largest Order, counting up from 0: orders 2, 7, 4 give 8, an
        /// empty collection gives 1, and negative orders never push the result below 1. The foreach
        /// casts each enumerated item to ActionWrapper.
        /// </summary>
        public int NextSequence()
        {int c=0; foreach(ActionWrapper customEB in this){c=customEB.Order>c?customEB.Order:c;} return c=c+1;}

        public int Count{get{return InnerCollection.Count;}}

        /// <summary>
        /// IsFixed reports InnerCollection.IsSynchronized, and ICollection.IsSynchronized forwards
        /// to IsFixed, so both report the same flag.
        /// </summary>
        public bool IsFixed{get{return InnerCollection.IsSynchronized;}}

        bool ICollection.IsSynchronized{get{return IsFixed;}}

        public object SyncRoot{get{return InnerCollection.SyncRoot;}}

        public void CopyTo(Array array, int index){InnerCollection.CopyTo(array,index);}

        /// <summary>
        /// Turns one raw DomainObject into an ActionWrapper; GetEnumerator passes this collection
        /// to FilteredEnumerator as its converter.
        /// </summary>
        object IValueConverter.Transform(object item){return new ActionWrapper((DomainObject)item);}

        public IEnumerator GetEnumerator(){return new FilteredEnumerator(InnerCollection.GetEnumerator(), this);}
    }

    /// <summary>
    /// constants for the attribute types
    /// </summary>
    public class DataTypeNames{
        /// <summary>
        /// SortOrderRule compares its first rule's Label against "integer", "decimal" and
        /// "datetime", and ConditionDefinition.ReadFromXml passes "string", "memo" and "integer" to
        /// DataTypeUtil.ParseValue, all of which match these constants.
        /// </summary>
        public const string BooleanType = "boolean";
        public const string DateTimeType = "datetime";
        public const string IntegerType = "integer";
        public const string EnumType = "enum";
        public const string StringType = "string";
        public const string MemoType = "memo";
        public const string ImageType = "image";
        public const string DecimalType = "decimal";
        public const string GuidType = "guid";
        public const string LookupType = "lookup";
        public const string SetType = "set";
    }

    /// <summary>
    /// Hands files under JobProcessor.WatchFolder to a BackgroundTaskScheduler as JobProcessor
    /// jobs, covering both the files present at construction and the files created afterwards.
    /// </summary>
    public class FileWatcher:DisposableResource,IDisposable{
        public BackgroundTaskScheduler Agent;
        public System.IO.FileSystemWatcher Watcher;

        internal FileWatcher(BackgroundTaskScheduler agent)
        {
            Agent = agent;
            // The folder must exist, because FileSystemWatcher's constructor throws
            // ArgumentException for a missing directory.
            Watcher = new System.IO.FileSystemWatcher(JobProcessor.WatchFolder);
            Watcher.IncludeSubdirectories = true;
            Watcher.Created += new System.IO.FileSystemEventHandler(OnCreated);
            // Events are enabled before the existing files are listed, so a file created while the
            // scan runs can be enqueued by both the scan and OnCreated.
            Watcher.EnableRaisingEvents = true;
            DirectoryInfo d = new DirectoryInfo(JobProcessor.WatchFolder);
            // Each existing file in every subdirectory is queued with the same 0, 1 arguments that
            // OnCreated uses.
            foreach (FileInfo i in d.GetFiles("*.*", SearchOption.AllDirectories))
                Agent.EnqueueDelayed(new JobProcessor(i.FullName), 0, 1);
        }

        public void OnCreated(Object source, System.IO.FileSystemEventArgs e)
        {
            // FileSystemWatcher raises Created on a thread-pool thread; any exception from
            // building or enqueueing the job is discarded here, so none escapes the handler.
            try{Agent.EnqueueDelayed(new JobProcessor(e.FullPath), 0, 1);}
            catch {}
        }

        void IDisposable.Dispose()
        {
            // Raising is switched off before disposal so no further Created callbacks start; Agent
            // is supplied by the caller and is not disposed here.
            if (Watcher != null)
            {
                Watcher.EnableRaisingEvents = false;
                Watcher.Dispose();
            }
        }

    }

    public class LastMonthFilter:DateTimeFilterBase
    {
        public LastMonthFilter():base(){}

        public override string AttributeName{get{return "82d38cdb-774e-402d-ab1e-c744feba769b";}}

        /// <summary>
        /// Combines attribute &gt;= RelativeDate(-1, 0) and attribute &lt;= RelativeDate(0, -7),
        /// both keyed by the attribute's Key, in an AndFilter, so a record passes only when both
        /// bounds hold.
        /// </summary>
        public override IFolderController ResolveTarget(BinaryConstraintControl control)
        {
            IRowCollection e=control.Attribute;
            IFolderController[] c = new IFolderController[2]
			{
				new GreaterOrEqualCondition(e.Key, (ITerm)new EntityAttributeField(e), (ITerm)new RelativeDate(-1, 0)), 
				new LessOrEqualCondition(e.Key, (ITerm)new EntityAttributeField(e), (ITerm)new RelativeDate(0, -7))
			};
            return new AndFilter(c);
        }

        public override string ToString(){return " in Last Month";}
    }

    public class ContentTypes{
        public const string TextType = "text";
        public const string UrlType = "url";
    }

    /// <summary>
    /// Boolean check that the values of its rules come in non-increasing order, using the type
    /// named by the first rule's Label.
    /// </summary>
    public class SortOrderRule:IValueProvider{
        public List<IValueProvider> RuleItems = new List<IValueProvider>();
        public SortOrderRule(){}
        public SortOrderRule(params IValueProvider[] parameters):this(){RuleItems.AddRange(parameters);}
        /// <summary>
        /// Each operand's Expression becomes one rule in operand order, and that order matters
        /// because EvaluateRules compares neighbours.
        /// </summary>
        public SortOrderRule(ExpressionDefinition parameter){foreach(ExpressionDefinition k in parameter.Operands){RuleItems.Add(k.Expression); }}

        public string DataType{get{return "boolean"; }}

        string IValueProvider.Label{get{return DataType; }}

        public List<IValueProvider> Rules{get{return RuleItems; }}

        object IValueProvider.GetValue(DomainObject obj){return this.EvaluateRules(obj);}

        public bool EvaluateRules(DomainObject obj)
        {
            // With no rules there is nothing to compare, so the check passes.
            if (this.Rules.Count == 0) return true;
            // The first rule's Label decides the comparison for all pairs; any label other than
            // "integer", "decimal" or "datetime" compares nothing, and the result is then true
            // unless some value is null.
            string a=RuleItems[0].Label;
            ArrayList list=new ArrayList();

            foreach(IValueProvider i in RuleItems){object v=i.GetValue(obj);
                // All values are computed before any comparison, and a single null value fails the
                // whole check.
                if (v == null) { return false; } list.Add(v); }

            int j=0;
            // Compares each adjacent pair: integers 5, 3, 3 pass because no value is smaller than
            // the one after it, while 3, 5 fails at the first pair. Equal neighbours pass for
            // every type.
            while(j<list.Count-1)
            {
                switch(a)
                {
                    case ("integer"):
                        if(DataTypeUtil.ToInt32(list[j])<DataTypeUtil.ToInt32(list[j + 1])) return false;
                        break;

                    case ("decimal"):
                        if(DataTypeUtil.ToDecimal(list[j])>=DataTypeUtil.ToDecimal(list[j + 1])) {} else  return false;
                        break;

                    case "datetime":
                        if(DataTypeUtil.ToDateTime(list[j])>=DataTypeUtil.ToDateTime(list[j + 1])) {} else  return false;
                        break;
                }
                j++;
            }
            return true;}
    }

    /// <summary>
    /// Attribute path built by expanding composite attributes into their leaf attributes.
    /// </summary>
    public class FlatAttributeList:AttributePath
    {
        public FlatAttributeList(IRowCollection compositeAttribute):base(new AttributeDef[0])
        {foreach(AttributeDef j in compositeAttribute) Flatten(j);}

        /// <summary>
        /// Depth-first: a LazyEntityCollection adds each attribute of its Source recursively and in
        /// order, and any other attribute becomes one step. For a composite [A, L(B, L(C))] the
        /// steps are A, B, C.
        /// </summary>
        public void Flatten(AttributeDef attribute)
        {
            if(attribute is LazyEntityCollection)
            {LazyEntityCollection aeb=attribute as LazyEntityCollection; foreach(AttributeDef j in aeb.Source) Flatten(j);}
            else AddStep(attribute);
        }
    }

    /// <summary>
    /// Wrapper over a "condition" DomainObject that also acts as a FilterBuilder, producing its
    /// nodes from the "parameters" collection.
    /// </summary>
    public class ConditionWrapper:FilterBuilder,IFolderSource
    {
        public ConditionWrapper(ModelWorkspace ws)
        { WrappedObject = null; WrappedObject = ws.CreateNew(ws.Model.Entities[("condition")]);
        }
        public DomainObject WrappedObject = null;
        public ConditionWrapper(DomainObject wbo)
        { WrappedObject = wbo;
        }

        public static EntityKey ToEntity(ConditionWrapper condition)
        { return DomainObject.GetId(condition!= null?condition.WrappedObject:null);
        }

        public static DomainObject ToBusinessObject(ConditionWrapper condition)
        { return condition!=null?condition.WrappedObject:null;
        }

        public static ConditionWrapper FromBusinessObject(DomainObject obj)
        { return obj!=null?new ConditionWrapper(obj):null;
        }

        public virtual string ConditionName
        {
            get
            {
                return (string)WrappedObject["conditionname"];
            }
            set
            {
                WrappedObject["conditionname"] = value;
            }
        }

        public virtual string Description
        {
            get
            {
                return (string)WrappedObject["description"];
            }
            set
            {
                WrappedObject["description"] = value;
            }
        }

        public virtual int Order
        {
            get
            {
                // Unboxing cast: throws if the "order" field is null or holds something other than
                // an int.
                return (int)WrappedObject["order"];
            }
            set
            {
                WrappedObject["order"] = (object)value;
            }
        }

        public BusinessObjectCollection Parameters
        {
            get{return BusinessObjectCollection.FromInnerCollection((RemoteAssociateCollection)(object)WrappedObject.Collections[("parameters")]); }
        }

        public BusinessRule Rule
        {
            get{return BusinessRule.FromRecord(WrappedObject.Fields[("rule")]); }
            set{WrappedObject.Fields[("rule")]=BusinessRule.ToRecord(value); }
        }

        public System.Guid Id
        {
            get
            {
                return WrappedObject.Uuid; 
            }
        }

        public string Name
        {
            get
            {
                return WrappedObject.DebugText;
            }
        }

        public string Code
        {
            get
            {
                return WrappedObject.FullText;
            }
        }

        public override bool Equals(object obj)
        {
        	return obj is ConditionWrapper && ((ConditionWrapper)obj).Id ==Id; }

        public override int GetHashCode(){return Id.GetHashCode();}

        public DomainObject BusinessObject{get{return WrappedObject;}}

        public object this[string name]
        {
            get{return WrappedObject[name]; }
            set{WrappedObject[name]=value; }
        }

        /// <summary>
        /// Entity comes from the target entity of the linked Rule's rule set; the setter ignores
        /// the assigned value.
        /// </summary>
        public override Entity Entity{get{return (Rule.RuleSet).TargetEntity;} set{}}

        /// <summary>
        /// The getter looks up the parameter aliased "root"; the setter only changes the given
        /// parameter's alias to "root" and does not add that parameter to Parameters.
        /// </summary>
        public Parameter RootParameter{get{return Parameters["root"];} set{value.Alias = "root";}}

        public override Parameter CreateNode(string type)
        {
            // The node is the parameter returned by Parameters.GetFirst(), with ParameterType set
            // to the requested type.
            Parameter e=Parameters.GetFirst();
            e.ParameterType=type; return e;
        }
    }

    /// <summary>
    /// Text box editor for one TextFormCell: Detach loads the cell's value from a record into the
    /// box, and Attach writes an edited value back to the same path.
    /// </summary>
    public class TextCellEditor:TextControl,IPanelHost,IExtendedPanelHost
    {
        public FormControl Form;
        public TextFormCell TextCell;

        public TextCellEditor(FormControl cform, TextFormCell textCell):base()
        {Form=cform; TextCell=textCell;
            // Limits input to the attribute's declared length so the box cannot take a longer
            // value.
            ValueTextBox.MaxLength=textCell.Attribute.Length;
            Value=textCell.Attribute.DataKind;

            // Link cells are underlined and open their text on double-click.
            if(TextCell.IsLink)
            {
                this.Font=new System.Drawing.Font(this.Font,FontStyle.Underline);
                ValueTextBox.DoubleClick+=new EventHandler(OnDoubleClick);
            }

            ClassifiedAttribute c=TextCell.Attribute as ClassifiedAttribute;
            // User-classified attributes get a light yellow background; this is the same test
            // IsUrl performs.
            if(AttributeDef.IsDifferentFrom(c,null) && c.IsUser)
            {ValueTextBox.BackColor = Color.LightYellow; }
        }

        public bool IsUrl
        {
            get {ClassifiedAttribute c = TextCell.Attribute as ClassifiedAttribute;
                return AttributeDef.IsDifferentFrom(c, null) && c.IsUser; }
        }

        public void OnDoubleClick(object sender, EventArgs e)
        {
            System.Diagnostics.Process p=new System.Diagnostics.Process();
            // With UseShellExecute the shell resolves the trimmed text, so a web address opens in
            // its registered handler just as a file path does; Start throws if the text is empty
            // or cannot be resolved.
            p.StartInfo.FileName = ValueTextBox.Text.Trim();
            p.StartInfo.UseShellExecute = true;
            p.Start();
        }

        public void Detach(DomainObject obj)
        {
            // The value is read along the cell's path.
            object v=obj.ReadPath(TextCell.Path);
            ClassifiedAttribute t=TextCell.Attribute as ClassifiedAttribute;
            // User-classified values arrive as bytes and are decrypted before display; for every
            // other attribute the box's Enabled is set to the negation of TextCell.CanAccess(obj).
            if(AttributeDef.IsDifferentFrom(t,null) && t.IsUser)
            {
                v=GlobalState.ActiveContext.Protector.Decrypt(t.TypeName2,v as byte[]);
                // Decrypted text is masked with '*' and read-only unless the form is highlighted,
                // in which case it is shown plainly and can be edited.
                if(!Form.IsHighlighted)
                {ValueTextBox.PasswordChar='*'; ValueTextBox.ReadOnly=true;}
                else
                {ValueTextBox.PasswordChar='\0'; ValueTextBox.ReadOnly=false;}
            } else this.Enabled=!TextCell.CanAccess(obj);

            TypedTextValue typedValue=new TypedTextValue(TextCell.Attribute.DataKind, v); Content=typedValue;
            // Clearing Modified after loading means a later Attach writes nothing until the user
            // edits the box.
            Modified=false;
        }

        public void Attach(DomainObject obj)
        {
            // An unchanged editor skips the write, so loading a record and storing it without
            // edits leaves its field untouched.
            if(!Modified) return; IDataHolder holder=Content;
            object data=holder.Data;
            ClassifiedAttribute g=TextCell.Attribute as ClassifiedAttribute;
            // Mirror of Detach: user-classified data is encrypted with the attribute's TypeName2
            // before it is written to the path.
            if(AttributeDef.IsDifferentFrom(g,null) && g.IsUser)data=GlobalState.ActiveContext.Protector.Encrypt(g.TypeName2,data);
            obj.WritePath(TextCell.Path, data);
            // Reset so that a second Attach without new edits does not write again.
            Modified = false;
        }
    }

    /// <summary>
    /// Display panel for a TextFormCell; Attach and Detach are empty, so it exchanges no data with
    /// records and shows only the content the constructor assigns.
    /// </summary>
    public class ReadOnlyTextCell:HtmlEditorPanel,IPanelHost,IExtendedPanelHost
    {
        public FormDesignControl Form;
        public TextFormCell TextCell;
        public ReadOnlyTextCell(FormDesignControl cform, TextFormCell textCell):base()
        {Form=cform; TextCell=textCell; Content=textCell.Attribute.DataKind;}

        public void Detach(DomainObject obj){}

        public void Attach(DomainObject obj){}
    }

    public class MessageException2:FormattedException3
    {
        public MessageException2(string msg):base(msg){}
    }

    /// <summary>
    /// Enumerator that yields one attribute.
    /// </summary>
    public class SingleAttributeEnumerator:IEnumerator<AttributeDef>,IEnumerator,IDisposable
    {
        public AttributeDef Attribute;
        public int Position;

        public SingleAttributeEnumerator(AttributeDef attribute){Attribute=attribute; Position=0;}

        public void Dispose() {}

        object IEnumerator.Current { get { return Attribute; } }

        AttributeDef IEnumerator<AttributeDef>.Current { get { return Attribute; } }

        /// <summary>
        /// Position counts calls: the first MoveNext returns true and each later call returns false
        /// until Reset sets Position back to 0. Current returns Attribute whatever Position is,
        /// even before the first MoveNext.
        /// </summary>
        public bool MoveNext(){int i=Position; Position=i+1; return i==0;}

        public void Reset(){Position=0;}
    }

    /// <summary>
    /// Wrapper over a "note" DomainObject holding a body text and a link to its Folder in the
    /// itembase field; equality and hashing use the record's Uuid, as in the other wrappers.
    /// </summary>
    public class NoteWrapper:IFolderSource
    {
        public NoteWrapper(ModelWorkspace ws)
        { WrappedObject = null; WrappedObject = ws.CreateNew(ws.Model.Entities[("note")]); }
        public DomainObject WrappedObject = null;
        public NoteWrapper(DomainObject wbo)
        { WrappedObject = wbo; }

        public static EntityKey ToEntity(NoteWrapper note){ return DomainObject.GetId(note!= null?note.WrappedObject:null); }

        public static DomainObject ToBusinessObject(NoteWrapper note){ return note!=null?note.WrappedObject:null; }

        public static NoteWrapper FromBusinessObject(DomainObject obj){ return obj!=null?new NoteWrapper(obj):null; }

        public virtual string Body
        {
            get
            {
                return (string)WrappedObject["body"];
            }
            set
            {
                WrappedObject["body"] = value;
            }
        }

        public Folder ItemBase{
            // Folder.FromEntity and Folder.ToEntity convert between the field value and the Folder
            // type on each access.
            get{return Folder.FromEntity(WrappedObject.Fields[("itembase")]); }
            set{WrappedObject.Fields[("itembase")]=Folder.ToEntity(value); }
        }

        public System.Guid Id
        {
            get{return WrappedObject.Uuid;}
        }

        public string Name
        {
            get{return WrappedObject.DebugText;}
        }

        public string Code
        {
            get{return WrappedObject.FullText;}
        }

        public override bool Equals(object obj)
        {
        	return obj is NoteWrapper && ((NoteWrapper)obj).Id ==Id; }

        public override int GetHashCode(){ return Id.GetHashCode();}

        public DomainObject BusinessObject{get{return WrappedObject;}}

        public object this[string name]
        {
            get{return WrappedObject[name]; }
            set{WrappedObject[name]=value; }
        }
    }

    /// <summary>
    /// Metadata form of a condition, filled from XML, whose rule and parameters are resolved
    /// through the MetadataStore passed in.
    /// </summary>
    public class ConditionDefinition{
        public string ConditionName = null;
        public string Description = null;
        public int Order = 0;
        public AttributeBag ParameterList = null;
        public Guid RuleId = Guid.Empty;
        public Guid Identifier = Guid.Empty;
        public MetadataStore CacheStore = null;

        [Marker]
        internal ConditionDefinition(Guid id, MetadataStore cache)
        {
            Identifier = id;  
            CacheStore = cache;
        }

        public Guid Id{get{return Identifier;} }

        public MetadataStore Cache{get{return CacheStore;}}

        /// <summary>
        /// Reads the child elements of the current element until the reader leaves the starting
        /// depth or reaches the end of the file. Each branch consumes its element or steps past it
        /// before the next pass.
        /// </summary>
        public void ReadFromXml(XmlReader reader)
        {
            int depth = reader.Depth;
            string text;
            while (!reader.EOF && reader.Depth >= depth)
            {
                // Whitespace, comments and other non-element nodes are skipped.
                if (reader.NodeType != XmlNodeType.Element) reader.Skip();
                else switch (reader.LocalName)
                    {
                        case ("conditionname"):
                            text = reader.ReadElementString();
                            this.ConditionName = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text); break;
                        case ("description"):
                            text = reader.ReadElementString();
                            this.Description = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("memo", text); break;
                        case ("order"):
                            text = reader.ReadElementString();
                            // An empty element gives the default, so <order/> sets 0 while
                            // <order>3</order> sets 3 through ParseValue("integer"); conditionname
                            // and description fall back to null in the same way.
                            this.Order = string.IsNullOrEmpty(text) ? 0 : (int)DataTypeUtil.ParseValue("integer", text); break;
                        case ("parameters"):
                            // The bag is fetched or created in the store under this condition's
                            // Id, child XML is read only when AdvanceToChild returns true, and the
                            // trailing Read steps past the element.
                            ParameterList = CacheStore.GetOrCreateAttributeBag(Id); if (XmlHelper.AdvanceToChild(reader))
                                ParameterList.ReadXml(reader); reader.Read(); break;
                        case ("rule"):
                            // The rule body is read into the store's rule for this id only when
                            // the id attribute yields a non-empty Guid; this object keeps only
                            // RuleId.
                            RuleId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                            if (XmlHelper.AdvanceToChild(reader))
                                if (RuleId != Guid.Empty) { Rule rule=CacheStore.GetOrCreateRule(RuleId); rule.ReadXml(reader); }
                            reader.Read(); break;
                        default: reader.Skip(); break;
                    }
            }
        }

        /// <summary>
        /// Equality by Id: the same reference, or both null, counts as equal; exactly one null
        /// counts as unequal; otherwise the Ids are compared. The != operator returns the exact
        /// negation in each case.
        /// </summary>
        public static bool operator ==(ConditionDefinition left, ConditionDefinition right){
         if (object.ReferenceEquals(left, right)) return true; else if (!object.ReferenceEquals(left, null)
			 && !object.ReferenceEquals(right, null))return left.Id == right.Id; return false;}

        public static bool operator !=(ConditionDefinition left, ConditionDefinition right){
         if (object.ReferenceEquals(left, right)) return false; else if (!object.ReferenceEquals(left, null)
			 && !object.ReferenceEquals(right, null))return left.Id != right.Id; return true; }

        public override string ToString(){ return this.ConditionName; }

        public override bool Equals(object obj){ return obj is ConditionDefinition && ((ConditionDefinition)obj).Id == Id; }

        public override int GetHashCode() { return Id.GetHashCode(); }

        public string ConditionNameValue{get{return ConditionName;} }

        public string DescriptionValue{get{return Description;} }

        public int OrderValue{ get { return Order; } }

        public AttributeBag Parameters{get{return ParameterList;} }

        /// <summary>
        /// Looked up in the store on every read, so it returns whatever rule the store holds for
        /// RuleId, including one filled by ReadFromXml.
        /// </summary>
        public Rule Rule{get{ return CacheStore.FetchRule(RuleId); } }

        /// <summary>
        /// Evaluates the "root" parameter's expression against the record, and with no root
        /// parameter every record passes. The result is unboxed to bool, so an expression returning
        /// null or another type throws.
        /// </summary>
        public bool IsSatisfiedBy(DomainObject obj)
        {
            var root = Parameters["root"];
            if (root != null) return (bool)root.Expression.GetValue(obj);
            else return true;
        }
    }

    public class ChangeKinds
    {
        public const string Created = "created";
        public const string Updated = "updated";
        public const string Deleted = "deleted";
        public const string Manual = "manual";
    }

    /// <summary>
    /// Same pattern as AttributeNotFoundException, with the relation name at {0} and the parent at
    /// {1}.
    /// </summary>
    [Serializable]
    public class RelationNotFoundException:FormattedException3
    {
        public RelationNotFoundException(SerializationInfo info, StreamingContext context):
            base(info,context){}

        public RelationNotFoundException(object relationname, object parent):
            base("Relation {0} not found in {1}'s ModelRelations collection.", relationname,parent){}
    }
}
