/*
 * Static calls toggle or resize the Projector on this component's object. Start stores that object
 * in a static field, so the calls work only after Start, and they act on the instance that started
 * last.
 */
using UnityEngine;
using Random = UnityEngine.Random;

	[System.Serializable]
	public class OnRocketShadow : MonoBehaviour {
	
	  [System.NonSerialized]
	
	  private static GameObject go;
	
	  public Transform obj;
	
	  Projector prj;
	
		  public OnRocketShadow ()
		{
		}
	
		public virtual void Start (){
				go = gameObject;
		}
	
		/// <summary>
		/// The toggle reads activeInHierarchy, so under an inactive parent it sets the object
		/// active.
		/// </summary>
		public static void VisibleToggle (){
				go.SetActive(!go.activeInHierarchy);
		}
	
		/// <summary>
		/// Each Start call adds or removes 15 degrees and its End call reverses that, so the calls
		/// must be paired.
		/// </summary>
		public static void BiggerEffStart (){
				(go.GetComponent(typeof(Projector)) as Projector).fieldOfView = (go.GetComponent(typeof(Projector)) as Projector).fieldOfView + 15;
		}
	
		public static void BiggerEffEnd (){
				(go.GetComponent(typeof(Projector)) as Projector).fieldOfView = (go.GetComponent(typeof(Projector)) as Projector).fieldOfView - 15;
		}
	
		public static void SmallerEffStart (){
				(go.GetComponent(typeof(Projector)) as Projector).fieldOfView = (go.GetComponent(typeof(Projector)) as Projector).fieldOfView - 15;
		}
	
		public static void SmallerEffEnd (){
				(go.GetComponent(typeof(Projector)) as Projector).fieldOfView = (go.GetComponent(typeof(Projector)) as Projector).fieldOfView + 15;
		}
}
