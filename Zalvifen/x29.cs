/*
 * Holds several separate helpers that work on the shared ModelWorkspace and DomainObject model:
 * Win32 console and event imports, and a folder importer that mirrors disk directories and files
 * into folder and file objects. It also has wrappers for constraint records, boolean form cells
 * and XML files, and a worklist processor that applies rule sets to created objects and clears the
 * links of deleted ones. Last is a collection base that stores entity keys and resolves them to
 * objects of its working set for indexing, sorting, XML output and DataTable export. Most methods
 * open or receive a ModelWorkspace and close or evaluate it themselves, so no state is shared
 * between these types beyond that model.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;

namespace Zalvifen
 {
	/// <summary>
	/// Win32 signatures for console allocation, named events and window focus; AttachParentProcess
	/// is the -1 process id that AttachConsole accepts for the parent, and Synchronize and
	/// EventModifyState are the access rights OpenEvent expects.
	/// </summary>
	public class NativeMethods
	{
	   public const UInt32 AttachParentProcess = 0xFFFFFFFF;
	   public const UInt32 Synchronize = 0x00100000;
	   public const UInt32 EventModifyState = 0x00000002;
	   
	   [DllImport("kernel32.dll",EntryPoint="AllocConsole", SetLastError=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	   public static extern bool AllocConsole();

	   [DllImport("kernel32.dll",EntryPoint="AttachConsole", SetLastError=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	   public static extern bool AttachConsole(uint processId);

	   [DllImport("kernel32.dll",EntryPoint="CreateEvent", SetLastError=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	   public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName); 

	   [DllImport("kernel32.dll",EntryPoint="CloseHandle", SetLastError=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	   public static extern bool CloseHandle(IntPtr handle);

	   [DllImport("kernel32.dll",EntryPoint="GetConsoleWindow", SetLastError=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	   public static extern IntPtr GetConsoleWindow();

	   [DllImport("Kernel32", CharSet = CharSet.Unicode)]
	   public static extern IntPtr LocalFree(IntPtr hMem);

	   [DllImport("kernel32.dll",EntryPoint="SetEvent", SetLastError=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	   public static extern IntPtr SetEvent(IntPtr handle); 

	   [DllImport("kernel32.dll",EntryPoint="WaitForSingleObject", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	   public static extern UInt32 WaitForSingleObject(IntPtr hHandle, UInt32 dwMilliseconds);

	   [DllImport("kernel32.dll",EntryPoint="OpenEvent", SetLastError=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	   public static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritable, string lpName);

	   [DllImport("kernel32.dll",EntryPoint="ResetEvent", SetLastError=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	   public static extern bool ResetEvent(IntPtr hEvent);

	   [DllImport("user32.dll",EntryPoint="SetForegroundWindow", SetLastError=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	   public static extern bool SetForegroundWindow(IntPtr hWnd); 
	}  
 
	/// <summary>
	/// Visit picks one of three import routines from mode; the public fields and the matching
	/// properties read and write the same storage.
	/// </summary>
	internal class FileCopyTask : IFolderVisitor
	{
      #region Fields

	   public String sourcePath;
	   public EntityKey targetFolder = null;
	   public ArrayList sourceItems = null;
	   public Priority mode = Priority.Normal;
	   /// <summary>
	   /// 1024 * 2048 = 2,097,152 bytes.
	   /// </summary>
	   public Int32 bufferSize = 1024 * 2048 ; // default is 2M
      #endregion

      #region Properities 

      public string SourcePath  {
            set { sourcePath = value ; }
            get { return sourcePath; }
      }
      public EntityKey TargetFolder  {
            set { targetFolder = value ; }
            get { return targetFolder; }
      }
      public System.Collections.ArrayList SourceItems  {
            set { sourceItems = value ; }
            get { return sourceItems; }
      }
      public Priority Mode  {
            set { mode = value ; }
            get { return mode; }
      }
      public int BufferSize  {
            set { bufferSize = value ; }
            get { return bufferSize; }
      }
    #endregion

	 /// <summary>
	 /// The scheduler argument is not read. Normal imports sourcePath as a root folder, Elevated
	 /// only registers file objects, and Urgent copies sourceItems under targetFolder; any other
	 /// Priority runs nothing and only logs "Done".
	 /// </summary>
	 public void Visit(BackgroundTaskScheduler scheduler)
	 {
		switch(mode)
		{
			case Priority.Normal   : // Search
         ImportDirectory(sourcePath, null); // search 
         break;
			case Priority.Elevated   :
			CopyFiles();
			break;
			case Priority.Urgent   : // Copy Workingobject to its father
         CopyToTargetFolder();
			    break;
		}
		TraceHub.LogInfo(this, "Done");
   }
	    			
   /// <summary>
   /// Each item is cast to string, so a non-string entry throws InvalidCastException; paths that
   /// are not existing files are skipped silently, and the file objects are not linked into any
   /// folder.
   /// </summary>
   public void CopyFiles()
   {
	  ModelWorkspace ws = new ModelWorkspace(AppConstants.ActiveEntity);

	  foreach ( object fo in sourceItems ) 
	  {
		 System.String path = (System.String) fo;
	     if(System.IO.File.Exists(path)) 
		 { 
		   DomainObject wbo = FileHelper.GetOrCreateFile(ws, path) ;
		   TraceHub.LogInfo(this, "Copying file: " + path );
	     }	
	  }
   }

   public void CopyToTargetFolder()
   { 
      CopyItemsInto(targetFolder, sourceItems) ; 
   }
   
   /// <summary>
   /// Recursive copy: a directory becomes a new folder object, then its files and then its
   /// subdirectories are passed back in with that folder's key as parent, so within one folder
   /// files are linked before subfolders are created.
   /// </summary>
   public void CopyItemsInto( EntityKey parentFolder , ArrayList items ) 
   {
	  ModelWorkspace ws = new ModelWorkspace(AppConstants.ActiveEntity);
	  
      foreach ( object fo in items ) 
      {
		 System.String path = (System.String) fo;
         if(System.IO.Directory.Exists(path) )
		 { 
		
	    // create folder 
		Entity folderEntity = AppConstants.FolderItem;
		DomainObject wbo = ws.CreateNew(folderEntity); 

		wbo["foldername"] = System.IO.Path.GetFileName(path);
		wbo["createdon"] = DateTimeUtil.NowUtc;
		           
	    // A null parent makes a root folder owned by the current user; otherwise the new folder
	    // takes its parent's owner, so ownership flows down the whole copied tree.
	    if( EntityKey.AreEqual(parentFolder, null))
	    { 
		  wbo.Fields["parentfolder"] = null;
		  wbo["owner"] = GlobalState.ActiveContext.CurrentUser;
	    }
	    else
	    {
		  wbo.Fields["parentfolder"] = ws.FindOrCreate(parentFolder);
		  wbo["owner"] = ws[parentFolder]["owner"] ;
	    }
		
		TraceHub.LogInfo(this, "Copying folder: " + path );
		// The new folder is closed out of this workspace before its key is announced and passed to
		// the recursive calls, each of which opens its own workspace.
		ws.Close();
		TraceHub.NotifyLoaded(this, DomainObject.GetId(wbo)) ;
		
		// searching subfolders 
		 
		System.Collections.ArrayList files = new ArrayList(System.IO.Directory.GetFiles(path));
	    CopyItemsInto(DomainObject.GetId(wbo) , files) ;

		System.Collections.ArrayList directories = new ArrayList(System.IO.Directory.GetDirectories(path));
		CopyItemsInto(DomainObject.GetId(wbo) , directories) ;
		}
	    else
	    { 
		   if(System.IO.File.Exists(path)) 
		   { 
		    // Files are only linked when a parent folder exists, so plain files given at top level
		    // with a null target are skipped, while files found inside a copied directory always
		    // get that directory's folder as parent.
		    if( EntityKey.AreNotEqual(parentFolder, null))
		    {
             DomainObject fileObject = FileHelper.GetOrCreateFile(ws, path) ;
 	       DomainObject parent =  EntityKey.AreEqual(parentFolder, null) ? null : ws.FindOrCreate(parentFolder);
	       FolderOps.CreateFolderItem(ws, parent, fileObject);
          
		   TraceHub.LogInfo(this, "Copying file: " + path );
		    }
	       }
	    }
	  }
   }

   /// <summary>
   /// Creates one folder object for the directory, links every file in it to that folder, then
   /// recurses into each subdirectory with this folder's key as parent; unlike CopyItemsInto, every
   /// folder here is owned by the current user.
   /// </summary>
   public void ImportDirectory(String path, EntityKey parentFolder)
   {
      System.IO.DirectoryInfo directory = new System.IO.DirectoryInfo(path);
      Log.TraceLine("Search directory {0}...", new object[] { path});
	  TraceHub.LogInfo(this, String.Format("Search directory {0}...", path));

      EntityModel model = AppConstants.ActiveEntity;
      ModelWorkspace ws = new ModelWorkspace(model);

      // create dir folder 
      EntityKey folderKey = DomainObject.GetId(ws.CreateNew(AppConstants.FolderItem));
      
      // The directory name goes through AppHelpers.Truncate together with the Length declared for
      // the foldername attribute of the folder entity.
      ws[folderKey]["foldername"] = AppHelpers.Truncate(directory.Name, folderKey.Entity.Attributes["foldername"].Length);

      // For the root call parentFolder is null, and that null is handed to FindOrCreate as is.
      ws[folderKey].Fields["parentfolder"] = ws.FindOrCreate(parentFolder);
      ws[folderKey]["owner"] = GlobalState.ActiveContext.CurrentUser;
      ws.Close();
      
      TraceHub.NotifyLoaded(this, folderKey);
      

      // The folder is read back through the same workspace after Close, using the key captured
      // before closing.
      Log.TraceLine("Find folder {0}", new object[] { ws[folderKey]["foldername"]});

      // inner process files  
      System.IO.FileInfo[] files = directory.GetFiles();

      // The workspace is closed after each file link, so every file is closed out on its own.
      for (int i = 0; i < files.Length; i++)
      {
         System.IO.FileInfo file = files[i];
         DomainObject fileObject = FileHelper.GetOrCreateFile(ws, file.FullName);

         Log.TraceLine("Find File {0}", new object[] { fileObject });
 		FolderOps.CreateFolderItem(ws, ws[folderKey], fileObject);
	   
         ws.Close();
      }

      // inner recursive process directories   
      System.IO.DirectoryInfo[] subDirectories = directory.GetDirectories();

      for (int i = 0; i < subDirectories.Length; i++)
      {
         System.IO.DirectoryInfo subDirectory = subDirectories[i];
         ImportDirectory(subDirectory.FullName, folderKey);
      } 
   }
   }  

    public class DataServiceFactory : ProviderBase
    {	
		public string ServiceUri = null ;
		public DataServiceFactory(string serviceUri)
		{
	      	ServiceUri = serviceUri;
		}

	    public override IStringCodec GetProvider()
	    {
			return  (IStringCodec)Activator.GetObject(typeof(IStringCodec), ServiceUri + "/DataService"); 
	    }
	
	 }
	 
	/// <summary>
	/// Groups rows whose date attribute falls on the current UTC day.
	/// </summary>
	public class TodayGroup : IFolderProvider
	{
		#region Fields
		public IRowCollection groupByAttribute = null ;
		#endregion
		
		#region Constructors
		public TodayGroup(IRowCollection groupbyAttribute) 
		  {	  
			groupByAttribute = groupbyAttribute ;
		  }
		#endregion 

		public override string ToString()
		  {
			return "Today" ;
		  }
		  				
		  /// <summary>
		  /// The interface property forwards to TodayFilter, so each read builds a fresh filter
		  /// from the current date.
		  /// </summary>
		  IFolderController IFolderProvider.Folders { get { return TodayFilter; } }
		  public IFolderController TodayFilter
		  {
			get 
				{ 	 
					// Both bounds are inclusive: the value must be at least DateTimeUtil.TodayUtc
					// and at most that value plus one day, so a value equal to the upper bound
					// also passes.
					return new AndFilter(new IFolderController[2] 
					  {  
					  new GreaterOrEqualCondition(groupByAttribute, DateTimeUtil.TodayUtc  ) ,  
					  new LessOrEqualCondition(groupByAttribute, DateTimeUtil.TodayUtc.AddDays(1) )
					  } ); 				
				}
		  }
	}

   /// <summary>
   /// Contract for readers that build a single DomainObject or a WorkingCollectionBase of a given
   /// entity inside a workspace.
   /// </summary>
   public abstract class ModelReaderBase
   {
		#region Constructors
	  protected ModelReaderBase(){} 
	  #endregion
	  
      #region Methods

      public abstract DomainObject ReadObject(ModelWorkspace workspace, Entity entity);

      public abstract WorkingCollectionBase ReadCollection(ModelWorkspace workspace, Entity entity);

      #endregion
   }
   
   /// <summary>
   /// Typed view over a constraintattribute DomainObject; all members read or write the wrapped
   /// object, and two wrappers are equal when their objects share a Uuid.
   /// </summary>
   public class ConstraintWrapper : IFolderSource
	{
		public DomainObject wrapped = null;

		#region Constructors
		public ConstraintWrapper(DomainObject wbo) 
		  {	  
			wrapped = wbo;
		  }
		#endregion
		
	    #region Properties

		/// <summary>
		/// Creates a new constraintattribute object in the workspace and wraps it.
		/// </summary>
		public ConstraintWrapper(ModelWorkspace ws) 
		  {	  
			wrapped = null;
			wrapped = ws.CreateNew(ws.Model.Entities["constraintattribute"]);
		  }
   
		/// <summary>
		/// A null wrapper is passed to DomainObject.GetId as null.
		/// </summary>
		public static implicit operator EntityKey(ConstraintWrapper wrapper)
		  { return DomainObject.GetId(wrapper == null ? null : wrapper.wrapped); }

		public static implicit operator DomainObject(ConstraintWrapper wrapper)
		  { return wrapper == null ? null : wrapper.wrapped;}


		/// <summary>
		/// A null object stays null; otherwise every cast allocates a new wrapper, and such
		/// wrappers still compare equal through Id.
		/// </summary>
		public static explicit operator ConstraintWrapper(DomainObject obj)
		  { 
		     return obj == null ? null :  new ConstraintWrapper(obj) ;
		  }
		public static ConstraintWrapper FromWorkingObject(DomainObject obj) { return (ConstraintWrapper)obj; }
		public static DomainObject ToWorkingObject(ConstraintWrapper wrapper) { return wrapper; }

      /// <summary>
      /// The constraint is converted from and to the "constraint" field on every access; nothing is
      /// cached in the wrapper.
      /// </summary>
      public  ConstraintInfo Constraint
	  {
         get { return ConstraintInfo.FromRecord(wrapped.Fields["constraint"]); }
         set { wrapped.Fields["constraint"] = ConstraintInfo.ToRecord(value); }
      }  
	
		 public Guid Id
		  { get { return wrapped.Uuid; } }
		 		
		 public string TypeName
		  { get { return wrapped.DebugText; } }
		 
		 
		 public string DisplayName
		  { get { return wrapped.FullText; } }
		 
		 /// <summary>
		 /// Equality and hash both use the wrapped object's Uuid, so a wrapper around null throws
		 /// NullReferenceException in either.
		 /// </summary>
		 public override bool Equals(object other)
		  { 
			return other is ConstraintWrapper ? ((ConstraintWrapper)other).Id == this.Id : false ; 
		  }
		
		 public override int GetHashCode()
		  { return this.Id.GetHashCode(); }

		public DomainObject  Inner
		  {get  { return wrapped; } }
		 
		 public object this[string name]
		  {
			 get { return wrapped[name]; }
			 set { wrapped[name]=value;}
		  }

      /// <summary>
      /// The getter resolves the definition through the schema cache from the Uuid of the
      /// referenced "attribute" field; the setter stores a key built from the "attribute" entity of
      /// the model named "model" and the definition's Id.
      /// </summary>
      public AttributeDef AttributeDefinition
      {
         get
         {
            MetadataStore store = this.Inner.Schema.Cache ; 
            return store.FetchAttribute(Inner.Fields["attribute"].Uuid);
         }

         set
         {
             MetadataStore store = this.Inner.Schema.Cache ; 
			 EntityKey key = new EntityKey(store.GetModelByName("model").Entities["attribute"], value.Id);
            ModelWorkspace ws = this.Inner.Session;
            this.Inner["attribute"] = key;
         }
      }
	  #endregion
	}

    /// <summary>
    /// Binds a boolean radio control to the value found at AttributePath: Detach loads the object's
    /// value into the control and clears Modified, and Attach writes the control's data back only
    /// when Modified is set.
    /// </summary>
    public class BooleanCellHandler : BooleanControl2, IPanelHost, IExtendedPanelHost
    {
	   public FormControl Form = null;
	   public RadioButtonDefinition BooleanCell = null;

	    public BooleanCellHandler(FormControl cform, RadioButtonDefinition booleanCell) 
	    {
		   Form = cform;
		   BooleanCell = booleanCell;
	    }
	    
		public void Detach( DomainObject obj )
        {
	      object v = obj.ReadPath(BooleanCell.AttributePath);
		  BooleanValue vv = new BooleanValue(v);
	      Value = vv;
          Modified = false;
        }

        public void Attach(DomainObject obj)
        {
	        object v = ((IDataHolder)Value).Data ;
            if(Modified)  {  obj.WritePath(BooleanCell.AttributePath, v);}
	        Modified = false;	
        }
   }

   /// <summary>
   /// A binding is accepted when it is not cached or its cached payload equals the value, and the
   /// base filter also accepts; e.g. a cached payload of 5 tested against 6 is rejected whatever
   /// the base says.
   /// </summary>
   public class AttributeFilter : FilterBase2
   {
	   public override bool Accepts(IRecordBinding binding, object value)
	   {
	      return ( binding.IsCached == false || DataTypeUtil.AreEqual(binding.Payload, value) == true ) && base.Accepts(binding, value) ; 
	   }
    }
   
    /// <summary>
    /// Opens an XmlTextReader on a file path and leaves it positioned on the first content node.
    /// </summary>
    public class XmlFileReader : IDisposable
    {
	public XmlTextReader Reader = null;
	public XmlFileReader(String file)
	   {
		Reader = new XmlTextReader(file);
		// With no resolver, external DTDs and entities are not fetched.
		Reader.XmlResolver = null;
	   	Reader.WhitespaceHandling = WhitespaceHandling.None;
		// MoveToContent skips the declaration, comments, processing instructions and whitespace
		// before the root element.
		Reader.MoveToContent();
	   }

	public static XmlReader ToXmlReader(XmlFileReader fileReader) { return fileReader.Reader; }
	public void Dispose()
	{
		 // Closing the reader also releases the underlying file.
		 Reader.Close();
	}
   
   }

   /// <summary>
   /// String values for an object's aggregation state.
   /// </summary>
   public class AggregateStates
   {
      public const string StateNone = "none";
      public const string StateAggregating = "aggregating";
      public const String StateAggregated = "aggregated";
   }	
  /// <summary>
  /// AssertTrue only builds a stack trace (with file and line info) when the condition is false,
  /// then hands it to Verify as the message argument.
  /// </summary>
  public class DebugAssert
   {
	   public static void BreakDebugger() { System.Diagnostics.Debugger.Break(); }
	   public static void AssertTrue(bool condition){ if (!condition) { System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(true); 
      Verify(condition, "Assertion failure. {0}", new object[1] { trace });}}

      public static void Verify(bool condition, string format, params object[] args)
      {
         // On failure the debugger break comes before the throw, so an attached debugger stops at
         // the failing check.
         if (false == condition) { BreakDebugger(); throw new FormattedException3(format, args); }
      }
   }

  
  /// <summary>
  /// Worklist over a workspace's created and deleted objects: VisitedTable marks an object Primary
  /// when queued and Secondary when taken, and Enqueue ignores any object already in the table, so
  /// each object is handled at most once per Process run.
  /// </summary>
  public class ObjectQueueProcessor : IItemWriter   
  {
     #region Fields

     public Queue PendingQueue;
     public Hashtable VisitedTable;
     #endregion


     #region Methods

     public void WriteTo(DomainObject obj, IRecordBinding binding)
     {
    }

    /// <summary>
    /// Only created or deleted objects are queued; others are ignored.
    /// </summary>
    public void Write(DomainObject obj)   // enqueue 
    {

        if (obj.IsCreated == true || obj.IsDeleted == true)
            Enqueue(obj);    // enqueue
     }

   /// <summary>
   /// Seed replaces the queue and table, so it must run before Write, Enqueue or Dequeue, which
   /// would otherwise hit null fields, and each Process call starts from an empty history.
   /// </summary>
   public void Seed(ModelWorkspace workspace)  // Enqueue  all
    {
		PendingQueue = new Queue(); 
		VisitedTable = new Hashtable();

		foreach(DomainObject wbo in workspace)
		{
			if (wbo.IsCreated == true || wbo.IsDeleted == true)    // enqueue
			{ 
                PendingQueue.Enqueue(wbo) ;   
				VisitedTable[wbo] = DataTypeUtil.Primary;
			}
		}
    }
  
	public void Enqueue(DomainObject obj)   // Enqueue 
    {
        if (VisitedTable.Contains(obj) == false)
        {
            PendingQueue.Enqueue(obj);
            VisitedTable[obj] = DataTypeUtil.Primary;
        }
    }
	
	public DomainObject Dequeue() // Dequeue 
    {
        DomainObject v = PendingQueue.Dequeue() as DomainObject;
		VisitedTable[v] = DataTypeUtil.Secondary; 
        return v; 
    }
	

	 /// <summary>
	 /// The processor is set as the workspace listener while the loop runs, so any Write calls made
	 /// during processing add new created or deleted objects to the same queue; an object flagged
	 /// both created and deleted only gets its rules applied.
	 /// </summary>
	 public void Process(ModelWorkspace workspace)    
	 {
		Seed(workspace);
		
		workspace.Listener = this;
		
		while (PendingQueue.Count > 0)
		{
            DomainObject obj = Dequeue();

			if (obj.IsCreated) ApplyRules(obj);  
			else if (obj.IsDeleted) ProcessLinks(obj) ;
		}
		workspace.Listener = null;
	 }

	public void ApplyRules(DomainObject obj)
   {
      // Every rule set registered for the object's schema is matched against it; the result of
      // Matches is not used here.
      ArrayList rules = MetadataStore.RulesetIndex.GetChildren(obj.Schema);

      foreach (RuleSetDef rule in  rules)
      {
		  rule.Matches(obj);
      }
   }

	/// <summary>
	/// Collects, into one query plan, every branch selector whose binding is missing or inactive,
	/// and evaluates that plan in the object's session in a single call.
	/// </summary>
	public void ProcessAttributes(DomainObject obj )
   {
      QueryPlan plan = new QueryPlan(obj.Schema, obj.Uuid, new string[]{});

      foreach (AttributeDef attribute in  obj.Schema.Attributes ) 
      {
		if(attribute is BranchSelector ) 
		{
			BranchSelector selector = attribute as BranchSelector;
			IRecordBinding binding = obj.GetEntryFor(selector);
			if(binding == null || binding.IsActive ==false)  
			{
				if(selector.IsAggregating)  
				{
						plan.Context.AddLink(selector);
				}
				else   
				{
					plan.Context.AddLink(selector);
				}
			}
		 }
	  }
		
	  obj.Session.Evaluate(plan);
   }

   /// <summary>
   /// For a deleted object, first loads its missing branch links, then refreshes objects linked
   /// through "doublelinkfrom" records, refreshes aggregate associates and empties association
   /// intersections.
   /// </summary>
   public void ProcessLinks(DomainObject obj)
   {
	   
	  ProcessAttributes(obj) ;

      ModelWorkspace session = obj.Session;
      foreach (AttributeDef attribute in obj.Schema.Attributes )
      {
         if (attribute is AggregatingRecord)
         {
            AggregatingRecord record = attribute as AggregatingRecord;
            DomainObject linked = obj.Fields.GetReference(record);
            if (linked != null) 
		    {
				if( record.DisplayName2 == "doublelinkfrom" ) 
				 session.Refresh(DomainObject.GetId(linked));
			}
         }

         if (attribute is AggregateAttributeDefinition)
         {
            AggregateAttributeDefinition aggregate = attribute as AggregateAttributeDefinition;
            RemoteAssociateCollection associates = obj.Collections.GetAssociates(aggregate);

            DebugAssert.AssertTrue(associates != null);
            // This loop ends only if refreshing the first associate removes it from the
            // collection; the count is checked again on each pass.
            while (associates.Count > 0)
               session.Refresh(DomainObject.GetId(associates[0]));
         }

         if (attribute is AssociationEnd)
         {
            AssociationEnd associationEnd = attribute as AssociationEnd;
            IntersectAttributeRelation relations = obj.Collections.GetIntersections(associationEnd);
	        DebugAssert.AssertTrue(relations != null);

             // Intersections are removed from the front until none remain.
             while (relations.Count > 0)
              relations.Remove(relations[0]);
         }
      }
   }

   #endregion

}
			 
   public class ModelException2 : FormattedException3
   {
     /// <summary>
     /// The parameterless form passes an empty message.
     /// </summary>
     public ModelException2() : base(string.Empty) {}
     public ModelException2(string msg) : base(msg) {}
   }
   
   /// <summary>
   /// Stores EntityKeys in an EntityCollection2 and resolves them to DomainObjects through the
   /// abstract WorkingSet, used by the indexer and by Transform.
   /// </summary>
   public abstract class WorkingCollectionBase : ICollection, IEnumerable, IValueConverter
	{
		#region Fields
		public EntityCollection2 innerCollection = null;
		#endregion

		#region Constructors
		internal WorkingCollectionBase(EntityCollection2 collection)
		 {
		  innerCollection = collection ; 
		 }
		#endregion

		#region Properties

		public abstract ModelWorkspace WorkingSet
		  {
		   get;
		  }

		public EntityCollection2 InnerCollection
		  {
		   get { return innerCollection ; }
		  }

		 public Entity ElementType
		  { get { return innerCollection.Entity ; } }

		 #endregion

		#region Methods

		public static implicit operator EntityCollection2(WorkingCollectionBase collection) 
		  {  
			 return collection.InnerCollection ;
		  } 
		public static EntityCollection2 ToCollection(WorkingCollectionBase collection) { return collection; }
		
		public DomainObject this[ int index]
		  {
			 get { return  (this.WorkingSet)[innerCollection[index]]; }
		  }
		
		/// <summary>
		/// Contains, Add and Remove require the object to belong to this collection's WorkingSet,
		/// else Verify breaks and throws; AddItem and RemoveItem take raw keys without that check.
		/// </summary>
		public Boolean Contains(DomainObject obj)
		{
			DebugAssert.Verify(obj.Session == this.WorkingSet, "Workingobject's workingset does not match workingcollection");
			return innerCollection.Contains(DomainObject.GetId(obj)) ;
		}
		
		public virtual void Add(DomainObject obj)
		  {
			DebugAssert.Verify(obj.Session == this.WorkingSet, "Workingobject's workingset does not match workingcollection");
			innerCollection.Add(DomainObject.GetId(obj));
		  }
		  
		public virtual void Remove(DomainObject obj)
		  {
			DebugAssert.Verify(obj.Session == this.WorkingSet, "Workingobject's workingset does not match workingcollection");
			innerCollection.Remove(DomainObject.GetId(obj));
		  }
		  
		public void AddItem(EntityKey key)
		  {
			innerCollection.Add(key);
		  }
		
		public void RemoveItem(EntityKey key)
		  {
			innerCollection.Remove(key);
		  }
		
		public void Clear()
		  {
			innerCollection.Clear();
		  }
		  
		/// <summary>
		/// Sorts the stored keys in place using a comparer built from the working set and the
		/// group-by rows.
		/// </summary>
		public void AddGroupBy(IRowCollection groupBy)
		  {
			OrderByComparer comparer = new OrderByComparer(this.WorkingSet, groupBy);
			innerCollection.Sort(comparer);
		  }
		  
		/// <summary>
		/// Counts the criteria first so an empty sequence leaves the order untouched; each element
		/// is cast to SortCriterion, so any other type throws InvalidCastException.
		/// </summary>
		public void AddRange(IEnumerable criteria)
		  { 
			Int32 c = 0;
			foreach(SortCriterion criterion in criteria)
			     c++;
			if(c == 0 ) return ; 
			MultiKeyComparer comparer = new MultiKeyComparer(this.WorkingSet, criteria);
			innerCollection.Sort(comparer);
		  }
		
	  #endregion

		#region ICollection Members 
		public bool IsSynchronized
		  {
			get { return false ; }
	    	}
		
		public object SyncRoot
		  {
			get { return this ; }
	    	}

		/// <summary>
		/// Copies the inner collection's entries as stored, whereas the indexer returns resolved
		/// DomainObjects.
		/// </summary>
		public void CopyTo(Array array, int index )
		  {
			 innerCollection.CopyTo(array, index);
		  }
 		  
		public Int32 Count
		  {
			get { return innerCollection.Count ; }
		  }

		object IValueConverter.Transform( object key ) 
		  { 
			 return this.WorkingSet[(EntityKey)key];
		  }
		#endregion 
	

		#region IEnumerble Methods 		 
		/// <summary>
		/// The enumerator receives this collection, whose IValueConverter.Transform maps a key to
		/// its DomainObject in the working set.
		/// </summary>
		public IEnumerator GetEnumerator()
		  {
			return new FilteredEnumerator(innerCollection.GetEnumerator(), this);
		  }
		#endregion 

		/// <summary>
		/// Same as CollectionDetails except the QueryNode gets 7 instead of 15.
		/// </summary>
		public string CollectionSummary
	       {
			get 
			  {
	        XmlEntityWriter v = new XmlEntityWriter() ;
				
			v.WriteCollection(this, "collection",new QueryNode(innerCollection.Entity, 7)) ;
			
		    return v.ToString();
			  }
	   }


	   public string CollectionDetails
     {
        get
        {
            XmlEntityWriter v = new XmlEntityWriter();
            v.WriteCollection(this, "collection", new QueryNode(innerCollection.Entity, 15));
            return v.ToString();
        }
     }

	   /// <summary>
	   /// Builds one table: a Guid "id" column plus one column per FilteredLinks attribute, typed
	   /// from its DataKind and Length, and one row per stored key. Classified attributes store
	   /// their value, or DBNull for null; branch selectors and entity relations store the
	   /// referenced object's Id, or DBNull. Other kinds leave the column at its new-row DBNull. An
	   /// attribute named "id", or a dataset that already has a table of this name, makes Add throw
	   /// DuplicateNameException.
	   /// </summary>
	   public void FillDataTable(DataSet dataSet, System.String tableName, QueryNode query)
      {
         System.Data.DataTable table = new System.Data.DataTable(tableName);
         table.Columns.Add(new System.Data.DataColumn("id", typeof(Guid)));

         foreach (AttributeDef attribute in query.FilteredLinks)
         {
            System.Data.DataColumn column = new System.Data.DataColumn(attribute.Name, DataTypeUtil.GetClrType(attribute.DataKind, attribute.Length));
            table.Columns.Add(column);
         }

         foreach (EntityKey key in innerCollection)
         {
            System.Data.DataRow row = table.NewRow();

            row["id"] = key.Id;
            DomainObject obj = WorkingSet[key];

            foreach (AttributeDef attribute in query.FilteredLinks)
            {
               if (attribute is ClassifiedAttribute)
               {
                  Object value = obj.ReadMember(attribute);
                  row[attribute.Name] = value == null ? System.DBNull.Value : value;
               }
               else if (attribute is BranchSelector)
               {
                  EntityKey reference = DomainObject.GetId(obj.Fields[attribute.Name]);
                  row[attribute.Name] = EntityKey.AreEqual(reference, null) ? System.DBNull.Value : (object)reference.Id;
               }
               else if (attribute is EntityRelation)
               {
                  EntityKey reference = DomainObject.GetId(obj.Fields[attribute.Name]);
                  row[attribute.Name] = EntityKey.AreEqual(reference, null) ? System.DBNull.Value : (object)reference.Id;
               }
            }

            table.Rows.Add(row);
         }

         dataSet.Tables.Add(table);
      }
		
   }

	 /// <summary>
	 /// Pairs a form cell with a dirty flag that starts false.
	 /// </summary>
	 public class ItemChange
	 {
		public FormCell State;
		public bool IsDirty = false;
	 }	  		

}
