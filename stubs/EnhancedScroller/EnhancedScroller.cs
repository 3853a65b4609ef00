// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller.EnhancedScroller): a list laid out along one axis of its
// ScrollRect's content. It asks its delegate for the number of cells, their sizes and their cell views (made from a
// prefab with GetCellView, reused after recycling), keeps every cell in place (nothing is culled headless), jumps
// (at once or tweened), snaps the cell under the watch offset, and tells its delegates. A move of the content that it
// did not make (a drag) counts as scrolling; when the content rests again scrolling ends and, with snapping on, it snaps.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller {
    public class EnhancedScroller : MonoBehaviour {
        public enum ScrollDirectionEnum {
            Vertical,
            Horizontal
        }

        public enum TweenType {
            immediate,
            linear,
            easeInQuad,
            easeOutQuad,
            easeInOutQuad,
            easeInCubic,
            easeOutCubic,
            easeInOutCubic,
            easeInSine,
            easeOutSine,
            easeInOutSine
        }

        public ScrollDirectionEnum scrollDirection;
        public float spacing;
        public bool snapping;
        public float snapWatchOffset;
        public float snapJumpToOffset;
        public float snapCellCenterOffset;
        public bool snapUseCellSpacing;
        public TweenType snapTweenType;
        public float snapTweenTime;

        public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
        public CellViewWillRecycleDelegate cellViewWillRecycle;
        public ScrollerSnappedDelegate scrollerSnapped;
        public ScrollerScrollingChangedDelegate scrollerScrollingChanged;

        IEnhancedScrollerDelegate scrollerDelegate;
        bool reloadPending;
        readonly List<EnhancedScrollerCellView> activeCells = new List<EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> recycledCells = new List<EnhancedScrollerCellView>();
        float[] cellStarts = new float[0];
        float[] cellSizes = new float[0];
        float totalSize;

        float lastPosition;
        bool isScrolling;

        bool tweening;
        float tweenFrom, tweenTo, tweenDuration, tweenElapsed;
        TweenType tweenKind;
        Action tweenComplete;

        public IEnhancedScrollerDelegate Delegate {
            get { return scrollerDelegate; }
            set {
                scrollerDelegate = value;
                reloadPending = true;
            }
        }

        public int NumberOfCells {
            get { return scrollerDelegate != null ? scrollerDelegate.GetNumberOfCells(this) : 0; }
        }

        public ScrollRect ScrollRect {
            get {
                ScrollRect scrollRect = GetComponent<ScrollRect>();
                if (scrollRect == null) scrollRect = gameObject.AddComponent<ScrollRect>();
                return scrollRect;
            }
        }

        public Vector2 Velocity {
            get { return ScrollRect.velocity; }
            set { ScrollRect.velocity = value; }
        }

        // The length that can be scrolled: the list's length less what the view shows.
        float ScrollSize {
            get { return Math.Max(0f, totalSize - ViewSize); }
        }

        float ViewSize {
            get {
                RectTransform view = ScrollRect.transform as RectTransform;
                if (view == null) return 0f;
                return scrollDirection == ScrollDirectionEnum.Vertical ? view.rect.height : view.rect.width;
            }
        }

        RectTransform Container {
            get {
                ScrollRect scrollRect = ScrollRect;
                if (scrollRect.content == null) {
                    GameObject container = new GameObject("Container", typeof(RectTransform));
                    container.transform.SetParent(scrollRect.transform, false);
                    scrollRect.content = (RectTransform)container.transform;
                }
                return scrollRect.content;
            }
        }

        float Clamp(float position) {
            return Math.Min(Math.Max(position, 0f), ScrollSize);
        }

        float ReadPosition() {
            Vector2 p = Container.anchoredPosition;
            return scrollDirection == ScrollDirectionEnum.Vertical ? p.y : -p.x;
        }

        void WritePosition(float position) {
            RectTransform container = Container;
            Vector2 p = container.anchoredPosition;
            container.anchoredPosition = scrollDirection == ScrollDirectionEnum.Vertical ? new Vector2(p.x, position) : new Vector2(-position, p.y);
            lastPosition = position;
        }

        public void ReloadData(float scrollPositionFactor = 0) {
            reloadPending = false;
            tweening = false;
            RecycleAllActive();
            int count = NumberOfCells;
            cellStarts = new float[count];
            cellSizes = new float[count];
            float offset = 0f;
            for (int i = 0; i < count; i++) {
                cellSizes[i] = Math.Max(0f, scrollerDelegate.GetCellViewSize(this, i));
                cellStarts[i] = offset;
                offset += cellSizes[i] + (i < count - 1 ? spacing : 0f);
            }
            totalSize = offset;

            RectTransform container = Container;
            container.sizeDelta = scrollDirection == ScrollDirectionEnum.Vertical ? new Vector2(container.sizeDelta.x, totalSize) : new Vector2(totalSize, container.sizeDelta.y);

            for (int i = 0; i < count; i++) {
                // Cell and data index are always equal here because this stub has no looping,
                // unlike EnhancedScroller, where a looped list gives them different values.
                EnhancedScrollerCellView cell = scrollerDelegate.GetCellView(this, i, i);
                if (cell == null) continue;
                cell.cellIndex = i;
                cell.dataIndex = i;
                cell.active = true;
                if (cell.transform.parent != container) cell.transform.SetParent(container, false);
                cell.transform.SetSiblingIndex(activeCells.Count);
                RectTransform rt = cell.transform as RectTransform;
                if (rt != null) rt.anchoredPosition = scrollDirection == ScrollDirectionEnum.Vertical ? new Vector2(0f, -cellStarts[i]) : new Vector2(cellStarts[i], 0f);
                activeCells.Add(cell);
                if (cellViewVisibilityChanged != null) cellViewVisibilityChanged(cell);
            }

            WritePosition(Clamp(scrollPositionFactor * ScrollSize));
        }

        // A cell made from the prefab: a recycled one of the same kind if there is one, else a new copy under the container.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab) {
            EnhancedScrollerCellView cell = null;
            for (int i = 0; i < recycledCells.Count; i++) {
                EnhancedScrollerCellView candidate = recycledCells[i];
                if (candidate == null) continue;
                bool same = candidate.sourcePrefab == cellPrefab
                    || (!string.IsNullOrEmpty(cellPrefab.cellIdentifier) && candidate.cellIdentifier == cellPrefab.cellIdentifier);
                if (same) {
                    cell = candidate;
                    recycledCells.RemoveAt(i);
                    break;
                }
            }
            if (cell == null) {
                cell = Instantiate<EnhancedScrollerCellView>(cellPrefab, Container);
                cell.sourcePrefab = cellPrefab;
            }
            cell.gameObject.SetActive(true);
            return cell;
        }

        void RecycleAllActive() {
            List<EnhancedScrollerCellView> cells = new List<EnhancedScrollerCellView>(activeCells);
            activeCells.Clear();
            foreach (EnhancedScrollerCellView cell in cells) {
                if (cell == null) continue;
                if (cellViewWillRecycle != null) cellViewWillRecycle(cell);
                cell.active = false;
                cell.gameObject.SetActive(false);
                recycledCells.Add(cell);
                if (cellViewVisibilityChanged != null) cellViewVisibilityChanged(cell);
            }
        }

        // Recycles every cell and destroys them; the list is built again on the next frame or jump.
        public void ClearAll() {
            tweening = false;
            RecycleAllActive();
            foreach (EnhancedScrollerCellView cell in recycledCells) {
                if (cell != null) Destroy(cell.gameObject);
            }
            recycledCells.Clear();
            cellStarts = new float[0];
            cellSizes = new float[0];
            totalSize = 0f;
            reloadPending = true;
        }

        void ReloadIfPending() {
            if (reloadPending && scrollerDelegate != null) ReloadData(0f);
        }

        // Scrolls so that the point cellOffset along the cell (0 its start, 1 its end) sits at scrollerOffset along the
        // view (0 its start, 1 its end).
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0, float cellOffset = 0, bool useSpacing = true, TweenType tweenType = TweenType.immediate, float tweenTime = 0, Action jumpComplete = null) {
            ReloadIfPending();
            if (cellStarts.Length == 0) {
                if (jumpComplete != null) jumpComplete();
                return;
            }
            int index = Math.Min(Math.Max(dataIndex, 0), cellStarts.Length - 1);
            float cellLength = cellSizes[index] + (useSpacing ? spacing : 0f);
            float target = Clamp(cellStarts[index] - scrollerOffset * ViewSize + cellOffset * cellLength);
            ScrollRect.velocity = new Vector2(0f, 0f);
            if (tweenType == TweenType.immediate || tweenTime <= 0f) {
                tweening = false;
                WritePosition(target);
                if (jumpComplete != null) jumpComplete();
                return;
            }
            tweening = true;
            tweenFrom = ReadPosition();
            tweenTo = target;
            tweenDuration = tweenTime;
            tweenElapsed = 0f;
            tweenKind = tweenType;
            tweenComplete = jumpComplete;
        }

        // Centres on the cell under the watch offset and tells scrollerSnapped once there.
        public void Snap() {
            ReloadIfPending();
            if (cellStarts.Length == 0) return;
            float watch = ReadPosition() + snapWatchOffset * ViewSize;
            int index = cellStarts.Length - 1;
            for (int i = 0; i < cellStarts.Length; i++) {
                if (watch < cellStarts[i] + cellSizes[i] + (i < cellStarts.Length - 1 ? spacing : 0f)) {
                    index = i;
                    break;
                }
            }
            JumpToDataIndex(index, snapJumpToOffset, snapCellCenterOffset, snapUseCellSpacing, snapTweenType, snapTweenTime, () => {
                if (scrollerSnapped != null) scrollerSnapped(this, index, index);
            });
        }

        static float Ease(TweenType type, float t) {
            switch (type) {
                case TweenType.easeInQuad: return t * t;
                case TweenType.easeOutQuad: return t * (2f - t);
                case TweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case TweenType.easeInCubic: return t * t * t;
                case TweenType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case TweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
                case TweenType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2.0);
                case TweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2.0);
                case TweenType.easeInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                default: return t;
            }
        }

        void Update() {
            ReloadIfPending();
            if (tweening) {
                tweenElapsed += Time.unscaledDeltaTime;
                float t = Math.Min(1f, tweenElapsed / tweenDuration);
                WritePosition(tweenFrom + (tweenTo - tweenFrom) * Ease(tweenKind, t));
                if (t >= 1f) {
                    tweening = false;
                    Action complete = tweenComplete;
                    tweenComplete = null;
                    if (complete != null) complete();
                }
                return;
            }
            float position = ReadPosition();
            bool moved = Math.Abs(position - lastPosition) > 0.01f;
            lastPosition = position;
            if (moved && !isScrolling) {
                isScrolling = true;
                if (scrollerScrollingChanged != null) scrollerScrollingChanged(this, true);
            } else if (!moved && isScrolling) {
                isScrolling = false;
                if (scrollerScrollingChanged != null) scrollerScrollingChanged(this, false);
                if (snapping) Snap();
            }
        }
    }
}
