using UnityEngine;

	/// <summary>
	/// The camera-mode button of the "Endless" scene; it works as CamModeScript does.
	/// </summary>
	[System.Serializable]
	public class CamModeScriptEndless : CamModeScript{
}
