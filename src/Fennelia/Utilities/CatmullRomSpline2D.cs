using System.Collections.Generic;
using System.Linq;
using Unity.Mathematics;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fennelia.Utilities
{
    /// <summary>
    /// A 2D implementation of a Catmull Rom Spline which will interpolate a list of key points.
    /// This structure supports serialization of all values.
    /// </summary>
    [System.Serializable]
    public struct CatmullRomSpline2D
    {
        /// <summary>
        /// Only the key points and resolution are serialized. The derived fields below are private
        /// without SerializeField, so Unity restores them as null or zero and the first read
        /// recomputes them.
        /// </summary>
        [SerializeField] private float2[] _keyPoints;
        [SerializeField] private float _resolution;

        private float2[] _splinePoints;
        private float _tStep;
        private float _worldLength;

        /// <summary>
        /// Creates a spline with default values for the internal spline points to be calculated during the first call
        /// to any read-only function call such as Evaluate() or GetDirection().
        /// </summary>
        /// <param name="points">The key points to interpolate from.</param>
        /// <param name="resolution">Higher resolution values will generate a higher amount of internal
        /// points to interpolate.</param>
        public CatmullRomSpline2D(IEnumerable<float2> points, float resolution)
        {
            // ToArray copies, so later changes to the source sequence don't affect the spline.
            _keyPoints = points.ToArray();
            _resolution = resolution;

            // A struct constructor cannot call an instance method until every field is assigned,
            // hence these defaults before TryRecalculate.
            _splinePoints = null;
            _tStep = 0;
            _worldLength = 0;

            TryRecalculate();
        }

        private void TryRecalculate()
        {
            // A non-null point array marks the derived values as current. This mutates the struct,
            // so a call on a copy, such as a readonly field, recomputes into that copy each time.
            if (_splinePoints != null) { return; }

            _splinePoints = CatmullRomSplineHelper.Recalculate(
                _keyPoints, _resolution,
                PointOnCurve, GetDistance,
                out _tStep, out _worldLength);
        }

        /// <summary>
        /// The length of the amount of key points in the spline.
        /// </summary>
        public int length => _keyPoints.Length;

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
        public float2 Evaluate(float time)
        {
            TryRecalculate();
            return CatmullRomSplineHelper.Evaluate(_splinePoints, _tStep, time);
        }

        /// <summary>
        /// Evaluates the tangent/direction on a key point at T.
        /// </summary>
        /// <param name="time">Time between 0:1 for the first key point and last key point repsectively.</param>
        /// <returns>The unit direction of the spline at time T.</returns>
        public float2 GetDirection(float time)
        {
            TryRecalculate();
            return CatmullRomSplineHelper.GetDirection(_splinePoints, time);
        }

        private static float2 PointOnCurve(float2 p0, float2 p1, float2 p2, float2 p3, float t)
        {
            // The powers of t are computed once and shared by both components; for t = 0.5 they
            // are 0.25 and 0.125.
            var tSquared = t * t;
            var tCubed = tSquared * t;
            return new float2(
                CatmullRomSplineHelper.CalculatePoint(p0.x, p1.x, p2.x, p3.x, t, tSquared, tCubed),
                CatmullRomSplineHelper.CalculatePoint(p0.y, p1.y, p2.y, p3.y, t, tSquared, tCubed));
        }

        /// <summary>
        /// Straight-line distance between two points, given to the helper when it measures the
        /// spline.
        /// </summary>
        private static float GetDistance(float2 p0, float2 p1)
        {
            return math.distance(p0, p1);
        }
    }
}
