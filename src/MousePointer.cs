/*
 * Shows a particle and sprite marker at the last drawn mesh vertex while the player is alive and
 * touching, and hides both otherwise; Start moves the particles onto the configured sorting layer.
 */
using UnityEngine;

public class MousePointer : MonoBehaviour 
{

	public ParticleSystem particles;
	public GameObject spriteMask;
	public SortingLayer sortingLayer;


	Transform mTrans;
	Vector3 position;
	// Use this for initialization
	void Start () 
	{
		mTrans = transform;
		particles.renderer.sortingLayerName = sortingLayer.sortingLayerName;
		particles.renderer.sortingOrder = sortingLayer.sortingLayerOrder;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!GameController.PlayerIsDead)
		{
			if(GameController.OnTouch)
			{
				// Zero when no vertex exists yet.
				position = MeshGenerator.LastVertex;
				position.z = 0;
				mTrans.position = position;
				
				Show();
				
			}
			else
			{
				Hide();
			}
		}
		else
		{
			Hide();
		}
	}
	
	void Show()
	{
		particles.enableEmission = true;
		spriteMask.SetActive(true);
	}
	
	void Hide()
	{
		particles.enableEmission = false;
		spriteMask.SetActive(false);
	}
}
