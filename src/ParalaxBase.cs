/*
 * Shared settings and the start/stop contract for the parallax drivers that feed a ParalaxLayer.
 */
using UnityEngine;

public abstract class ParalaxBase : MonoBehaviour
{
	public	ParalaxLayer	myLayer;
	protected bool isActive;
	public float entryInterval = 0.5f;
	public int 	depth = 25;
	public float	spawnInterval = 0.75f;
	
	public abstract void StartLayer();
	public abstract void StopLayer();
}
