using System;
using System.Collections;
namespace Zalvifen
{
	/// <summary>
	/// Walks the object graph from RootObject, yielding each reachable object once. The walker is
	/// itself one of the filters, so it skips objects it has already seen.
	/// </summary>
	public class ObjectGraphWalker:IEnumerable,IEnumerator,IFolderFilter
	{

		public int VisitCount=0;
		public CompositeFilter visited	= null;
		public DomainObject RootObject= null;
		public INavigable Navigate= null;
		/// <summary>
		/// Holds flat pairs: each object is followed by the navigation to use from it. Every add or
		/// remove must work on both slots together.
		/// </summary>
		public ArrayList Queue	= null;		
		/// <summary>
		/// Maps an object's identity to its visit index. The value is -1 while the object is queued
		/// but not yet visited.
		/// </summary>
		public Hashtable SeenTable=null;
		public DomainObject Current	= null;

		public ObjectGraphWalker(DomainObject businessObject,INavigable navigate,IFolderFilter predicate)
		{			
			RootObject=businessObject;
			Navigate=navigate;
			// Both the caller's predicate and this walker's seen-check must accept a child before
			// it is queued.
			visited=new CompositeFilter();
			visited.Add(predicate);
			visited.Add(this);
			// Restart must run before any Accepts call, because Accepts reads SeenTable.
			Restart();
		}

		public int Visited
		{
			get{  return VisitCount;}
		}	

		/// <summary>
		/// Rejects anything already visited or already queued. Objects are compared by identity,
		/// not by value.
		/// </summary>
		bool IFolderFilter.Accepts(DomainObject item)
		{
			return (!SeenTable.Contains(new IdentityKey(item)));			
		}

		public DomainObject Current2
		{
			get {return Current;}
		}

		object IEnumerator.Current
		{
			get {return Current;}
		}

		/// <summary>
		/// Clears all state and queues only the root paired with the top-level navigation, so the
		/// walk can be repeated.
		/// </summary>
		public ObjectGraphWalker Restart()
		{
			VisitCount= 0;
			Current	= null;
			SeenTable= new Hashtable();
			Queue = new ArrayList();			
			//logic to add first element to the queue....source and navigation.

			Queue.Add(RootObject);
			Queue.Add(Navigate);
			return this;
		}	

		void IEnumerator.Reset()
		{						
			Restart();			
		}

		/// <summary>
		/// Takes the next pair off the front and numbers the object by visit order. Its children
		/// are inserted at the front, in attribute order, so they are visited before earlier
		/// siblings' queued children.
		/// </summary>
		public bool MoveNext()
		{		
			INavigable list;     //navigate
			int j;
			AggregatingRecord link;
			AggregateAttributeDefinition aggregate;

			if(Queue.Count==0) return false; 
			Current= (DomainObject)Queue[0];
			Queue.RemoveAt(0);//队列的出队列操作
			list= (INavigable)Queue[0];
			Queue.RemoveAt(0);//队列的出队列操作			
			SeenTable[new IdentityKey(Current)]= VisitCount++;
			j=0;
			foreach( AttributeDef attribute in Current.Schema.Attributes )
			{
				if(attribute is AggregatingRecord)    
				{						
					link= attribute as AggregatingRecord;

					try
					{
						// A link is followed only if it has an entry, the navigation continues
						// through it, and the reference is set.
						if(Current.GetEntryFor(link)!=null
							&& list.NavigateTo(link)!=null
							&& Current.Fields.GetReference(link)!=null)
						{
							if(visited.Accepts(Current.Fields.GetReference(link)))
							{	
								// Marked as seen when queued, not when visited, so an object
								// reachable twice is queued only once.
								SeenTable[new IdentityKey(Current.Fields.GetReference(link))]= -1;								
								Queue.Insert(j++, Current.Fields.GetReference(link));
								Queue.Insert(j++, list.NavigateTo(link));
							}
						}
					}
					catch(EntityNotLoadedException)
					{						
						// A reference that cannot be loaded is skipped, and the walk continues
						// with the other attributes.
						continue;
					}

				}
				else if(attribute is AggregateAttributeDefinition)
				{
					aggregate= attribute as AggregateAttributeDefinition;

					// Each member of the collection is queued with the same child navigation.
					if(Current.GetEntryFor(aggregate)!=null
						&& list.NavigateTo(aggregate)!=null )
					{

						foreach(DomainObject related in Current.Collections.GetCollection(aggregate))
						{
							if(visited.Accepts(related))
							{
								SeenTable[new IdentityKey(related)]= -1;
								Queue.Insert(j++, related);
								Queue.Insert(j++, list.NavigateTo(aggregate));
							}
						}
					}
				}			
			}
			return true;
		}

		public IEnumerator GetEnumerator()
		{
			return this;
		}
	}
}
