// Stand-in for UnityEngine.AnimationCurve: keys in time order, evaluated by Hermite interpolation as Unity does.
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationCurve {
		List<Keyframe> keyList = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys {
			get { return keyList.ToArray(); }
			set {
				keyList = new List<Keyframe>(value ?? new Keyframe[0]);
				keyList.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		// Adds the key in time order and returns its index, or -1 when a key has that time already.
		public int AddKey(Keyframe key) {
			int index = 0;
			while (index < keyList.Count && keyList[index].time < key.time) index++;
			if (index < keyList.Count && keyList[index].time == key.time) return -1;
			keyList.Insert(index, key);
			return index;
		}

		// Adds a key whose tangents are smoothed: the mean of the slopes to its neighbours.
		public int AddKey(float time, float value) {
			int index = AddKey(new Keyframe(time, value));
			if (index < 0) return index;
			float slope = 0f;
			int slopes = 0;
			if (index > 0) {
				Keyframe before = keyList[index - 1];
				slope += (value - before.value) / (time - before.time);
				slopes++;
			}
			if (index < keyList.Count - 1) {
				Keyframe after = keyList[index + 1];
				slope += (after.value - value) / (after.time - time);
				slopes++;
			}
			if (slopes > 0) keyList[index] = new Keyframe(time, value, slope / slopes, slope / slopes);
			return index;
		}

		// Before the first key and after the last the curve holds their values; an empty curve is 0.
		public float Evaluate(float time) {
			int count = keyList.Count;
			if (count == 0) return 0f;
			if (time <= keyList[0].time) return keyList[0].value;
			if (time >= keyList[count - 1].time) return keyList[count - 1].value;
			int i = 0;
			while (keyList[i + 1].time < time) i++;
			Keyframe k0 = keyList[i];
			Keyframe k1 = keyList[i + 1];
			float dt = k1.time - k0.time;
			float m0 = k0.outTangent * dt;
			float m1 = k1.inTangent * dt;
			// An infinite tangent makes a step: the value holds until the next key.
			if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value;
			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0
				+ (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
		}
	}
}
