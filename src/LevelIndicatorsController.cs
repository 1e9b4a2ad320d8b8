/*
 * Sets two progress sliders to how far the player and computer player are along z between the
 * level start and end points.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIndicatorsController : MonoBehaviour {

	public Transform levelStartPoint;
	public Transform levelEndPoint;
	
	public Transform player;
	public Transform comPlayer;

	public Slider playerProgress;
	public Slider comPlayerProgress;
	
	// Update is called once per frame
	void Update () {

		// Update player progress indicator
		float progress = (player.position.z - levelStartPoint.position.z) / (levelEndPoint.position.z - levelStartPoint.position.z);
		// Example: start z 0, end z 1000 and player z 250 give 0.25; the slider limits values to
		// its range.
		playerProgress.value = progress;

		// Update com player progress indicator
		progress = (comPlayer.position.z - levelStartPoint.position.z) / (levelEndPoint.position.z - levelStartPoint.position.z);
		comPlayerProgress.value = progress;
	}
	
	Transform[] GetChildren(Transform transform) {

		Transform[] children = new Transform[transform.childCount];
		for (int i = 0; i < children.Length; i++) {
			children[i] = transform.GetChild(i);
			
		}
		return children;
	}
}
