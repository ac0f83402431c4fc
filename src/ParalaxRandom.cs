/*
 * Scatters copies of templates across two parallax layers. Awake makes ten hidden copies of each
 * template. StartLayer lays them all out rightward from the view's left edge at random spacing and
 * height, giving each to the main or the second layer. Update moves any copy that leaves the left
 * side past the last one moved. StopLayer reverses both layers' height curves, and one second
 * later HideContent removes and hides every copy.
 */
using UnityEngine;
using System.Collections;

public class ParalaxRandom : ParalaxBase 
{
	private static ParalaxRandom instance;
		public static 	ParalaxRandom Instance
		{
			get
			{
			return instance;
			}
		}
	
	public 	ParalaxLayer	secondLayer;
	public 	float 	minSize, maxSize;
	public 	float 	minDistance, maxDistance;
	public 	float	startHeight, endHeight;
	public 	GameObject[] randomTemplates;
	
	private LayerComponent[] segments;
	private LayerComponent lastMove;
	
	private GameObject go;
	private Transform mTrans;
	private Camera mainCamera;
	
	private Vector3 worldLeftPoint, worldRightPoint, position;
	
	private float height, length;
	
	private void Awake()
	{
		instance = this;
		
		mTrans = transform;
		
		// The copies interleave templates: with three templates, index 7 is copy 2 of template 1.
		segments = new LayerComponent[randomTemplates.Length * 10];
		
		mainCamera = Camera.main;
		
		for (int i = 0; i < 10; i++)
		{
			for (int j = 0; j < randomTemplates.Length; j++)
			{
				go = Instantiate(randomTemplates[j]) as GameObject;

				segments[i * randomTemplates.Length + j].compTrans = go.transform;	
				segments[i * randomTemplates.Length + j].compTrans.parent = mTrans;
				segments[i * randomTemplates.Length + j].heightTimer = entryInterval;
				
				go.SetActive(false);
			}
		}
	}
	
	private void Update()
	{
		if (isActive)
		{
			worldLeftPoint = mainCamera.ScreenToWorldPoint(Vector3.zero);
			worldLeftPoint.z = depth;
			worldLeftPoint.x -= 1;
		
			worldRightPoint = mainCamera.ScreenToWorldPoint(Vector3.right * Screen.width);
			worldRightPoint.z = depth;
		
			// Read once per frame; each recycled segment advances it, so segments recycled in the
			// same frame chain one after another.
			position = lastMove.compTrans.position;
		
			for (int i = 0; i < segments.Length; i++)
			{
				if (segments[i].compTrans.position.x <= worldLeftPoint.x)
				{
					length = Random.Range(minDistance, maxDistance);
					height = Random.Range(startHeight, endHeight);
				
					position.x += length;
					position.y = height;
					// A recycled segment gets a fresh random scale in either layer, replacing the
					// 0.3 set at start.
					segments[i].compTrans.localScale = Vector3.one * Random.Range(minSize, maxSize);
					
					segments[i].compTrans.position = position;
					
					lastMove = segments[i];
				}
			}
		}
	}
	
	public override void StartLayer()
	{
		isActive = true;
		
		worldLeftPoint = mainCamera.ScreenToWorldPoint(Vector3.zero);
		worldLeftPoint.z = depth;
		worldRightPoint = mainCamera.ScreenToWorldPoint(Vector3.right * Screen.width);
		worldRightPoint.z = depth;
		
		position = worldLeftPoint;
		
		for (int i = 0; i < segments.Length; i++)
		{
			// A prop still held from an earlier start is taken out first, so none is listed twice.
			if (!myLayer.RemoveLayerComponent(segments[i]))
				secondLayer.RemoveLayerComponent(segments[i]);
			
			length = Random.Range(minDistance, maxDistance);
			height = Random.Range(startHeight, endHeight);
			
			position.x += length;
			position.y = height;
			
			// The entry curve adds its offset on top of this random height.
			segments[i].targetHeight = height;
			segments[i].compTrans.position = position;
			
			// Range(0,5) on ints gives 0 to 4, so three in five segments go to myLayer at their
			// current scale and the rest shrink to 0.3 in secondLayer.
			if (Random.Range(0,5) < 3)
			{
				myLayer.AddLayerComponent(segments[i]);
			}
			else
			{
				segments[i].compTrans.localScale = Vector3.one * 0.3f;
				secondLayer.AddLayerComponent(segments[i]);
			}
		}
		
		lastMove = segments[segments.Length - 1];
		
		myLayer.StartLayer();
		secondLayer.StartLayer();
	}
	
	public override void StopLayer()
	{
		myLayer.MakeInverseTimer();
		secondLayer.MakeInverseTimer();
		
		StartCoroutine(HideContent());
	}
	
	IEnumerator HideContent()
	{
		yield return new WaitForSeconds(1);
		
		myLayer.StopLayer();
		secondLayer.StopLayer();
		
		isActive = false;
		
		for (int i = 0; i < segments.Length; i++)
		{
			// Each segment sits in one layer only, so the second removal runs only when the first
			// finds nothing.
			if (!myLayer.RemoveLayerComponent(segments[i]))
			{
				secondLayer.RemoveLayerComponent(segments[i]);
			}
			
			segments[i].compTrans.gameObject.SetActive(false);
			segments[i].compTrans.parent = mTrans;
		}
	}
}
