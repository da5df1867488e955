/*
 * Serializable data holder pairing a texture and a name with two display-time values.
 */
using UnityEngine;
using Random = UnityEngine.Random;

	[System.Serializable]
	public class StateInfo {
		public Texture infoTexture;
		public float infoDisplayTime;
		public float infoFullDisplayTime;
		public string infoName;
	}
