/*
 * Typed view over a DomainObject of the "section" entity used in form layout: each property reads
 * or writes one named member of Wrapped, while cells, tab and grid go through their own wrapper
 * converters. Implicit conversions let a FormSection stand in for its DomainObject or EntityKey
 * and back, with null mapped to null. AddCell fills a cell taken from the Cells list with
 * position, spans, label and the attribute path it shows.
 */
namespace Zalvifen {
    using System;
    using System.Data;

    public class FormSection 
        : IFolderSource{

        public FormSection(ModelWorkspace ws){
            Wrapped = null;
            Wrapped = ws.CreateNew( ws.Model.Entities["section"] );
        }
        
        #region Entity fields

        /// <summary>
        /// The wrapped record; every member reads and writes through it, so it must be set before
        /// any property is used.
        /// </summary>
        public  DomainObject Wrapped =null;

        #endregion

        #region Fields

        public  virtual string Label {
            get { return (string)Wrapped["label"];}
            set { Wrapped["label"] = value;}
        }
        public  virtual string SectionType {
            get { return (string)Wrapped["sectiontype"];}
            set { Wrapped["sectiontype"] = value;}
        }
        public  virtual bool ShowLabel {
            get { return (bool)Wrapped["showlabel"];}
            set { Wrapped["showlabel"] = value;}
        }
        public  virtual int FillRatio {
            // The int and bool getters unbox the stored member, so a null or differently typed
            // value throws instead of giving 0 or false.
            get { return (int)Wrapped["fillratio"];}
            set { Wrapped["fillratio"] = value;}
        }
        public  virtual int Order {
            get { return (int)Wrapped["order"];}
            set { Wrapped["order"] = value;}
        }
        public  virtual int EditMask {
            get { return (int)Wrapped["editmask"];}
            set { Wrapped["editmask"] = value;}
        }
        public  virtual string SpanType {
            get { return (string)Wrapped["spantype"];}
            set { Wrapped["spantype"] = value;}
        }
        /// <summary>
        /// ColumnMode, Layout and Placement are aliases that read and write the same spantype
        /// member as SpanType.
        /// </summary>
        public  string ColumnMode { get { return SpanType; } set { SpanType = value; } }
        public  string Layout { get { return SpanType; } set { SpanType = value; } }
        public  string Placement { get { return SpanType; } set { SpanType = value; } }
        public  virtual int Row {
            get { return (int)Wrapped["row"];}
            set { Wrapped["row"] = value;}
        }
        public  virtual int Column {
            get { return (int)Wrapped["col"];}
            set { Wrapped["col"] = value;}
        }
        public  FormTab   Tab {
            // Tab and Grid go through Fields rather than the indexer and are converted by their
            // wrapper types in both directions.
            get { return FormTab.FromRow(Wrapped.Fields["tab"]); }
            set { Wrapped.Fields["tab"] = FormTab.ToRow(value);}
        }

        #endregion

        #region Nested Children

        public  ItemList    Cells {
            // The cells collection is fetched and cast on each access, so it throws if that member
            // is not a RemoteAssociateCollection.
            get { return ItemList.FromCollection( (RemoteAssociateCollection) Wrapped.Collections["cells"]);}
        }

        #endregion

        #region Nested reference attributes

        public  virtual int RowSpan {
            get { return (int)Wrapped["rowspan"];}
            set { Wrapped["rowspan"] = value;}
        }
        public  virtual string SectionExpression {
            get { return (string)Wrapped["sectionexpr"];}
            set { Wrapped["sectionexpr"] = value;}
        }

        #endregion

        #region Nested Reference Entity

        public  GridWrapper   Grid {
            get { return GridWrapper.FromBusinessObject( Wrapped.Fields["grid"] ); }
            set { Wrapped.Fields["grid"] = GridWrapper.ToBusinessObject(value);}
        }

        #endregion

        #region Essential Methods

        public FormSection(DomainObject wbo) {
            Wrapped = wbo;
        }
        public static implicit operator EntityKey   ( FormSection src ) {
            // A null section passes null on to GetId rather than being rejected here.
            return DomainObject.GetId(src == null ? null : src.Wrapped);
        }
        public static implicit operator DomainObject( FormSection src ) {
            return src == null ? null : src.Wrapped;
        }
        public static  implicit operator FormSection ( DomainObject src ) {
            // A new wrapper is made on every conversion, so identity rests on Equals by Id, not on
            // the reference.
            return src == null ? null : new FormSection(src);
        }
        public static FormSection FromWebObject(DomainObject src) { return src; }
        public static DomainObject ToWebObject(FormSection src) { return src; }
        public static EntityKey ToHandle(FormSection src) { return src; }

        public System.Guid Id {
            get { return Wrapped.Uuid;}
        }
        
        public  string Caption {
        get { return Wrapped.DebugText;}
        }

        public string Note {
        get { return Wrapped.FullText;}
        }

        public override bool Equals(object obj) {
            // Two wrappers are equal when their objects share a Uuid; null or another type is
            // never equal.
            return obj is FormSection && ((FormSection)obj).Id == this.Id;
        }

        public override int GetHashCode() {
            return this.Id.GetHashCode();
        }
        public DomainObject Underlying{get {return Wrapped;}}

        [System.Runtime.CompilerServices.IndexerName("Field")]
        public object this[string name] {
            get { return Wrapped[name]; }
            set { Wrapped[name] = value; }
        }
        #endregion

        #region Derived field

        public virtual int Columns {
            get {
                // Maps the span type to a column count: the one-column and left or right column
                // kinds give 1, while twocolumn and any other or null value give 2.
                switch(this.SpanType) {
                    case "leftcolumn" : 
                    case "rightcolumn" : 
                    case "onecolumn": return 1;
                    case "twocolumn": return 2;
                    default: return 2;
                }
            }
            set {
                switch(value) {
                    case 2:
                        this.SpanType = "twocolumn";
                        this.Column  = 0;
                        break;
                }
            }
        }
        #endregion

        #region Processing Methods
        public CellWrapper AddCellAutoSpan(int row, int column, string label,
            string cellType, params AttributeDef[] attributes) {
            // Places a cell spanning one row and two columns.
            return AddCell(row, column,1,2,label,cellType,attributes);
        }
        public CellWrapper AddCell( int row, int column, int rowSpan, int colSpan,
             string label, string cellType, params AttributeDef[] attributes) {
            // The new cell's Order is whatever Cells.GetMaxDepth returns at the time of the call.
            int cellId                    = Cells.GetMaxDepth();
            CellWrapper cell                  = Cells.GetRoot();
            cell.Order                       = cellId;
            cell.Label                    = label;
            // The label is shown only when one was given; an empty string still counts as given.
            cell.ShowLabel                 = (label!=null);
            cell.CellType                   = cellType;
            cell.ColSpan                     = colSpan;
            cell.RowSpan                     = rowSpan;
            cell.Row                         = row;
            cell.Column                         = column;
            // Every cell added here gets the twocolumn span type, whatever colSpan was passed.
            cell.SpanType                        = "twocolumn";
            // The attributes, in the given order, build an AttributePath whose Path is stored as
            // the cell expression.
            AttributePath attrs        = new AttributePath(attributes);
            cell.CellExpression                  = attrs.Path;
            return cell;
        }
        #endregion

    }
}
