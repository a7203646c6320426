/*
 * Samples a Bezier curve whose control points are the input, by repeated linear blending. It
 * returns pointsLength × round(smoothness) points, with t spaced evenly from 0 to 1. Four points
 * with smoothness 2 give 8 samples.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmoothCurve : MonoBehaviour
{
    public static Vector3[] MakeSmoothCurve(Vector3[] arrayToCurve, float smoothness)
    {
        List<Vector3> points;
        List<Vector3> curvedPoints;
        int pointsLength = 0;
        int curvedLength = 0;

        // Clamped so there are at least as many output points as inputs.
        if (smoothness < 1.0f) smoothness = 1.0f;

        pointsLength = arrayToCurve.Length;

        curvedLength = (pointsLength * Mathf.RoundToInt(smoothness)) - 1;
        curvedPoints = new List<Vector3>(curvedLength);

        float t = 0.0f;
        for (int i = 0; i < curvedLength + 1; i++)
        {
            t = Mathf.InverseLerp(0, curvedLength, i);

            // Copied fresh for each sample, because the blending overwrites the list in place.
            points = new List<Vector3>(arrayToCurve);

            for (int j = pointsLength - 1; j > 0; j--)
            {
                for (int k = 0; k < j; k++)
                {
                    points[k] = (1 - t) * points[k] + t * points[k + 1];
                }
            }
            // After all passes, slot 0 holds the curve point for t. The endpoints equal the first
            // and last inputs.
            curvedPoints.Add(points[0]);
        }
        return (curvedPoints.ToArray());
    }
}
