// Stand-in for EnhancedScroller's cell view base (EnhancedUI.EnhancedScroller.EnhancedScrollerCellView): a cell knows
// its identifier, the cell and data index the scroller gave it, and whether it is in use.
using System;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller {
    public class EnhancedScrollerCellView : MonoBehaviour {
        public string cellIdentifier;

        [NonSerialized] public int cellIndex;
        [NonSerialized] public int dataIndex;
        [NonSerialized] public bool active;

        // The prefab this cell was made from, so a recycled cell is reused only for the same prefab.
        [NonSerialized] internal EnhancedScrollerCellView sourcePrefab;
    }
}
