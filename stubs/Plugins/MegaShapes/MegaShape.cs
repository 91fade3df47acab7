// Stand-in for Mega Shapes' MegaShape: a closed centripetal Catmull-Rom spline through the knots the scene gives it.
using UnityEngine;

public class MegaShape : MonoBehaviour
{
	/// <summary>
	/// The knots in the shape's local space, in order; the curve closes from the last back to the first.
	/// The scene sets them before the shape is first used.
	/// </summary>
	public Vector3[] knots;
	
	// Polyline samples per span between two knots.
	private const int pSamplesPerSpan = 32;
	
	// Dense polyline in local space, the last point equal to the first, with the length run up to each point.
	private Vector3[] pPoints = null;
	private float[] pLengths;
	private float pLength;
	
	/// <summary>
	/// Length of the closed curve in local units. There is one curve, so aCurve is not used.
	/// </summary>
	public float GetCurveLength(int aCurve)
	{
		Build();
		return pLength;
	}
	
	/// <summary>
	/// The point at fraction aAlpha of the curve's length, in the shape's local space. aAlpha wraps
	/// modulo 1 (1.02 gives 0.02). aCurve and aType are not used.
	/// </summary>
	public Vector3 InterpCurve3D(int aCurve, float aAlpha, bool aType)
	{
		Build();
		float pDistance = (aAlpha - Mathf.Floor(aAlpha)) * pLength;
		int pLow = 0;
		int pHigh = pPoints.Length - 1;
		while(pHigh - pLow > 1)
		{
			int pMiddle = (pLow + pHigh) / 2;
			if(pLengths[pMiddle] <= pDistance)
			{
				pLow = pMiddle;
			}
			else
			{
				pHigh = pMiddle;
			}
		}
		float pSpan = pLengths[pLow + 1] - pLengths[pLow];
		return Vector3.Lerp(pPoints[pLow], pPoints[pLow + 1], pSpan > 0 ? (pDistance - pLengths[pLow]) / pSpan : 0);
	}
	
	/// <summary>
	/// The nearest point on the curve to aPoint, in world space. Sets aAlpha to its fraction of the
	/// curve's length, aKnot to the knot starting its span and aTangent to the unit world direction
	/// of travel there. The search runs over the whole sampled curve, so aIterations is not used.
	/// </summary>
	public Vector3 FindNearestPointWorld(Vector3 aPoint, int aIterations, ref int aKnot, ref Vector3 aTangent, ref float aAlpha)
	{
		Build();
		Vector3 pLocal = transform.InverseTransformPoint(aPoint);
		int pBest = 0;
		float pBestT = 0;
		float pBestDistance = float.MaxValue;
		for(int i = 0; i < pPoints.Length - 1; i++)
		{
			Vector3 pSegment = pPoints[i + 1] - pPoints[i];
			float pSquared = Vector3.Dot(pSegment, pSegment);
			float pT = pSquared > 0 ? Mathf.Clamp01(Vector3.Dot(pLocal - pPoints[i], pSegment) / pSquared) : 0;
			float pDistance = (pPoints[i] + pSegment * pT - pLocal).sqrMagnitude;
			if(pDistance < pBestDistance)
			{
				pBestDistance = pDistance;
				pBest = i;
				pBestT = pT;
			}
		}
		float pAlong = pLengths[pBest] + (pLengths[pBest + 1] - pLengths[pBest]) * pBestT;
		aAlpha = pAlong / pLength;
		if(aAlpha >= 1)
		{
			aAlpha = 0;
		}
		aKnot = pBest / pSamplesPerSpan;
		aTangent = transform.TransformDirection(pPoints[pBest + 1] - pPoints[pBest]).normalized;
		return transform.TransformPoint(pPoints[pBest] + (pPoints[pBest + 1] - pPoints[pBest]) * pBestT);
	}
	
	// Samples the closed spline into the polyline once.
	private void Build()
	{
		if(pPoints != null)
		{
			return;
		}
		int pCount = knots.Length;
		pPoints = new Vector3[pCount * pSamplesPerSpan + 1];
		pLengths = new float[pPoints.Length];
		for(int i = 0; i < pCount; i++)
		{
			for(int s = 0; s < pSamplesPerSpan; s++)
			{
				pPoints[i * pSamplesPerSpan + s] = CatmullRom(knots[(i + pCount - 1) % pCount], knots[i], knots[(i + 1) % pCount], knots[(i + 2) % pCount], (float)s / pSamplesPerSpan);
			}
		}
		pPoints[pPoints.Length - 1] = pPoints[0];
		for(int i = 1; i < pPoints.Length; i++)
		{
			pLengths[i] = pLengths[i - 1] + (pPoints[i] - pPoints[i - 1]).magnitude;
		}
		pLength = pLengths[pPoints.Length - 1];
	}
	
	// Centripetal Catmull-Rom point between aP1 and aP2 at aT (0..1 of the span).
	private static Vector3 CatmullRom(Vector3 aP0, Vector3 aP1, Vector3 aP2, Vector3 aP3, float aT)
	{
		float pT1 = KnotInterval(aP0, aP1);
		float pT2 = pT1 + KnotInterval(aP1, aP2);
		float pT3 = pT2 + KnotInterval(aP2, aP3);
		float pT = pT1 + (pT2 - pT1) * aT;
		Vector3 pA1 = aP0 * ((pT1 - pT) / pT1) + aP1 * (pT / pT1);
		Vector3 pA2 = aP1 * ((pT2 - pT) / (pT2 - pT1)) + aP2 * ((pT - pT1) / (pT2 - pT1));
		Vector3 pA3 = aP2 * ((pT3 - pT) / (pT3 - pT2)) + aP3 * ((pT - pT2) / (pT3 - pT2));
		Vector3 pB1 = pA1 * ((pT2 - pT) / pT2) + pA2 * (pT / pT2);
		Vector3 pB2 = pA2 * ((pT3 - pT) / (pT3 - pT1)) + pA3 * ((pT - pT1) / (pT3 - pT1));
		return pB1 * ((pT2 - pT) / (pT2 - pT1)) + pB2 * ((pT - pT1) / (pT2 - pT1));
	}
	
	// Centripetal parameter step between two knots: the square root of their distance, never zero.
	private static float KnotInterval(Vector3 aA, Vector3 aB)
	{
		return Mathf.Max(Mathf.Sqrt((aB - aA).magnitude), 1e-4f);
	}
}
