/*
 * Drives a looping strip of background segments. Awake makes one hidden copy per template, and
 * StartLayer lines them up spawnInterval apart from just left of the view and hands them to the
 * ParalaxLayer that scrolls them. Update moves any segment that leaves the left side to just after
 * the last one moved. StopLayer runs the layer's height curve backward, and one second later
 * HideBackground removes and hides the segments.
 */
using UnityEngine;
using System.Collections;

public class ParalaxContinuous : ParalaxBase 
{
	private static ParalaxContinuous instance;
		public static ParalaxContinuous Instance
		{
			get
			{
			return instance;
			}
		}
		
	public 	float targetHeight;		
	
	public 	GameObject[]	continuousTemplates;
	
	
	private LayerComponent[]	segments;		
	private LayerComponent lastMoved;	
	private GameObject segment;			
	private Transform	mTrans;		
	private Vector3 cameraLeftPoint;		
	private Vector3 newPos;			
	
	private void Awake()
	{
		instance = this;
		
		mTrans = transform;
		
		segments = new LayerComponent[continuousTemplates.Length];
		
		for (int i = 0; i < continuousTemplates.Length; i++)
		{
			segment = Instantiate(continuousTemplates[i]) as GameObject;
			
			segments[i].compTrans = segment.transform;
			segments[i].compTrans.parent = mTrans;
			segments[i].targetHeight = targetHeight;
			segments[i].heightTimer = entryInterval;
			
			segment.SetActive(false);
		}
	}
	
	private void Update()
	{
		if (isActive)
		{
			cameraLeftPoint = myLayer.mainCamera.ScreenToWorldPoint(Vector3.zero);
			cameraLeftPoint.x -= spawnInterval;
			
			for (int i = 0; i < segments.Length; i++)
			{
				// With a spacing of 0.75, a segment at or past the left edge minus 0.75 is placed
				// 0.75 to the right of lastMoved, so the spacing holds.
				if (segments[i].compTrans.position.x <= cameraLeftPoint.x)
				{
					newPos = lastMoved.compTrans.position;
					newPos.x += spawnInterval;
					segments[i].compTrans.position = newPos;
					
					lastMoved = segments[i];
				}
			}
		}
	}
	
	public override void StartLayer()
	{
		// Takes any segments still in the layer out first, so AddLayerComponent below does not
		// list them twice.
		ForceStop();
		
		// Cancels a pending hide from an earlier StopLayer, which would otherwise remove the
		// segments one second into this run; stopping by name works because the coroutine was
		// started by name.
		StopCoroutine("HideBackground");
		
		isActive = true;
		
		cameraLeftPoint = myLayer.mainCamera.ScreenToWorldPoint(Vector3.zero);
		cameraLeftPoint.y = 0;
		cameraLeftPoint.z = depth;
		cameraLeftPoint.x -= spawnInterval;
		
		for (int i = 0; i < segments.Length; i++)
		{	
			segments[i].compTrans.position = cameraLeftPoint;
			cameraLeftPoint.x += spawnInterval;
			myLayer.AddLayerComponent(segments[i]);
		}
		
		// The rightmost segment, which the first recycled segment attaches to.
		lastMoved = segments[segments.Length - 1];
		
		myLayer.StartLayer();
	}
	
	public override void StopLayer()
	{
		myLayer.MakeInverseTimer();
		StartCoroutine("HideBackground");
	}
	
	IEnumerator HideBackground()
	{
		yield return new WaitForSeconds(1);
		myLayer.StopLayer();
		isActive = false;
		for (int i = 0; i < segments.Length; i++)
		{
			myLayer.RemoveLayerComponent(segments[i]);
			segments[i].compTrans.gameObject.SetActive(false);
			segments[i].compTrans.parent = mTrans;
		}
	}
	
	private void ForceStop()
	{
		myLayer.StopLayer();
		isActive = false;
		
		for (int i = 0; i < segments.Length; i++)
		{
			myLayer.RemoveLayerComponent(segments[i]);
			segments[i].compTrans.gameObject.SetActive(false);
			segments[i].compTrans.parent = mTrans;
		}
	}
}
