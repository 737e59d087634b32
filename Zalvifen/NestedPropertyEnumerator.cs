/*
 * Flattens a chain of collection properties. From the source's top object it reads the first named
 * property as a collection, then reads the next name on each of its items, and so on, yielding the
 * items of the last level. A stack holds one enumerator per level and is full when its size equals
 * the number of path names. Properties are found by reflection on each item's runtime type, and an
 * unknown name throws FormattedException3.
 */
using System;
using System.Collections;
using Zalvifen; 

namespace Zalvifen {
	public class NestedPropertyEnumerator : IEnumerator {
		public PathEnumerable Source=null;
		public Stack Stack=new Stack();
		
		public NestedPropertyEnumerator(PathEnumerable enumerable) {
			Source=enumerable;
			
			object container=Source.Top;
			string propertyName=Source.Paths[0];
			
			Type type=Source.Top.GetType();
			System.Reflection.PropertyInfo pinfo=type.GetProperty(propertyName);
			if(pinfo==null) throw new FormattedException3("unknown property {0}", propertyName);
			
			IEnumerable subEnumerable=(IEnumerable)pinfo.GetValue(container, null);
			Stack.Push(subEnumerable.GetEnumerator());
			Advance();
		}
		/// <summary>
		/// Fills the stack down to one enumerator per path name. An exhausted level is popped and
		/// its parent moves on, and false means the root ran out. With paths A,B where A holds a1
		/// and a2, a1.B holds x and a2.B is empty: the first MoveNext yields x. The next pops,
		/// moves A to a2 and pushes its empty B, which is popped in turn. A then ends and MoveNext
		/// returns false.
		/// </summary>
		public bool Advance() {
			if (Stack.Count==Source.Paths.Length) return true;
			
			if (Stack.Count<=0) return false;
			while (!TopEnumerator.MoveNext()) {
				Stack.Pop();
				if (Stack.Count<=0) return false;
			}
			
			IEnumerator enumerator=TopEnumerator;
			
			object container=enumerator.Current;
			string propertyName=Source.Paths[Stack.Count];
			
			Type type=container.GetType();
			System.Reflection.PropertyInfo pinfo=type.GetProperty(propertyName);
			if(pinfo==null) throw new FormattedException3("unknown property {0}", propertyName);
			
			IEnumerable subEnumerable=(IEnumerable)pinfo.GetValue(container, null);
			Stack.Push(subEnumerable.GetEnumerator());
			
			return Advance();
		}

		public object Current {
			get {
				return TopEnumerator.Current; 
			}
		}

		public IEnumerator TopEnumerator {
			get {
				return (IEnumerator)Stack.Peek();
			}
		}

		public bool MoveNext() {	
			while (true) {
				IEnumerator enumerator=TopEnumerator;
				// The newest bottom enumerator is unpositioned after Advance, so it is moved
				// before Current is read.
				if (enumerator.MoveNext()) return true;
				
				Stack.Pop();
				if (!Advance()) return false;
			}
		}
		
		/// <summary>
		/// Keeps only the root enumerator, rewinds it, then rebuilds the lower levels.
		/// </summary>
		public void Reset() {
			while (Stack.Count>1) Stack.Pop();
			TopEnumerator.Reset();
			Advance();
		}
	}
}
