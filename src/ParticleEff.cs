/*
 * Keeps this object at the Player-tagged object's x plus 130 and at its z, leaving y unchanged. It
 * runs in LateUpdate so it follows the player position reached in that frame's Update.
 */
using UnityEngine;
using Random = UnityEngine.Random;

	[System.Serializable]
	
	public class ParticleEff : MonoBehaviour{

		private Transform playerTransform;
	
		private Transform thisTransform;
	
		public ParticleEff (){
		}
	
		public virtual void Start (){
				thisTransform = transform;
				playerTransform = GameObject.FindWithTag ("Player").transform;
		}
	
		public virtual void LateUpdate (){
				var tempVect = thisTransform.position;
				tempVect.x=playerTransform.position.x+130;
				thisTransform.position=tempVect;
				
				tempVect = thisTransform.position;
				tempVect.z=playerTransform.position.z;
				thisTransform.position=tempVect;
		}
}
