// Stand-in for UnityEngine.AnimationCurve and Keyframe: Hermite curves through keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { keyList.AddRange(keys); keyList.Sort((a, b) => a.time.CompareTo(b.time)); }

        public int length { get { return keyList.Count; } }

        public Keyframe this[int index] { get { return keyList[index]; } }

        public int AddKey(Keyframe key)
        {
            // Here a key whose time is already in the curve is inserted after the existing key.
            // Unity's AddKey adds nothing in that case and returns -1.
            int i = keyList.FindIndex(k => k.time > key.time);
            if (i < 0) i = keyList.Count;
            keyList.Insert(i, key);
            return i;
        }

        public float Evaluate(float t)
        {
            if (keyList.Count == 0) return 0f;
            if (t <= keyList[0].time) return keyList[0].value;
            Keyframe last = keyList[keyList.Count - 1];
            if (t >= last.time) return last.value;
            int i = keyList.FindIndex(k => k.time > t);
            Keyframe a = keyList[i - 1], b = keyList[i];
            float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
                 + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // Here equal start and end times divide by zero, which gives infinite or NaN tangents.
            // Unity's Linear returns a one-key curve in that case.
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}
