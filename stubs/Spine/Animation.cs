// Stand-in for the Spine runtime's animations and timelines (Spine): an animation has a name and a duration;
// CurveTimeline and TranslateTimeline are the bases that the game's own ScaleTimeline/ShearTimeline extend.
// Curves between keys are linear here.
namespace Spine {
    public interface Timeline {
        void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);
    }

    public class Animation {
        public string name;
        public float duration;

        public Animation(string name, float duration) {
            this.name = name;
            this.duration = duration;
        }

        public float Duration {
            get { return duration; }
            set { duration = value; }
        }

        // Values hold entries of `step` numbers with the key time first. Answers the index of the first entry whose time
        // is greater than target (never the first entry): the key after target; the key before it is `step` earlier.
        public static int binarySearch(float[] values, float target, int step) {
            int low = 1, high = values.Length / step - 1;
            while (low < high) {
                int mid = (low + high) / 2;
                if (values[mid * step] > target) high = mid;
                else low = mid + 1;
            }
            return low * step;
        }
    }

    public abstract class CurveTimeline : Timeline {
        protected CurveTimeline(int frameCount) {
        }

        // How far between the key frameIndex and the next one, from the linear fraction percent.
        public float GetCurvePercent(int frameIndex, float percent) {
            return percent < 0f ? 0f : (percent > 1f ? 1f : percent);
        }

        public abstract void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);
    }

    // Keys are triples (time, x, y) added to the bone's setup position.
    public class TranslateTimeline : CurveTimeline {
        public int boneIndex;
        public float[] frames;

        public TranslateTimeline(int frameCount) : base(frameCount) {
            frames = new float[frameCount * 3];
        }

        public override void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
            float[] frames = this.frames;
            if (time < frames[0]) return;

            Bone bone = skeleton.bones.Items[boneIndex];
            float x, y;
            if (time >= frames[frames.Length - 3]) {
                x = frames[frames.Length - 2];
                y = frames[frames.Length - 1];
            } else {
                int i = Animation.binarySearch(frames, time, 3);
                float previousX = frames[i - 2];
                float previousY = frames[i - 1];
                float percent = GetCurvePercent(i / 3 - 1, (time - frames[i - 3]) / (frames[i] - frames[i - 3]));
                x = previousX + (frames[i + 1] - previousX) * percent;
                y = previousY + (frames[i + 2] - previousY) * percent;
            }
            bone.x += (bone.data.x + x - bone.x) * alpha;
            bone.y += (bone.data.y + y - bone.y) * alpha;
        }
    }
}
