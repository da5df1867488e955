/*
 * Loads the scene named by the "ToLoad" preference, or "Main Menu" when that preference is absent,
 * and loads "Main Menu" if no load has started.
 */
using UnityEngine;

[System.Serializable]
public class LoadingScene : MonoBehaviour
{
	public virtual void Start()
	{
		LoadLevel();
	}
	
	public virtual void LoadLevel()
	{
		Application.LoadLevel(SafePlayerPrefsX.GetString("ToLoad", "Main Menu"));
		if (!Application.isLoadingLevel)
			Application.LoadLevel("Main Menu");
	}
}
