using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Bribedex
{
    public static class Getters
    {
        /// <summary>
        /// Logs an error with obj as context when the component is missing, but still returns null,
        /// so callers must handle null.
        /// </summary>
        public static T GetSafeComponent<T>(this GameObject obj) where T : MonoBehaviour
        {
            var component = obj.GetComponent<T>();
            // Unity's overloaded equality also treats destroyed components as null.
            if (component == null)
            {
                Debug.LogError("Expected to find component of type " + typeof(T).ToString() + " but found none", obj);
            }

            return component;
        }

        public static T GetSafeComponentInChildren<T>(this GameObject obj) where T : MonoBehaviour
        {
            var component = obj.GetComponentInChildren<T>();
            if (component == null)
            {
                Debug.LogError("Expected to find child component of type " + typeof(T).ToString() + " but found none", obj);
            }

            return component;
        }
        
        ///<summary>
        /// Gets an element based on its index from a list.  Optional reuseLimit argument, which is useful for pools.
        /// If the index is too large, it adds new elements to the back until it reaches the desired index.
        /// 
        ///</summary>
        //reuseLimit is to specificy how many elements to reuse
        public static T GetElement<T>(List<T> collection, int index, int reuseLimit = 0) where T : new()
        {
            //check to see whether we want to return elements closer to the start if it goes over the number
            //order is 0 1 2 3 0 1 2 3

            int listIndex;
            // With limit 0 the list grows to index + 1. With a limit it wraps: limit 4 maps
            // indexes 0 to 7 onto 0 1 2 3 0 1 2 3, so the list stays at 4 entries.
            if (reuseLimit == 0) //don't recycle elements
            {
                listIndex = index;
            }
            else //elements are recycled
            {
                listIndex = index % reuseLimit;
            }
            
            //add elements until we reach the desired index
            while(listIndex + 1 > collection.Count)
            {
                // For value types default(T) is not null and is added as is; for reference types
                // it is null, so a new T() is built.
                T element = default(T);
            	collection.Add(element != null ? element : new T());
            }

            return collection[listIndex];
        }
    }
	    /// <summary>
	    /// Per-thread random source used for shuffling.
	    /// </summary>
	    
	    public static class ThreadSafeRandom
	    {
	        /// <summary>
	        /// Each thread gets its own Random; the getter creates it lazily per thread.
	        /// </summary>
	        [System.ThreadStatic]
	        private static System.Random Local;
	
	        public static System.Random ThisThreadsRandom
	        {
	            // Mixing the thread id into the seed gives threads that start in the same tick
	            // different sequences.
	            get { return Local ?? (Local = new System.Random(System.Environment.TickCount * 31 + System.Threading.Thread.CurrentThread.ManagedThreadId)); }
	        }
	    }
	
	    public static class Extensions
	    {
	        /// <summary>
	        /// Fisher–Yates: each position, from the end, swaps with a random index at or below it,
	        /// giving every order an equal chance. Lists of 0 or 1 items stay unchanged.
	        /// </summary>
	        public static void Shuffle<T>(this IList<T> list)
	        {
	            var count = list.Count;
	            while (count > 1)
	            {
	                count--;
	                // Next(count + 1) returns 0 to count inclusive, so an item may stay in place.
	                var next = ThreadSafeRandom.ThisThreadsRandom.Next(count + 1);
	                var value = list[next];
	                list[next] = list[count];
	                list[count] = value;
	            }
	        }
	    }
}
