// Stand-in for the trail renderer plug-in (PigeonCoopToolkit.Effects.Trails): trails keep the points they lay while
// emitting and drop each after its lifetime; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    [System.Serializable]
    public class TrailData
    {
        public float Lifetime = 1;
    }

    public abstract class TrailRenderer_Base : MonoBehaviour
    {
        public TrailData TrailData = new TrailData();
        public bool Emit = true;
        readonly List<Vector3> points = new List<Vector3>();
        readonly List<float> laidAt = new List<float>();

        /// <summary>The points laid and not yet gone, oldest first.</summary>
        public IReadOnlyList<Vector3> Points => points;

        /// <summary>How the laid points drift each second.</summary>
        protected virtual Vector3 Drift => Vector3.zero;

        protected virtual void Update()
        {
            while (laidAt.Count > 0 && Time.time - laidAt[0] > TrailData.Lifetime)
            {
                laidAt.RemoveAt(0);
                points.RemoveAt(0);
            }
            for (int i = 0; i < points.Count; i++) points[i] += Drift * Time.deltaTime;
            if (Emit && TrailData.Lifetime > 0)
            {
                points.Add(transform.position);
                laidAt.Add(Time.time);
            }
        }

        public void Translate(Vector3 t)
        {
            for (int i = 0; i < points.Count; i++) points[i] += t;
        }
    }

    public class SmoothTrail : TrailRenderer_Base { }

    public class SmokePlume : TrailRenderer_Base
    {
        public Vector3 ConstantForce;
        protected override Vector3 Drift => ConstantForce;
    }
}
