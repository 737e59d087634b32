/*
 * Runs one or more query plans page by page against a workspace built from the first plan's
 * schema, passing each page to LoadCompleted handlers. Load walks the plans in order and continues
 * each one from the last record of the previous page. A plan ends at its first empty page. The
 * whole load stops early when AutoLoad is off or MaxItems is exceeded. In those cases handlers
 * receive a null page as the end signal.
 */
namespace Zalvifen
{
    using System;
    using System.Collections;
    using System.Drawing.Design;
    using System.Windows.Forms;
	using System.Web;
    using System.Web.UI;
    	using System.Xml.Serialization;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;
	
	
	public class PagedLoader
	{
				
		

		public const int NoPage = -1;


		public ModelWorkspace Loader;
		

		public bool CancelRequested = false;

		/// <summary>
		/// Event delegate when executing the query in the background
		/// </summary>
		public CollectionChangedHandler LoadCompletedHandlers = null;
		
		public System.Collections.ArrayList Queries = new System.Collections.ArrayList();

		
		public AsyncLoadGrid GridSource = null;

		public int MaxItems = -1;
		public bool AutoLoadEnabled = true;
		public PagedLoader(AsyncLoadGrid pimGrid,  int pageSize)
		{
			QueryPlan qp = pimGrid.CreateQuery();
			qp.PageSize = pageSize;
			this.GridSource = pimGrid;
			Loader = new ModelWorkspace (qp.Schema);
			Queries.Add(qp);

		}
		public PagedLoader(AsyncLoadGrid pimGrid, QueryPlan[] qp,  int pageSize)
		{
			// With a null or empty array, the grid's default query is used, as in the single-query
			// constructor.
			if (qp == null || qp.Length == 0) 
			{
				qp = new[] {pimGrid.CreateQuery()};
				qp[0].PageSize = pageSize;
				this.Queries.Add(qp[0]);
				this.Loader = new ModelWorkspace (qp[0].Schema);
				
			}
			else
			{
				for (int x = 0; x < qp.Length; x++)
				{
				qp[x].PageSize = pageSize;
				this.Queries.Add(qp[x]);
				}
				// The workspace is built from the first plan's schema only, and all plans run
				// against it.
				Loader = new ModelWorkspace (qp[0].Schema);
			}
			this.GridSource = pimGrid;

		}
		

		public	 void SetMaxItems(int maxItems)
		{
			this.MaxItems = maxItems;
		}
		
		public bool AutoLoad
		{
			get
			{
				return AutoLoadEnabled;
			}
			set
			{
			 AutoLoadEnabled = value;
			}
		}

		public bool Cancelled
		{
			get
			{
				return CancelRequested;
			}
			set
			{
				CancelRequested = value;
			}
		}
		
		public AsyncLoadGrid Grid
		{
			get
			{
				return GridSource;
			}
		}


		/// <summary>
		/// Event raised when a page of results has been fetched
		/// </summary>
		public event CollectionChangedHandler LoadCompleted
		{
			// Synchronized makes add and remove lock on this instance, so concurrent subscribe and
			// unsubscribe calls are serialized.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.LoadCompletedHandlers += value; 
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.LoadCompletedHandlers -= value; 
			}
		}
		
		public virtual void OnPageLoaded(WorkingCollectionBase page)
		{
			if (LoadCompletedHandlers!=null)
				LoadCompletedHandlers(this, page);
		}

		public virtual void Load()
		{
			int loaded = 0,total =0;
			
			TraceHub.LogInfo(this, "Loading");

			Boolean isLast = false;

			for(int i = 0; i<Queries.Count; i++)
			{
				QueryPlan query = (QueryPlan)Queries[i];
				// Only the final plan sends its empty page to handlers, so a multi-plan load
				// signals completion once.
				isLast = (i == Queries.Count-1); 
			DomainObject last=	null;
			do
			{	
				Stopwatch timer = Stopwatch.StartNew();
			
				// AutoLoad is checked before every page; switching it off mid-load sends a null
				// page and returns, skipping the final item-count log.
				if (!AutoLoad)
				{
					OnPageLoaded(null);
					return;
				}
		
				
				// Passes the previous page's last record (null on the first page) so the query
				// resumes after it.
				query.LoadRecord(last);
				GridSource.DisplayMode = LayoutStyle.Grid;
				WorkingCollectionBase page = Loader.Compile(query);
				if (page.Count==0)
				{

					if (AutoLoad && isLast)
						 OnPageLoaded(page);
					break;
				}

				// The total is fetched on the first non-empty page and reused by later plans; it
				// is fetched again only if it came back as 0.
				if (total==0)
				{
					IExtendedHandler provider = Loader.GetModelService();
					total = provider.ExecuteScalar(query);
				}
				if (AutoLoad)
					OnPageLoaded(page);
				
				last = (DomainObject)page[page.Count-1 ];

				loaded +=page.Count;
				// Progress is logged only for full pages.
				if (page.Count == query.PageSize)
					TraceHub.LogInfo(this, "Loading " + loaded+ " of "+ total);
			

				// The check runs after the page is delivered and uses greater-than, so the load
				// can overshoot by up to one page. For example, with MaxItems 100 and PageSize 40,
				// the totals are 40, 80 and 120, and the load stops after 120. MaxItems of 0 or
				// less means no limit.
				if  (MaxItems > 0 && loaded > MaxItems) 
				{
					if (AutoLoad)
					{
						OnPageLoaded(null);
						TraceHub.LogInfo(this, MaxItems+ "  items");
					}
					
					timer.Stop();
					return;
				}

				timer.Stop();
				
			} while (true);   
			}

			TraceHub.LogInfo(this, loaded + "  items");
		}

	}
}
