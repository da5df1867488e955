/*
 * Holds a public list of GameObjects that the constructor creates empty; Start and Update do
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

	[System.Serializable]
	public class OcculisionCull : MonoBehaviour{
	
		public List<GameObject> objectList;
	
		public OcculisionCull ()
		{
				objectList = new List<GameObject>();
		}
	
		public virtual void Start (){
		}
		
		public virtual void Update (){
		}
}
