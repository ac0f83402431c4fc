/*
 * Puts the particle renderer into a sorting layer and order on each enable; Reset, run by the
 * editor, sets them back to HighGround and 20.
 */
using UnityEngine;

public class ParticleSystemLayer : MonoBehaviour 
{
	const string cLayerName = "HighGround";
	const int cLayerOrder = 20;
	
	public string layerName;
	public int	layerOrder;
	
	void OnEnable ()
	{
		particleSystem.renderer.sortingLayerName = layerName;
		particleSystem.renderer.sortingOrder = layerOrder;
	}
	
	void Reset()
	{
		layerName = cLayerName;
		layerOrder = cLayerOrder;
		
		particleSystem.renderer.sortingLayerName = layerName;
		particleSystem.renderer.sortingOrder = layerOrder;
	}
}
