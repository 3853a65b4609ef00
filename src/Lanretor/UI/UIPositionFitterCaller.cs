using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Lanretor.UI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof (RectTransform))]
    //Used to allow an object with a horizontal layout to set the layout of a subobject (which will call the particular UIPositionFitter functions)
    public class UIPositionFitterCaller : UIBehaviour, ILayoutSelfController
    {
        /// <summary>
        /// Layout passes reaching this object are forwarded to the assigned fitter; with none set
        /// they do nothing.
        /// </summary>
        public UIPositionFitter parent; //set in the editor
        
        /// <summary>
        /// The fitter then applies its own size and position, not this object's.
        /// </summary>
        public void SetLayoutHorizontal()
        {
            if (parent != null) parent.SetLayoutHorizontal();
        }

        public void SetLayoutVertical()
        {
            if (parent != null) parent.SetLayoutVertical();
        }
        
    }

    
}
