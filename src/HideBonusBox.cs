using UnityEngine;

public class HideBonusBox : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		// Deactivated at start, so the box stays hidden until something activates it again.
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
}
