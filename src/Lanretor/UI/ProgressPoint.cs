using System;
using UnityEngine;
using UnityEngine.UI;


namespace Lanretor.UI
{
    /// <summary>
    /// A script to move a particular element based on progress (0 - 1), such as a bar icon for progress.
    /// </summary>
    public class ProgressPoint : MonoBehaviour
    {
        //
        // Attributes

        // Exposed
        [SerializeField] 
        private RectTransform toPosition;
        
        [SerializeField]
        protected Vector2 startPoint;
        
        [SerializeField]
        protected Vector2 endPoint;

        [Range(0f, 1f)] public float progress;

        //
        // Methods

		
        public virtual void SetProgress(float progress)
        {
            progress = Mathf.Clamp(progress, 0f, 1f);

            // Linear between the two points: start (0,0), end (200,0) and progress 0.25 give
            // (50,0), in anchored coordinates.
            Vector2 newPosition = Vector2.Lerp(startPoint, endPoint, progress);

            toPosition.anchoredPosition = newPosition;
        }
        
               
        // Use this for initialization
        void Start ()
        {
            
        }
    }
}
