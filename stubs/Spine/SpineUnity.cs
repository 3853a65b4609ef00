// Stand-in for the Spine runtime's Unity components (Spine.Unity): a skeleton data asset, and the skeleton components
// (SkeletonRenderer, SkeletonAnimation, SkeletonGraphic) that build a Skeleton and an AnimationState from it, keep
// what is set (animations, skin) and advance the animation state each frame. Nothing is drawn.
using System;
using UnityEngine;

namespace Spine.Unity {
    public class SkeletonDataAsset : ScriptableObject {
        [NonSerialized] SkeletonData skeletonData;

        // No skeleton file is read: the data is blank, named after the asset.
        public SkeletonData GetSkeletonData(bool quiet) {
            if (skeletonData == null) skeletonData = new SkeletonData { name = name };
            return skeletonData;
        }

        // Forgets the loaded data, so the next skeleton built from it loads it again.
        public void Reset() {
            skeletonData = null;
        }
    }

    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    public class SkeletonRenderer : MonoBehaviour {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public bool valid;

        protected SkeletonData BuildData() {
            return skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData { name = string.Empty };
        }

        // Builds the skeleton from the data asset (blank data without one); with overwrite false an existing skeleton stays.
        public virtual void Initialize(bool overwrite) {
            if (valid && !overwrite) return;
            skeleton = new Skeleton(BuildData());
            if (!string.IsNullOrEmpty(initialSkinName)) skeleton.SetSkin(initialSkinName);
            valid = true;
        }

        protected virtual void Awake() {
            if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
            if (GetComponent<MeshFilter>() == null) gameObject.AddComponent<MeshFilter>();
            Initialize(false);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer {
        [NonSerialized] public Spine.AnimationState state;

        public Spine.AnimationState AnimationState {
            get { return state; }
        }

        public override void Initialize(bool overwrite) {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            state = new Spine.AnimationState(skeleton.data);
        }

        protected virtual void Update() {
            if (state != null) state.Update(Time.deltaTime);
        }
    }

    public class SkeletonGraphic : MonoBehaviour {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;

        [NonSerialized] Skeleton skeleton;
        [NonSerialized] Spine.AnimationState state;

        public Skeleton Skeleton {
            get { return skeleton; }
        }

        public SkeletonData SkeletonData {
            get { return skeleton != null ? skeleton.data : null; }
        }

        public Spine.AnimationState AnimationState {
            get { return state; }
        }

        // Builds the skeleton and animation state from the data asset (blank data without one); with overwrite false an
        // existing skeleton stays.
        public void Initialize(bool overwrite) {
            if (skeleton != null && !overwrite) return;
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData { name = string.Empty };
            skeleton = new Skeleton(data);
            if (!string.IsNullOrEmpty(initialSkinName)) skeleton.SetSkin(initialSkinName);
            state = new Spine.AnimationState(data);
        }

        protected virtual void Awake() {
            Initialize(false);
        }

        protected virtual void Update() {
            if (state != null) state.Update(Time.deltaTime);
        }
    }
}
