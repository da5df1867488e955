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
	
		/// <summary>
		/// Runs in LateUpdate so it follows the player after the player has moved this frame.
		/// </summary>
		public virtual void LateUpdate (){
				var newPos = playerTransform.position.x+130;
				var tempVect = thisTransform.position;
				tempVect.x=newPos;
				thisTransform.position=tempVect;
				
				newPos=playerTransform.position.z;
				tempVect = thisTransform.position;
				tempVect.z=newPos;
				thisTransform.position=tempVect;
		}
}
