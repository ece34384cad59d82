using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Mathematics;
using UnityEngine;

namespace Fennelia.Utilities
{
   /// <summary>
   /// Catmull-Rom sampling for float2, float3 and float4 paths. Recalculate turns control points
   /// into a dense polyline, and Evaluate and GetDirection read that polyline.
   /// </summary>
   public static class CatmullRomSplineHelper
   {
      /// <summary>
      /// Uniform Catmull-Rom for one component. t1, t2 and t3 are t, t squared and t cubed. At t =
      /// 0 it returns p1, and at t = 1 it returns p2.
      /// </summary>
      public static float CalculatePoint( float p0, float p1, float p2, float p3, float t1, float t2, float t3 )
      {
         return 0.5f * ( 2.0f * p1 + ( -p0 + p2 ) * t1 + ( 2.0f * p0 - 5.0f * p1 + 4 * p2 - p3 ) * t2 + ( -p0 + 3.0f * p1 - 3.0f * p2 + p3 ) * t3 );
      }

      #region float2

      /// <summary>
      /// Needs at least two points, since points[0] is read and the loop runs over each pair.
      /// resolution samples are taken per segment, and the last segment gets one more so that the
      /// final point is included.
      /// </summary>
      public static float2[] Recalculate( float2[] points, float resolution, Func<float2, float2,float2, float2, float, float2 > getPointOnCurve, Func<float2, float2, float> getDistance, out float outStep, out float worldLength )
      {
         List<float2> newPoints = new List<float2>();

         // Calclulate step.
         float step = 1.0f / ( resolution );

         // Reset world length.
         worldLength = 0f;
         // Previous sample, used to add up the length of the polyline.
         float2 p = points[ 0 ];

         for ( int i = 0; i <= points.Length - 2; ++i )
         {
            bool isFirst = ( i == 0 );
            bool isLast = ( i == points.Length - 2 );

            // Neighbour indices are clamped at both ends, so a curve through two or three points
            // never reads outside the array.
            int p0_ind = i == 0 ? 0 : i - 1;
            int p1_ind = i;
            int p2_ind = i < points.Length - 2 ? i + 1 : points.Length - 1;
            int p3_ind = i < points.Length - 3 ? i + 2 : points.Length - 1;

            float2 p0 = points[ p0_ind ]; // index = i - 1
            float2 p1 = points[ p1_ind ]; // index = i ( CURRENT )
            float2 p2 = points[ p2_ind ]; // index = i + 1
            float2 p3 = points[ p3_ind ]; // index = i + 2

            // With no point before the first one, a mirrored phantom point keeps the start tangent
            // pointing along the first segment.
            if ( isFirst )
               p0 = p1 - ( p2 - p1 ); // p0 = before p1, in the opposite direction of p2.

            // The end is extrapolated the same way, so the curve leaves p2 along the direction of
            // the last segment.
            if ( isLast )
               p3 = p2 + ( p2 - p1 ); // p3 = the same direction of p1.

            // Calculate the Points between the current and the next.
            for ( var j = 0; j < ( isLast ? resolution + 1 : resolution ); j++ )
            {
               // t runs over [0, 1) in steps of 1/resolution. Only the last segment reaches t = 1,
               // so shared endpoints are not emitted twice.
               var t = ( step * j );
               var newPos = getPointOnCurve( p0, p1, p2, p3, t );

               // Add this point to the results.
               newPoints.Add( newPos );

               worldLength += getDistance( p, newPos );

               p = newPos;
            }
         }

         // Calclulate the new step.
         outStep = 1.0f / ( newPoints.Count() - 1 );

         return newPoints.ToArray();
      }

      /// <summary>
      /// Assumes evenly spaced samples and step = 1 / (Length - 1), as Recalculate gives. Example:
      /// 11 points and time 0.35 give index 3, next index 4, and t = 0.5.
      /// </summary>
      public static float2 Evaluate( float2[] points, float step, float time )
      {
         // Returns the last point for time 1 or more, where the index would otherwise run off the
         // end. A negative time gives a negative index.
         if ( time >= 1 )
            return points[ points.Length - 1 ];

         int index = Mathf.FloorToInt( ( points.Length - 1 ) * time );
         int nextIndex = math.clamp( index + 1, 0, points.Length - 1 );

         float time1 = step * index;
         float time2 = step * nextIndex;
         float t = ( time - time1 ) / ( time2 - time1 );

         float2 p1 = points[ index ];
         float2 p2 = points[ nextIndex ];

         return math.lerp( p1, p2, t );
      }

      /// <summary>
      /// Direction of the polyline segment at time. The index stops at the last segment, so time 1
      /// gives the direction of the last segment.
      /// </summary>
      public static float2 GetDirection(float2[] points, float time)
      {
         int index = math.clamp( Mathf.FloorToInt( ( points.Length - 1 ) * time ), 0, points.Length - 2 );
         int nextIndex = math.clamp( index + 1, 0, points.Length - 1 );

         float2 p1 = points[index];
         return math.normalize(points[nextIndex] - p1);
      }

      #endregion

      #region float3

      /// <summary>
      /// float3 version of Recalculate, with the same rules as the float2 version.
      /// </summary>
      public static float3[] Recalculate( float3[] points, float resolution, Func<float3, float3, float3, float3, float, float3> getPointOnCurve, Func<float3, float3, float> getDistance, out float outStep, out float worldLength )
      {
         List<float3> newPoints = new List<float3>();

         // Calclulate step.
         float step = 1.0f / ( resolution );

         // Reset world length.
         worldLength = 0f;
         float3 p = points[ 0 ];

         for ( int i = 0; i <= points.Length - 2; ++i )
         {
            bool isFirst = ( i == 0 );
            bool isLast = ( i == points.Length - 2 );

            int p0_ind = i == 0 ? 0 : i - 1;
            int p1_ind = i;
            int p2_ind = i < points.Length - 2 ? i + 1 : points.Length - 1;
            int p3_ind = i < points.Length - 3 ? i + 2 : points.Length - 1;

            float3 p0 = points[ p0_ind ]; // index = i - 1
            float3 p1 = points[ p1_ind ]; // index = i ( CURRENT )
            float3 p2 = points[ p2_ind ]; // index = i + 1
            float3 p3 = points[ p3_ind ]; // index = i + 2

            if ( isFirst )
               p0 = p1 - ( p2 - p1 ); // p0 = before p1, in the opposite direction of p2.

            if ( isLast )
               p3 = p2 + ( p2 - p1 ); // p3 = the same direction of p1.

            // Calculate the Points between the current and the next.
            for ( var j = 0; j < ( isLast ? resolution + 1 : resolution ); j++ )
            {
               var t = ( step * j );
               var newPos = getPointOnCurve( p0, p1, p2, p3, t );

               // Add this point to the results.
               newPoints.Add( newPos );

               worldLength += getDistance( p, newPos );

               p = newPos;
            }
         }

         // Calclulate the new step.
         outStep = 1.0f / ( newPoints.Count() - 1 );

         return newPoints.ToArray();
      }

      /// <summary>
      /// float3 version of Evaluate, with the same index and step rules.
      /// </summary>
      public static float3 Evaluate( float3[] points, float step, float time )
      {
         if ( time >= 1 )
            return points[ points.Length - 1 ];

         int index = Mathf.FloorToInt( ( points.Length - 1 ) * time );
         int nextIndex = math.clamp( index + 1, 0, points.Length - 1 );

         float time1 = step * index;
         float time2 = step * nextIndex;
         float t = ( time - time1 ) / ( time2 - time1 );

         float3 p1 = points[ index ];
         float3 p2 = points[ nextIndex ];

         return math.lerp( p1, p2, t );
      }

      /// <summary>
      /// float3 version of GetDirection.
      /// </summary>
      public static float3 GetDirection(float3[] points, float time)
      {
         int index = math.clamp( Mathf.FloorToInt( ( points.Length - 1 ) * time ), 0, points.Length - 2 );
         int nextIndex = math.clamp( index + 1, 0, points.Length - 1 );

         float3 p1 = points[index];
         return math.normalize(points[nextIndex] - p1);
      }

      #endregion

      #region float4

      /// <summary>
      /// float4 version of Recalculate, with the same rules as the float2 version.
      /// </summary>
      public static float4[] Recalculate( float4[] points, float resolution, Func<float4, float4, float4, float4, float, float4> getPointOnCurve, Func<float4, float4, float> getDistance, out float outStep, out float worldLength )
      {
         List<float4> newPoints = new List<float4>();

         // Calclulate step.
         float step = 1.0f / ( resolution );

         // Reset world length.
         worldLength = 0f;
         float4 p = points[ 0 ];

         for ( int i = 0; i <= points.Length - 2; ++i )
         {
            bool isFirst = ( i == 0 );
            bool isLast = ( i == points.Length - 2 );

            int p0_ind = i == 0 ? 0 : i - 1;
            int p1_ind = i;
            int p2_ind = i < points.Length - 2 ? i + 1 : points.Length - 1;
            int p3_ind = i < points.Length - 3 ? i + 2 : points.Length - 1;

            float4 p0 = points[ p0_ind ]; // index = i - 1
            float4 p1 = points[ p1_ind ]; // index = i ( CURRENT )
            float4 p2 = points[ p2_ind ]; // index = i + 1
            float4 p3 = points[ p3_ind ]; // index = i + 2

            if ( isFirst )
               p0 = p1 - ( p2 - p1 ); // p0 = before p1, in the opposite direction of p2.

            if ( isLast )
               p3 = p2 + ( p2 - p1 ); // p3 = the same direction of p1.

            // Calculate the Points between the current and the next.
            for ( var j = 0; j < ( isLast ? resolution + 1 : resolution ); j++ )
            {
               var t = ( step * j );
               var newPos = getPointOnCurve( p0, p1, p2, p3, t );

               // Add this point to the results.
               newPoints.Add( newPos );

               worldLength += getDistance( p, newPos );

               p = newPos;
            }
         }

         // Calclulate the new step.
         outStep = 1.0f / ( newPoints.Count() - 1 );

         return newPoints.ToArray();
      }

      /// <summary>
      /// float4 version of Evaluate.
      /// </summary>
      public static float4 Evaluate( float4[] points, float step, float time )
      {
         if ( time >= 1 )
            return points[ points.Length - 1 ];

         int index = Mathf.FloorToInt( ( points.Length - 1 ) * time );
         int nextIndex = math.clamp( index + 1, 0, points.Length - 1 );

         float time1 = step * index;
         float time2 = step * nextIndex;
         float t = ( time - time1 ) / ( time2 - time1 );

         float4 p1 = points[ index ];
         float4 p2 = points[ nextIndex ];

         return math.lerp( p1, p2, t );
      }

      /// <summary>
      /// float4 version of GetDirection.
      /// </summary>
      public static float4 GetDirection(float4[] points, float time)
      {
         int index = math.clamp( Mathf.FloorToInt( ( points.Length - 1 ) * time ), 0, points.Length - 2 );
         int nextIndex = math.clamp( index + 1, 0, points.Length - 1 );

         float4 p1 = points[index];
         return math.normalize(points[nextIndex] - p1);
      }

      #endregion
   }
}
