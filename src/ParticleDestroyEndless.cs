/*
 * Plays the object's audio at start if PlayerEndless.soundSituation is set, then destroys the
 * object one second later.
 */
using UnityEngine;
using Random = UnityEngine.Random;

	[System.Serializable]
	public class ParticleDestroyEndless : MonoBehaviour{
	
		public ParticleDestroyEndless (){
		}
	
		public virtual void Start (){
				if (PlayerEndless.soundSituation) {
						audio.Play();
				}
				Destroy(gameObject, 1);
		}
		
		public virtual void Update (){
		}
	
}
