/*
 * A form control that edits one record, held in a ModelWorkspace and identified by Context. Each
 * Load method sets it up: LoadView evaluates the root query plan for a key into a new workspace,
 * LoadBinding reuses an object's session, and LoadFromRecord creates a new object and passes it to
 * each filter. One of them must run before the control loads, because Current reads Data and
 * Context. On load the control renders its fields, and if it hosts documents it starts a 30 ms
 * timer that raises Tick with the current document. Field edits are written into the record before
 * change checks and refreshes.
 */
#region Using
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
#endregion

namespace Zalvifen
{
    /// <summary>
    /// Summary description for TimedViewer.
    /// </summary>
    public class TimedViewer : FormControl
    {
        #region Vars
        public ModelWorkspace Data;
        public EntityKey Context;
        public System.Windows.Forms.Timer RefreshTimer = null;
        #endregion

        #region Tick
        public event EventHandler Tick
        {
            add { this.TickHandler += value; }
            remove { this.TickHandler -= value; }
        }

        public EventHandler TickHandler = null;
        public List<IFolderController> Filters = new List<IFolderController>();

        #endregion

        #region Properties
        public DomainObject Current
        {
            get
            {
                // The object is fetched again on each read, so after Data is closed and
                // re-evaluated, the same Context gives the freshly loaded object.
                return this.Data.GetObject( this.Context );
            }
        }

        /// <summary>
        /// Writes the editors into the record first, so edits not yet applied count as changes.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                this.ApplyFieldsTo( this.Current );
                return this.Data.HasChanges;
            }
        }
        #endregion

        #region Constructs

        public TimedViewer()
        {
            InitializeComponent3(); //designer generated code
        }

        public virtual void LoadView( FormItem form
                                    , EntityKey key
                                    , params IFolderController[] filters )
        {
            this.AttachToForm( form );
            this.Filters.AddRange( filters );

            // A new workspace is built from the key's entity model; the plan's Id is set to the
            // key's id before evaluation so the query loads that record.
            this.Data = new ModelWorkspace( key.Entity.Model );
            this.Context = key;

            QueryPlan argCollection = GetRootView();

            argCollection.Id = this.Context.Id;

            this.Data.Evaluate( argCollection );
        }

        public virtual void LoadBinding( FormItem form
                                     , DomainObject item
                                     , params IFolderController[] filters )
        {
            this.AttachToForm( form );
            this.Filters.AddRange( filters );

            // This shares the item's session instead of creating a workspace, so edits here go
            // into the same session the caller holds.
            this.Data = item.Session;
            this.Context = DomainObject.GetId( item );
        }

        public virtual void LoadFromRecord( FormItem form
                                     , Entity  entity
                                     , params IFolderController[] filters )
        {
            this.AttachToForm( form );
            this.Filters.AddRange( filters );

            this.Data = new ModelWorkspace( entity.Model );
            // The created object's id becomes Context, so Current resolves to the record just
            // created.
            this.Context = DomainObject.GetId( this.Data.CreateNew( entity ) );

            // Each filter is handed the new record through IsAllowed.
            foreach( IFolderController filter in this.Filters )
                filter.IsAllowed( this.Current );
        }

        public virtual void RefreshView( bool reload, bool requery )
        {
            // Editor values go into the record first, so Current holds them even when no reload
            // follows.
            this.ApplyFieldsTo( this.Current );

            if( reload )
            {
                this.Data.Close();

                TraceHub.NotifyInserted( this , DomainObject.GetId( this.Current ) );

                // Example: reload true with requery false closes and notifies but leaves the
                // editors showing their old values; with requery true the root plan is evaluated
                // again for the same id and the fields are re-rendered.
                if( requery )
                {

                    QueryPlan argCollection = GetRootView();

                    argCollection.Id = this.Context.Id;

                    this.Data.Evaluate( argCollection );

                    this.RenderFieldsFrom( this.Current );
                }
            }
        }
        #endregion

        #region Events
        protected override void OnLoad( EventArgs e )
        {
            base.OnLoad( e );

            if( this.Documents.Count > 0 )
            {
                this.RefreshTimer = new System.Windows.Forms.Timer();
                // The interval is in milliseconds, so Tick fires about every 30 ms; the timer
                // exists only if documents were present at load time.
                this.RefreshTimer.Interval = 30;
                this.RefreshTimer.Tick += new EventHandler( TimedViewer_Tick );
                this.RefreshTimer.Start();
            }

            // Fields are rendered after the base load, so Data and Context must already be set by
            // a Load method.
            this.RenderFieldsFrom( this.Current );
        }

        protected override void Dispose( bool e )
        {
            if( e && this.Components3 != null )
            {
                this.Components3.Dispose();
            }

            // Stopping the timer keeps Tick from being raised after disposal.
            if( this.RefreshTimer != null )
                this.RefreshTimer.Stop();

            base.Dispose( e );
        }

        public void TimedViewer_Tick( object sender, EventArgs e )
        {
            if( this.TickHandler != null )
            {
                // The sender is the current document value, not this control, so handlers receive
                // the document directly.
                this.TickHandler( this.CurrentDocumentValue, e );
            }
        }

        #endregion

        public void OnIdle()
        {
        }

        #region Html
        public void ApplyHtmlStyles()
        {
            // Styles are applied only once the record reports IsCreated, and then every hosted
            // document is restyled.
            if( this.Current.IsCreated )
            {
                foreach( HtmlEditor editor in this.Documents )
                {
                    this.SetHtmlStyle( editor );
                }
            }
        }

        public void SetHtmlStyle( HtmlEditor editor )
        {
            // This assigns the whole HtmlText, so the editor's existing content is replaced by an
            // empty page whose style removes paragraph margins.
            editor.HtmlText = "<html><head>"
                + "<style>"
                + "p"
                + "{"
                + " display: block;"
                + "margin: 0;"
                + "}"
                + "</style>"
                + "</head></body>"
                + "</html>";
        }
        #endregion

        public override void OnItemChanged(EntityKey key)
        {


            // Each call opens a separate form for the changed key instead of updating this
            // control.
            PimObjectForm tmpDesigner = new PimObjectForm( key );
            tmpDesigner.Show();
        }

        public override void OnDataBound(AttributeDef attribute, ClosingArgs args)
        {
            FinderForm tmpDesigner = new FinderForm();
            // An empty filter array is passed, so the finder gets no filters from this control.
            tmpDesigner.ShowFor( attribute, args, new IFolderController[ 0 ] );
        }

        public override void OnValueChanged(string path)
        {
            // The current Context is passed along with the path, which ties the file link to this
            // record's key.
            FileHelper.HandleFileLink(path, Context);
        }

        #region Designer

        public System.ComponentModel.IContainer Components3 = null;

        public void InitializeComponent3()
        {
            // The container created here is what Dispose releases when disposing is true.
            this.Components3 = new System.ComponentModel.Container();
        }
        #endregion
    }
}
