/*
 * Keeps the road endless by reusing a ring of terrain parts. Reset lays the parts end to end, and
 * Update moves the next part in the ring to just past the last active part whenever the camera
 * track clears the part being driven by switchTerrainDeltaZ. playerController must be set, here by
 * the scene controllers' Awake, before Update runs.
 */
using UnityEngine;

public class TerrainController : MonoBehaviour {

	public VehicleController playerController;

	public TerrainPart[] terrainParts;
	private int lastActiveTerrainPartIndex = 0;
	
	private float switchTerrainDeltaZ = 10f;
	
	
	void Start () 
	{
		// With fewer than two parts the ring cannot work, so the whole object is deactivated.
		if(terrainParts.Length < 2)
		{
			Debug.LogError("there must be at least 2 terrain parts");
			gameObject.SetActive(false);
			return;
		}
		
		Reset();
	}
	
	public void Reset()
	{
		for(int i = 0; i < terrainParts.Length; i ++)
		{
			// Part 0 keeps its start z; each later part starts at its predecessor's end.
			// Subtracting the start point's local z puts that start point exactly on the join.
			float pointZ = (i < 1) ? terrainParts[i].GetStartPositionZ() : terrainParts[i - 1].GetEndPositionZ();
			terrainParts[i].transform.position = new Vector3(
				terrainParts[i].transform.position.x,
				terrainParts[i].transform.position.y,
				pointZ - terrainParts[i].GetStartDelta()
			);
			terrainParts[i].gameObject.SetActive(true);
		}
		
		// Parts 0 and 1 are treated as the driving part and the last active part.
		lastActiveTerrainPartIndex = 1;
	}

	void Update () 
	{
		//if player controller passes the last active part + delta Z - reposition the first one and activate it
		if(playerController.GetCameraTrackPosition().z > (terrainParts[GetDrivingTerrainIndex()].GetEndPositionZ() + switchTerrainDeltaZ))
		{
			// With 3 parts: last 1, next 2; part 0 is disabled and part 2 is placed after part 1.
			// Next, next is 0 and part 0 is moved after part 2.
			int nextTerrainIndex = (lastActiveTerrainPartIndex + 1) % terrainParts.Length;
			
			//disable the first one if we are away from it
			if(nextTerrainIndex > 1)
			{
				// Only when next is above 1 is lastActive - 1 both valid and the part just passed;
				// with 2 parts nothing is ever disabled.
				terrainParts[lastActiveTerrainPartIndex - 1].gameObject.SetActive(false);
			}
					
			Vector3 newTerrainPosition = terrainParts[nextTerrainIndex].transform.position; 
			newTerrainPosition.z = terrainParts[lastActiveTerrainPartIndex].GetEndPositionZ() - terrainParts[nextTerrainIndex].GetStartDelta();
			terrainParts[nextTerrainIndex].transform.position = newTerrainPosition;
			
			terrainParts[nextTerrainIndex].gameObject.SetActive(true);
			
			lastActiveTerrainPartIndex = nextTerrainIndex;
		}
	}
	
	
	private int GetDrivingTerrainIndex()
	{
		int index = lastActiveTerrainPartIndex - 1;
		// Wraps to the last part when the last active index is 0.
		index = index < 0 ? terrainParts.Length - 1 : index;
		return index;
	}
}
