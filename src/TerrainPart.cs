/*
 * Marks where a terrain piece starts and ends on z, so TerrainController can chain pieces
 * together.
 */
using UnityEngine;

public class TerrainPart : MonoBehaviour {
	
	public GameObject startPoint;	
	public GameObject endPoint;
	
	public float Length()
	{
		return endPoint.transform.position.z - startPoint.transform.position.z;
	}
	
	public float GetEndPositionZ()
	{
		return endPoint.transform.position.z;
	}
	
	public float GetStartPositionZ()
	{
		return startPoint.transform.position.z;
	}
	
	/// <summary>
	/// Local z of the start point, used as the offset from the part's origin when aligning joins.
	/// </summary>
	public float GetStartDelta()
	{
		return startPoint.transform.localPosition.z;
	}
}
