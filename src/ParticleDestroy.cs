/*
 * Plays the object's audio at start if Player.soundSituation is set, then destroys the object one
 * second later.
 */
using UnityEngine;
using Random = UnityEngine.Random;

	[System.Serializable]
	public class ParticleDestroy : MonoBehaviour{
	
		public ParticleDestroy (){
		}
	
		public virtual void Start (){
				if (Player.soundSituation) {
						audio.Play();
				}
				Destroy(gameObject, 1);
		}
	
		public virtual void Update (){
		}
}
