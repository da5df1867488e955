/*
 * Collects the child tiles of the object tagged "Main Floor" and sorts them left to right by x.
 * From LateUpdate it repeatedly takes the leftmost few tiles off the list. Each one is either
 * destroyed at once or tweened down-left and destroyed when its tween ends. TweenHarder runs every
 * 25 seconds and speeds this up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class GameManager : MonoBehaviour {

	private Transform mainFloor;
	public List<Transform> mainFloorList;
	private Transform playerTransform;

	private float tweenTime;
	private int tweenFloor;
	private float tweenRepeat;
	private float lastTweenTime;
	
	// Use this for initialization
	public void Start () {
		tweenTime = 4.0f;
		tweenFloor = 3;
		tweenRepeat = 1.2f;
		mainFloorList = new List<Transform>();
		playerTransform = GameObject.FindWithTag("Player").transform;
		mainFloor = GameObject.FindWithTag("Main Floor").transform;
		foreach (Transform tr in mainFloor)
		  mainFloorList.Add(tr);
	    lastTweenTime = Time.time;
		mainFloorList.Sort(new Comparison<Transform>(CompareTransforms));
		// The first call comes 25 seconds after Start, then again every 25 seconds.
		InvokeRepeating("TweenHarder",25.0f,25.0f);
	}
	
	public void TweenHarder(){
		// Each step is capped: the interval stops near 0.6 s, the tile count at 10, and the tween
		// time near 1.8 s.
		if (tweenRepeat > 0.61f)
			tweenRepeat -= 0.05f;
		if (tweenFloor < 10)
			tweenFloor++;
		if (tweenTime > 1.9f)
			tweenTime -= 0.2f;
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		if (Time.time > lastTweenTime + tweenRepeat)
			ApplyTween();
	}
	
	public void ApplyTween () {
		// Tiles are removed only while more than 12 remain; otherwise the pass only resets the
		// timer.
		if (mainFloorList.Count > 12) {
			for (int i = 0; i < tweenFloor && i < mainFloorList.Count; i++)
			  {
				// The list is sorted by ascending x, so index 0 is the leftmost tile; it is
				// removed before being handled, so each tile is taken once.
				Transform tile = mainFloorList[0];
				mainFloorList.RemoveAt(0);
				if (  tile.gameObject.tag == "Teleport Main")
				   {
					Destroy(tile.gameObject);
				   }
				else
				{
					// A tile more than 25 units behind the player, or one that is not rendered, is
					// destroyed without a tween.
					if (playerTransform.position.x - tile.position.x > 25
						|| tile.renderer.enabled == false) {
						Destroy(tile.gameObject);
					} else {
						TweenParms parms = new TweenParms();
						parms.Prop("position",new Vector3(tile.position.x - 4, tile.position.y - 2, tile.position.z));
						parms.Prop("rotation",new Vector3(tile.rotation.x + 50.0f,tile.rotation.y + 50.0f,tile.rotation.z + 50.0f));
						// The tile's GameObject is passed as the callback parameter, which
						// OnTweenComplete destroys.
						HOTween.To(tile, tweenTime, parms.OnComplete(OnTweenComplete,tile.gameObject));
					}
				}
			  }
		  }
		lastTweenTime = Time.time;
	}
	
	public void OnTweenComplete (TweenEvent e) {
		Destroy((UnityEngine.Object) e.parms[0]);
	}
	
	static int CompareTransforms(Transform x, Transform y)
	{
	    // Null entries sort before non-null ones.
	    if (x == null ) {
			if (y == null)
			  {
				return 0;
			  }
		} else {
			// x has value
			if (y == null)
			  {
				// y == null but not x so sort x after y
				return 1;
			  }
			else
			{
				if (x.position.x > y.position.x)
				  return 1;
				else if (x.position.x == y.position.x)
				  return 0;
				else
				  return -1;
			}
		}
	    return -1;
	}
	
}
