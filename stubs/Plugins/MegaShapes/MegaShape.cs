// Stand-in for Mega Shapes' MegaShape: a closed centripetal Catmull-Rom spline through the knots the scene gives it.
using UnityEngine;

public class MegaShape : MonoBehaviour
{
	/// <summary>
	/// The knots in the shape's local space, in order; the curve closes from the last back to the first.
	/// </summary>
	public Vector3[] knots;
	
	// Polyline samples per span between two knots.
	private const int pSamplesPerSpan = 32;
	
	// Knots the cached polyline was built from; a change in knots rebuilds it.
	private Vector3[] pBuiltKnots = null;
	private bool pBuilt = false;
	// Dense polyline in local space: pPoints[0..pSegments], the last point equals the first.
	private Vector3[] pPoints = new Vector3[] { Vector3.zero };
	// Cumulative length at each polyline point; pLengths[pSegments] is the curve length.
	private float[] pLengths = new float[] { 0 };
	// Unit local direction of travel at each polyline point.
	private Vector3[] pTangents = new Vector3[] { Vector3.forward };
	// Bounding sphere of each span's samples, and scratch space for the nearest-point search.
	private Vector3[] pSpanCentres = new Vector3[0];
	private float[] pSpanRadii = new float[0];
	private float[] pSpanNear = new float[0];
	private int pSpans = 0;
	private int pSegments = 0;
	private float pLength = 0;
	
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
	/// modulo 1 (1.02 gives 0.02, -0.1 gives 0.9). aCurve and aType are not used.
	/// </summary>
	public Vector3 InterpCurve3D(int aCurve, float aAlpha, bool aType)
	{
		Build();
		if(pSegments == 0 || pLength <= 0)
		{
			return pPoints[0];
		}
		float pDistance = Wrap(aAlpha) * pLength;
		
		// Last polyline point whose cumulative length is not beyond pDistance.
		int pLow = 0;
		int pHigh = pSegments;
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
		float pT = pSpan > 0 ? (pDistance - pLengths[pLow]) / pSpan : 0;
		return Lerp(pPoints[pLow], pPoints[pLow + 1], pT);
	}
	
	/// <summary>
	/// The nearest point on the curve to aPoint, in world space. Sets aAlpha to its fraction of the
	/// curve's length (0 to below 1), aKnot to the knot starting its span and aTangent to the unit
	/// world direction of travel there. The search is exact on the sampled curve, so aIterations is not used.
	/// </summary>
	public Vector3 FindNearestPointWorld(Vector3 aPoint, int aIterations, ref int aKnot, ref Vector3 aTangent, ref float aAlpha)
	{
		Build();
		if(pSegments == 0 || pLength <= 0)
		{
			aKnot = 0;
			aAlpha = 0;
			aTangent = transform.forward;
			return transform.TransformPoint(pPoints[0]);
		}
		Vector3 pLocal = transform.InverseTransformPoint(aPoint);
		
		// Every span lies inside its bounding sphere. pBound is the farthest point of the closest
		// sphere, so spans whose sphere starts beyond it cannot hold the nearest point.
		float pBound = float.MaxValue;
		for(int s = 0; s < pSpans; s++)
		{
			float pToCentre = (pLocal - pSpanCentres[s]).magnitude;
			pSpanNear[s] = pToCentre - pSpanRadii[s];
			if(pToCentre + pSpanRadii[s] < pBound)
			{
				pBound = pToCentre + pSpanRadii[s];
			}
		}
		
		int pBest = 0;
		float pBestT = 0;
		float pBestDistance = float.MaxValue;
		for(int s = 0; s < pSpans; s++)
		{
			if(pSpanNear[s] <= pBound)
			{
				SearchSpan(s, pLocal, ref pBest, ref pBestT, ref pBestDistance);
			}
		}
		
		Vector3 pNearest = Lerp(pPoints[pBest], pPoints[pBest + 1], pBestT);
		Vector3 pDirection = Lerp(pTangents[pBest], pTangents[pBest + 1], pBestT);
		aAlpha = Wrap((pLengths[pBest] + (pLengths[pBest + 1] - pLengths[pBest]) * pBestT) / pLength);
		aKnot = pBest / pSamplesPerSpan;
		Vector3 pWorld = transform.TransformPoint(pNearest);
		aTangent = (transform.TransformPoint(pNearest + pDirection) - pWorld).normalized;
		return pWorld;
	}
	
	// Checks the segments of span aSpan against aLocal, keeping the nearest segment and its fraction.
	private void SearchSpan(int aSpan, Vector3 aLocal, ref int aBest, ref float aBestT, ref float aBestDistance)
	{
		int pEnd = (aSpan + 1) * pSamplesPerSpan;
		for(int i = aSpan * pSamplesPerSpan; i < pEnd; i++)
		{
			Vector3 pA = pPoints[i];
			Vector3 pB = pPoints[i + 1];
			float pAbX = pB.x - pA.x;
			float pAbY = pB.y - pA.y;
			float pAbZ = pB.z - pA.z;
			float pApX = aLocal.x - pA.x;
			float pApY = aLocal.y - pA.y;
			float pApZ = aLocal.z - pA.z;
			float pSquared = pAbX * pAbX + pAbY * pAbY + pAbZ * pAbZ;
			float pT = 0;
			if(pSquared > 0)
			{
				pT = (pApX * pAbX + pApY * pAbY + pApZ * pAbZ) / pSquared;
				if(pT < 0)
				{
					pT = 0;
				}
				else if(pT > 1)
				{
					pT = 1;
				}
			}
			float pDx = pApX - pAbX * pT;
			float pDy = pApY - pAbY * pT;
			float pDz = pApZ - pAbZ * pT;
			float pDistance = pDx * pDx + pDy * pDy + pDz * pDz;
			if(pDistance < aBestDistance)
			{
				aBestDistance = pDistance;
				aBest = i;
				aBestT = pT;
			}
		}
	}
	
	// Fraction part of aAlpha, in [0, 1).
	private static float Wrap(float aAlpha)
	{
		float pWrapped = aAlpha - Mathf.Floor(aAlpha);
		if(pWrapped >= 1)
		{
			pWrapped = 0;
		}
		return pWrapped;
	}
	
	private static Vector3 Lerp(Vector3 aA, Vector3 aB, float aT)
	{
		return new Vector3(aA.x + (aB.x - aA.x) * aT, aA.y + (aB.y - aA.y) * aT, aA.z + (aB.z - aA.z) * aT);
	}
	
	// Samples the closed spline into the polyline, unless the knots are unchanged since the last build.
	private void Build()
	{
		if(!KnotsChanged())
		{
			return;
		}
		int pCount = knots == null ? 0 : knots.Length;
		pBuilt = true;
		pBuiltKnots = knots == null ? null : (Vector3[])knots.Clone();
		
		if(pCount < 2)
		{
			pPoints = new Vector3[] { pCount == 1 ? knots[0] : Vector3.zero };
			pLengths = new float[] { 0 };
			pTangents = new Vector3[] { Vector3.forward };
			pSpans = 0;
			pSegments = 0;
			pLength = 0;
			return;
		}
		
		pSpans = pCount;
		pSegments = pCount * pSamplesPerSpan;
		pPoints = new Vector3[pSegments + 1];
		pLengths = new float[pSegments + 1];
		pTangents = new Vector3[pSegments + 1];
		pSpanCentres = new Vector3[pSpans];
		pSpanRadii = new float[pSpans];
		pSpanNear = new float[pSpans];
		for(int i = 0; i < pCount; i++)
		{
			Vector3 pP0 = knots[(i + pCount - 1) % pCount];
			Vector3 pP1 = knots[i];
			Vector3 pP2 = knots[(i + 1) % pCount];
			Vector3 pP3 = knots[(i + 2) % pCount];
			for(int s = 0; s < pSamplesPerSpan; s++)
			{
				pPoints[i * pSamplesPerSpan + s] = CatmullRom(pP0, pP1, pP2, pP3, (float)s / pSamplesPerSpan);
			}
		}
		pPoints[pSegments] = pPoints[0];
		
		pLengths[0] = 0;
		for(int i = 0; i < pSegments; i++)
		{
			pLengths[i + 1] = pLengths[i] + (pPoints[i + 1] - pPoints[i]).magnitude;
		}
		pLength = pLengths[pSegments];
		
		// Direction of travel at each point from its neighbours; where they coincide, the previous one.
		Vector3 pLast = (pPoints[1] - pPoints[0]).normalized;
		for(int i = 0; i < pSegments; i++)
		{
			Vector3 pAcross = pPoints[i + 1] - pPoints[(i + pSegments - 1) % pSegments];
			if(pAcross.magnitude > 1e-6f)
			{
				pLast = pAcross.normalized;
			}
			pTangents[i] = pLast;
		}
		pTangents[pSegments] = pTangents[0];
		
		for(int s = 0; s < pSpans; s++)
		{
			int pStart = s * pSamplesPerSpan;
			Vector3 pMin = pPoints[pStart];
			Vector3 pMax = pPoints[pStart];
			for(int i = pStart + 1; i <= pStart + pSamplesPerSpan; i++)
			{
				Vector3 pPoint = pPoints[i];
				pMin = new Vector3(Mathf.Min(pMin.x, pPoint.x), Mathf.Min(pMin.y, pPoint.y), Mathf.Min(pMin.z, pPoint.z));
				pMax = new Vector3(Mathf.Max(pMax.x, pPoint.x), Mathf.Max(pMax.y, pPoint.y), Mathf.Max(pMax.z, pPoint.z));
			}
			Vector3 pCentre = (pMin + pMax) * 0.5f;
			float pRadius = 0;
			for(int i = pStart; i <= pStart + pSamplesPerSpan; i++)
			{
				pRadius = Mathf.Max(pRadius, (pPoints[i] - pCentre).magnitude);
			}
			pSpanCentres[s] = pCentre;
			// A little slack so rounding never drops the nearest span.
			pSpanRadii[s] = pRadius + 1e-3f;
		}
	}
	
	private bool KnotsChanged()
	{
		if(!pBuilt)
		{
			return true;
		}
		if(knots == null || pBuiltKnots == null)
		{
			return knots != pBuiltKnots;
		}
		if(pBuiltKnots.Length != knots.Length)
		{
			return true;
		}
		for(int i = 0; i < knots.Length; i++)
		{
			if(pBuiltKnots[i].x != knots[i].x || pBuiltKnots[i].y != knots[i].y || pBuiltKnots[i].z != knots[i].z)
			{
				return true;
			}
		}
		return false;
	}
	
	// Centripetal Catmull-Rom point between aP1 and aP2 at aT (0..1 of the span's parameter).
	private static Vector3 CatmullRom(Vector3 aP0, Vector3 aP1, Vector3 aP2, Vector3 aP3, float aT)
	{
		float pT0 = 0;
		float pT1 = pT0 + KnotInterval(aP0, aP1);
		float pT2 = pT1 + KnotInterval(aP1, aP2);
		float pT3 = pT2 + KnotInterval(aP2, aP3);
		float pT = pT1 + (pT2 - pT1) * aT;
		
		Vector3 pA1 = aP0 * ((pT1 - pT) / (pT1 - pT0)) + aP1 * ((pT - pT0) / (pT1 - pT0));
		Vector3 pA2 = aP1 * ((pT2 - pT) / (pT2 - pT1)) + aP2 * ((pT - pT1) / (pT2 - pT1));
		Vector3 pA3 = aP2 * ((pT3 - pT) / (pT3 - pT2)) + aP3 * ((pT - pT2) / (pT3 - pT2));
		Vector3 pB1 = pA1 * ((pT2 - pT) / (pT2 - pT0)) + pA2 * ((pT - pT0) / (pT2 - pT0));
		Vector3 pB2 = pA2 * ((pT3 - pT) / (pT3 - pT1)) + pA3 * ((pT - pT1) / (pT3 - pT1));
		return pB1 * ((pT2 - pT) / (pT2 - pT1)) + pB2 * ((pT - pT1) / (pT2 - pT1));
	}
	
	// Centripetal parameter step between two knots: the square root of their distance, never zero.
	private static float KnotInterval(Vector3 aA, Vector3 aB)
	{
		return Mathf.Max(Mathf.Sqrt((aB - aA).magnitude), 1e-4f);
	}
}
