/*
 * Two Spine bone timelines reuse the translate timeline's frame array, three floats per key (time,
 * x, y), and override Apply to blend scale or shear into a bone. Before the first key they do
 * nothing, past the last key they hold its values, and between keys they interpolate using the
 * earlier key's curve. Scale keys multiply the bone's setup scale; shear keys add to its setup
 * shear.
 */
namespace Spine {
	public class ScaleTimeline : TranslateTimeline {
		public ScaleTimeline (int frameCount) : base(frameCount) {
		}
		
		override public void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];
			if (time >= frames[frames.Length - 3]) { // Time is after last frame.
				bone.scaleX += (bone.data.scaleX * frames[frames.Length - 2] - bone.scaleX) * alpha;
				bone.scaleY += (bone.data.scaleY * frames[frames.Length - 1] - bone.scaleY) * alpha;
				return;
			}

			int i = Animation.binarySearch(frames, time, 3);
			float scaleX = frames[i - 2];
			float scaleY = frames[i - 1];
			float frameTime = frames[i];
			// i indexes the key after time, so i - 3 is the key before; for keys at 0 and 1 and
			// time 0.25, percent = 1 - (0.25 - 1) / (0 - 1) = 0.25, and i / 3 - 1 selects the
			// earlier key's curve.
			float percent = GetCurvePercent(i / 3 - 1, 1 - (time - frameTime) / (frames[i - 3] - frameTime));
			
			// Alpha blends from the current value toward the target: 1 replaces it, 0 leaves it;
			// setup scaleX 2 with an interpolated key of 1.5 gives a target of 3.
			bone.scaleX += (bone.data.scaleX * (scaleX + (frames[i + 1] - scaleX) * percent) - bone.scaleX) * alpha;
			bone.scaleY += (bone.data.scaleY * (scaleY + (frames[i + 2] - scaleY) * percent) - bone.scaleY) * alpha;

		}
	}

	public class ShearTimeline : TranslateTimeline {
		public ShearTimeline (int frameCount) : base(frameCount) {
		}
		
		override public void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];
			if (time >= frames[frames.Length - 3]) { // Time is after last frame.
				bone.shearX += (bone.data.shearX + frames[frames.Length - 2] - bone.shearX) * alpha;
				bone.shearY += (bone.data.shearY + frames[frames.Length - 1] - bone.shearY) * alpha;
				return;
			}

			int i = Animation.binarySearch(frames, time, 3);
			float shearX = frames[i - 2];
			float shearY = frames[i - 1];
			float frameTime = frames[i];
			float percent = GetCurvePercent(i / 3 - 1, 1 - (time - frameTime) / (frames[i - 3] - frameTime));

			// Unlike scale, the interpolated shear is added to the setup shear, so a key of 0
			// means the setup pose.
			bone.shearX += (bone.data.shearX + (shearX + (frames[i + 1] - shearX) * percent) - bone.shearX) * alpha;
			bone.shearY += (bone.data.shearY + (shearY + (frames[i + 2] - shearY) * percent) - bone.shearY) * alpha;

		}
	}
}
