// Stand-in for the Spine runtime's animation state (Spine.AnimationState, TrackEntry): each track plays its current
// animation and then the ones queued after it. Time is advanced by Update (the skeleton components call it each
// frame); a non-looping entry completes after its animation's duration (IsComplete, Complete), a looping one raises
// Complete at the end of every loop; a queued entry starts once the current one has played for its delay (a delay of
// zero or less counts from the end of the current animation).
using System;
using System.Collections.Generic;

namespace Spine {
    public class TrackEntry {
        public int TrackIndex;
        public Animation Animation;
        public bool Loop;
        public float Delay;
        public float TrackTime;
        public bool IsComplete;

        public event Action<TrackEntry> Complete;

        internal void RaiseComplete() {
            if (Complete != null) Complete(this);
        }
    }

    public class AnimationState {
        readonly SkeletonData data;
        readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
        readonly Dictionary<int, List<TrackEntry>> queued = new Dictionary<int, List<TrackEntry>>();

        public AnimationState(SkeletonData data) {
            this.data = data;
        }

        public TrackEntry GetCurrent(int trackIndex) {
            TrackEntry entry;
            return current.TryGetValue(trackIndex, out entry) ? entry : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
            return SetAnimation(trackIndex, data.FindAnimation(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop) {
            if (animation == null) throw new ArgumentNullException("animation");
            queued.Remove(trackIndex);
            TrackEntry entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
            current[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
            Animation animation = data.FindAnimation(animationName);
            TrackEntry entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop, Delay = delay };
            if (GetCurrent(trackIndex) == null) {
                current[trackIndex] = entry;
                return entry;
            }
            List<TrackEntry> list;
            if (!queued.TryGetValue(trackIndex, out list)) queued[trackIndex] = list = new List<TrackEntry>();
            list.Add(entry);
            return entry;
        }

        public void Update(float delta) {
            foreach (int track in new List<int>(current.Keys)) {
                TrackEntry entry = current[track];
                float before = entry.TrackTime;
                entry.TrackTime += delta;
                float duration = entry.Animation.duration;
                if (entry.Loop) {
                    if (duration > 0f && Math.Floor(entry.TrackTime / duration) > Math.Floor(before / duration)) entry.RaiseComplete();
                } else if (!entry.IsComplete && entry.TrackTime >= duration) {
                    entry.IsComplete = true;
                    entry.RaiseComplete();
                }

                List<TrackEntry> list;
                if (queued.TryGetValue(track, out list) && list.Count > 0) {
                    TrackEntry next = list[0];
                    float startAt = next.Delay > 0f ? next.Delay : duration + next.Delay;
                    if (entry.TrackTime >= startAt) {
                        list.RemoveAt(0);
                        next.TrackTime = entry.TrackTime - startAt;
                        current[track] = next;
                    }
                }
            }
        }
    }
}
