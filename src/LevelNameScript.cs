using UnityEngine;

public class LevelNameScript : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		TextMesh text = (TextMesh) gameObject.GetComponent(typeof(TextMesh));
		// The loaded scene's name is shown in capitals.
		text.text = Application.loadedLevelName.ToUpper();
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
}
