/*
 * Plays this object's audio source once on start when Player.soundSituation is true.
 */
using UnityEngine;
using System;

[Serializable]
public class SpaceShipScript : MonoBehaviour
{
	public virtual void Start()
	{
		if (Player.soundSituation)
		{
			this.audio.Play();
		}
	}

	public virtual void Main()
	{
	}
}
