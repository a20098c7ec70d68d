using UnityEngine;

namespace ObveVo
{
    /// <summary>
    /// One clip of the block character: its type, its length in seconds, and for each of the eight
    /// parts (head, body, left leg, right leg, left arm, right arm, whole player, camera) an optional
    /// rotation curve and position curve. An ignored curve leaves that part to outside control.
    /// </summary>
    public class REAnimator
    {
        public AnimatorType type;
        public float time;
        public Curve[] curve = new Curve[8];
        public Curve[] pCurve = new Curve[8];
        public bool[] ignoredCurve = new bool[8];

        /// <summary>
        /// Euler angles or a position over time: keys at times, linear in between, held past the ends.
        /// </summary>
        public class Curve
        {
            public float[] times;
            public Vector3[] values;

            public Vector3 Evaluate(float t)
            {
                if (t <= times[0]) return values[0];
                for (int i = 1; i < times.Length; i++)
                {
                    if (t < times[i])
                        return Vector3.Lerp(values[i - 1], values[i], (t - times[i - 1]) / (times[i] - times[i - 1]));
                }
                return values[values.Length - 1];
            }
        }
    }
}
