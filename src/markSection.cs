/*
 * Holds data for one mark section: ground type, intensity, an index and several vectors.
 */
using UnityEngine;

public class markSection
{
	public int groundType;

	public float intensity;

	public int lastIndex;

	public Vector3 pos = Vector3.zero;

	public Vector3 normal = Vector3.zero;

	public Vector4 tangent = Vector4.zero;

	public Vector3 posl = Vector3.zero;

	public Vector3 posr = Vector3.zero;
}
