/*
 * Scrolls LayerComponent transforms left by ParalaxDelta.Delta scaled by layerFraction. While a
 * shared timer is below a component's heightTimer, its y is set from a curve, which gives an entry
 * rise, or an exit fall once the timer counts down from 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParalaxLayer : MonoBehaviour
{
	public 	AnimationCurve	heightStartCurve;
	public 	float			minHeight,
							maxHeight;
	
	public 	float 	layerFraction = 1;
	
	public 	Camera	mainCamera;
	
	private Transform mTrans;
	private List<LayerComponent> layerComponents;
	private Vector3 position, delta;
	private bool inverseTimer;
	private float curveTimer;
	
	private void Awake()
	{	
		layerComponents = new List<LayerComponent>();
		mTrans = transform;
		
		mainCamera = Camera.main;
	}
	
	private void Update() 
	{
		if (!inverseTimer)
			curveTimer += Time.deltaTime;
		else
			curveTimer -= Time.deltaTime;
		
		delta = ParalaxDelta.Delta;
		
		for (int i = 0; i < layerComponents.Count; i++)
		{
			position = 	layerComponents[i].compTrans.position;
			// A layerFraction below 1 moves the layer slower than the player, so it reads as
			// farther away.
			position -= delta * layerFraction;
			
			if (curveTimer < layerComponents[i].heightTimer)
			{
				// With heightTimer 0.5 and curveTimer 0.25, the curve is read at 0.5; once the
				// timer passes heightTimer, y stays where it was last set.
				position.y = 	layerComponents[i].targetHeight + 
							Mathf.Lerp(minHeight, maxHeight, 
							heightStartCurve.Evaluate(curveTimer / layerComponents[i].heightTimer));
			}
			
			layerComponents[i].compTrans.position = position;
		}
	}
	
	public void AddLayerComponent(LayerComponent comp)
	{
		position = comp.compTrans.position;
		
		if (curveTimer < comp.heightTimer)
		{
			position.y 	=	comp.targetHeight + 
							Mathf.Lerp(minHeight, maxHeight, 
							heightStartCurve.Evaluate(curveTimer / comp.heightTimer));
		}
		
		comp.compTrans.position = position;
		
		// The curve height is applied before activation, so the object does not appear for a frame
		// at its old y.
		comp.compTrans.gameObject.SetActive(true);
		comp.compTrans.parent = mTrans;
		
		layerComponents.Add(comp);
	}
	
	public bool RemoveLayerComponent(LayerComponent comp)
	{
		// Deactivates even when the component is not listed; the return value tells callers which
		// layer held it.
		comp.compTrans.gameObject.SetActive(false);
		
		if (layerComponents.Contains(comp))
		{
			layerComponents.Remove(comp);
			return true;
		}
		else
			return false;
	}
	
	public void StartLayer()
	{
		curveTimer = 0;
	}
	
	public void StopLayer()
	{
		curveTimer = 0;
		inverseTimer = false;
	}
	
	public void MakeInverseTimer()
	{
		inverseTimer = true;
		curveTimer = 1;
	}

}
