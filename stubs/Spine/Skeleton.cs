// Stand-in for the Spine runtime's skeleton model (Spine): skeleton data, bones and skins keep what is set. No skeleton
// file is read headless: a skeleton's data is blank, and any animation asked for by name is found, lasting one second.
using System.Collections;
using System.Collections.Generic;

namespace Spine {
    public class ExposedList<T> : IEnumerable<T> {
        public T[] Items;
        public int Count;

        public ExposedList() : this(4) {
        }

        public ExposedList(int capacity) {
            Items = new T[capacity > 0 ? capacity : 4];
        }

        public void Add(T item) {
            if (Count == Items.Length) System.Array.Resize(ref Items, Items.Length * 2);
            Items[Count++] = item;
        }

        public IEnumerator<T> GetEnumerator() {
            for (int i = 0; i < Count; i++) yield return Items[i];
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }

    public class BoneData {
        public string name;
        public float x, y;
        public float scaleX = 1, scaleY = 1;
        public float shearX, shearY;

        public BoneData(string name) {
            this.name = name;
        }
    }

    public class Bone {
        public BoneData data;
        public float x, y;
        public float scaleX, scaleY;
        public float shearX, shearY;

        public Bone(BoneData data) {
            this.data = data;
            SetToSetupPose();
        }

        public void SetToSetupPose() {
            x = data.x;
            y = data.y;
            scaleX = data.scaleX;
            scaleY = data.scaleY;
            shearX = data.shearX;
            shearY = data.shearY;
        }
    }

    public class Event {
        public string name;
        public float time;
    }

    public class SkeletonData {
        public string name;
        public ExposedList<BoneData> bones = new ExposedList<BoneData>();
        public ExposedList<Animation> animations = new ExposedList<Animation>();

        // The animation of that name; one is made (lasting one second) when the data has none yet.
        public Animation FindAnimation(string animationName) {
            foreach (Animation animation in animations) if (animation.name == animationName) return animation;
            Animation made = new Animation(animationName, 1f);
            animations.Add(made);
            return made;
        }
    }

    public class Skeleton {
        public SkeletonData data;
        public ExposedList<Bone> bones = new ExposedList<Bone>();
        public string skinName;

        public Skeleton(SkeletonData data) {
            this.data = data;
            foreach (BoneData boneData in data.bones) bones.Add(new Bone(boneData));
        }

        public void SetSkin(string skinName) {
            this.skinName = skinName;
        }

        public void SetToSetupPose() {
            foreach (Bone bone in bones) bone.SetToSetupPose();
        }
    }
}
