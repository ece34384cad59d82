using System.Collections.Generic;
using System.Linq;
using Unity.Mathematics;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fennelia.Utilities
{
    /// <summary>
    /// A 3D implementation of a Catmull Rom Spline which will interpolate a list of key points.
    /// This structure supports serialization of all values.
    /// </summary>
    [System.Serializable]
    public struct CatmullRomSpline3D
    {
        /// <summary>
        /// Only the key points and resolution are serialized. The derived fields and _isCreated are
        /// private without SerializeField, so Unity restores them as null, zero or false.
        /// </summary>
        [SerializeField] private float3[] _keyPoints;
        [SerializeField] private float _resolution;

        private float3[] _splinePoints;
        private float _tStep;
        private float _worldLength;

        /// <summary>
        /// Set only by the constructor, so default(CatmullRomSpline3D) reports false, and so does
        /// an instance restored by Unity serialization.
        /// </summary>
        public bool IsCreated => _isCreated;
        private bool _isCreated;

        /// <summary>
        /// Creates a spline with default values for the internal spline points to be calculated during the first call
        /// to any read-only function call such as Evaluate() or GetDirection().
        /// </summary>
        /// <param name="points">The key points to interpolate from.</param>
        /// <param name="resolution">Higher resolution values will generate a higher amount of internal
        /// points to interpolate.</param>
        public CatmullRomSpline3D(IEnumerable<float3> points, float resolution)
        {
            // ToArray copies, so later changes to the source sequence don't affect the spline.
            _keyPoints = points.ToArray();
            _resolution = resolution;

            // A struct constructor cannot call an instance method until every field is assigned,
            // hence these defaults before TryRecalculate.
            _splinePoints = null;
            _tStep = 0;
            _worldLength = 0;

            _isCreated = true;

            TryRecalculate();
        }

        private void TryRecalculate()
        {
            // A non-null point array marks the derived values as current. This mutates the struct,
            // so a call on a copy, such as a readonly field, recomputes into that copy each time.
            if (_splinePoints != null) { return; }

            _splinePoints = CatmullRomSplineHelper.Recalculate(
                _keyPoints, _resolution, PointOnCurve, GetDistance,
                out _tStep, out _worldLength);
        }

        /// <summary>
        /// The length of the amount of key points in the spline.
        /// </summary>
        public int length => _keyPoints?.Length ?? 0;
        
        /// <summary>
        /// The calculated world length of the spline, determined by summing the distances between internal points.
        /// </summary>
        public float worldLength
        {
            get
            {
                TryRecalculate();
                return _worldLength;
            }
        }

        /// <summary>
        /// Evaluate the spline given time between 0:1.
        /// </summary>
        /// <param name="time">Time between 0:1 for the first key point and last key point repsectively.</param>
        /// <returns>The position of the spline at time T.</returns>
        public float3 Evaluate(float time)
        {
            TryRecalculate();
            return CatmullRomSplineHelper.Evaluate(_splinePoints, _tStep, time);
        }

        /// <summary>
        /// Evaluates the tangent/direction on a key point at T.
        /// </summary>
        /// <param name="time">Time between 0:1 for the first key point and last key point repsectively.</param>
        /// <returns>The unit direction of the spline at time T.</returns>
        public float3 GetDirection(float time)
        {
            TryRecalculate();
            return CatmullRomSplineHelper.GetDirection(_splinePoints, time);
        }

        private static float3 PointOnCurve(float3 p0, float3 p1, float3 p2, float3 p3, float t)
        {
            // The powers of t are computed once and shared by all three components; for t = 0.5
            // they are 0.25 and 0.125.
            var tSquared = t * t;
            var tCubed = tSquared * t;
            return new float3(
                CatmullRomSplineHelper.CalculatePoint(p0.x, p1.x, p2.x, p3.x, t, tSquared, tCubed),
                CatmullRomSplineHelper.CalculatePoint(p0.y, p1.y, p2.y, p3.y, t, tSquared, tCubed),
                CatmullRomSplineHelper.CalculatePoint(p0.z, p1.z, p2.z, p3.z, t, tSquared, tCubed));
        }

        /// <summary>
        /// Straight-line distance between two points, given to the helper when it measures the
        /// spline.
        /// </summary>
        private static float GetDistance(float3 p0, float3 p1)
        {
            return math.distance(p0, p1);
        }
    }
}
