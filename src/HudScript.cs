/*
 * Moves its object upward at 7 units per second for five seconds after Start, then destroys it.
 */
using UnityEngine;

public class HudScript : MonoBehaviour {
	private Transform thisTransform;
	private float startTime;
	
	// Use this for initialization
	public void Start () {
		thisTransform = (Transform) GetComponent(typeof(Transform));
		startTime = Time.time;
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		// Scaling by deltaTime keeps the rise speed independent of frame rate.
		if (startTime + 5 > Time.time)
			thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y + (7 * Time.deltaTime),thisTransform.position.z);
		else
			Destroy(thisTransform.gameObject);
	}
}
