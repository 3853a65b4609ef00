/*
 * Takes part in Unity's layout rebuild as a self controller. For each enabled axis it sets its
 * RectTransform's size to the summed preferred size of its measurables plus padding. In both
 * passes it then pins anchoredPosition to targetAnchorPosition. The property setters and OnEnable
 * call SetDirty to mark a rebuild, and the layout system then calls SetLayoutHorizontal and
 * SetLayoutVertical. ExecuteInEditMode also runs this in the editor.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lanretor.UI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof (RectTransform))]
    public class UIPositionFitter : UIBehaviour, ILayoutSelfController
    {
        public Vector2 targetAnchorPosition = Vector2.zero;
        
        /// <summary>
        /// Each entry needs an ILayoutElement on itself or a child, because the first one found is
        /// measured.
        /// </summary>
        public List<GameObject> measurables;
        
        [SerializeField]
        protected bool m_recalculateWidth;
        public float horizontalPadding;
        
        [SerializeField]
        protected bool m_recalculateHeight;
        public float verticalPadding;

        private RectTransform myRectTransform;
        
        public bool CalculateWidth
        {
            get { return m_recalculateWidth; }
            set
            {
                m_recalculateWidth = value;
                SetDirty();
            }
        }

        public bool CalculateHeight
        {
            get { return m_recalculateHeight; }
            set
            {
                m_recalculateHeight = value;
                SetDirty();
            }
        }

        protected override void Awake()
        {
            myRectTransform = transform as RectTransform;
        }

        private void HandleSelfFittingAlongAxis(int axis)
        {
            // Axis 0 is width and axis 1 is height, matching sizeDelta's indices.
            bool recalculate = axis == 0 ? m_recalculateWidth : m_recalculateHeight;
            if (!recalculate)
            {
                return;
            }

            float total = 0;
            foreach (GameObject go in measurables)
            {
                ILayoutElement layoutElement = go.GetComponentInChildren<ILayoutElement>();
                
                total += axis == 0 ? layoutElement.preferredWidth : layoutElement.preferredHeight;
            }
            
            float padding = axis == 0 ? horizontalPadding : verticalPadding;

            Vector2 sizeDelta = myRectTransform.sizeDelta;
            // For example, preferred widths of 40 and 60 with a horizontalPadding of 10 give
            // sizeDelta.x = 110. That equals the width only when the horizontal anchors coincide.
            sizeDelta[axis] = padding + total;
            myRectTransform.sizeDelta = sizeDelta;
        }

        public void SetLayoutHorizontal()
        {
            // Fetched again here so the field is set whether or not Awake has run.
            myRectTransform = transform as RectTransform;
            HandleSelfFittingAlongAxis(0);
            // Both layout passes write the same anchored position.
            myRectTransform.anchoredPosition = targetAnchorPosition;
        }

        public void SetLayoutVertical()
        {
            myRectTransform = transform as RectTransform;
            HandleSelfFittingAlongAxis(1);	
            myRectTransform.anchoredPosition = targetAnchorPosition;
        }

        protected void SetDirty()
        {
            // IsActive is false for a disabled component or an inactive object; no rebuild is
            // marked then.
            if (!IsActive())
            {
                return;
            }
            
            myRectTransform = transform as RectTransform;
            LayoutRebuilder.MarkLayoutForRebuild(myRectTransform);
        }

        protected override void OnEnable()
        {
            SetDirty();
        }

        protected override void OnDisable()
        {

        }
    }
}
