/*
 * Holds static touch state shared by every caller: a global on/off switch, the draggable being
 * touched, and an optional whitelist of categories.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lanretor.Touch
{
	/// <summary>
	///  Handles the managing of touch-based interactions.
	/// </summary>
	/// 
	public class TouchManager : MonoBehaviour
	{
		//
		// Attributes

		private static bool allowTouch = false;
		public static Draggable currentTouch;
		
		// Category checking
		private static List<string> categories = new List<string>();
		
		//
		// Touch states

        public static bool AllowTouches {
		    get {
		        	return allowTouch;
		    }
        }
		
		public static void SetTouchEnabled (bool enabled)
		{
			allowTouch = enabled;
			
			// Turning touches off also cancels the current drag, so it does not stay held while
			// input is blocked.
			if (!enabled && currentTouch != null) 
            {
                currentTouch.CancelTouch();
			}
		}

		/// <summary>
		/// An empty list means no filtering. After AddEnabledCategory("a"), only "a" passes, and
		/// ClearCategories returns to allowing everything.
		/// </summary>
		public static bool AllowCategoryTouch(string category)
		{
			// Check if we have any categories
			if (categories.Count == 0)
			{
				return true;
			}

			return categories.Contains(category);
		}

		public static void AddEnabledCategory(string category)
		{
			categories.Add(category);
		}

		public static void ClearCategories()
		{
			categories.Clear();
		}
	}
}
