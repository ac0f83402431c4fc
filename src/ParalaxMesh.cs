/*
 * Places pooled props along a mesh edge that is fed point by point through AddMeshPoint. While the
 * game is touched and the layer is active, Update spawns props behind the newest point, spaced by
 * sprite width and player speed. LateUpdate returns props that pass the left edge, and StopLayer
 * plays their exit animation before StopTheLayer re-pools every instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// One prop template and the number of copies of it that Start puts in the pool.
/// </summary>
[System.Serializable]
public class MeshLayerElement 
{
	public GameObject prefab;
	public int poolCount;
}

public class ParalaxMesh : ParalaxBase 
{
	private static ParalaxMesh instance;
	public static ParalaxMesh Instance
	{
		get
		{
			return instance;
		}
	}
	
	public MeshLayerElement[] templates;
	
	/// <summary>
	/// allPool keeps every instance for the full reset in StopTheLayer; objPool holds the idle
	/// props and activeObj the placed ones.
	/// </summary>
	private List<Transform> objPool, activeObj, allPool;
	private List<Vector3> points;
	
	private Camera mainCamera;
	
	private SpriteRenderer spriteRenderer;
	
	
	private GameObject go, goRef;
	private Transform goTrans;
	
	private float minDistance = 1.25f;
	
	private Vector3 lastMeshPoint, nextPoint, lastSpawn, position, prevPoint, edge, sp;
	private float requiredWidth;
	
	private bool relLastPos, blockRandom;
	
	private float BonusDist
	{
		get
		{
			return 1 + PointToPointMovement.instance.Speed.magnitude / MathConstants.PlayerAboveMediumSpeed.magnitude;
		}
	}
	
	private float div;
	
	private float AnimSpeed
	{
		get
		{
			return 1 + PointToPointMovement.instance.Speed.magnitude / MathConstants.PlayerAboveMediumSpeed.magnitude;
		}
	}
	
	private void Awake()
	{
		instance = this;
	}
	
	private void Start()
	{
		objPool = new List<Transform>();
		activeObj = new List<Transform>();
		allPool = new List<Transform>();
		points = new List<Vector3>();
		
		for (int i = 0; i < templates.Length; i++)
		{
			for (int j = 0; j < templates[i].poolCount; j++)
			{
				go = Instantiate(templates[i].prefab) as GameObject;
				goTrans = go.transform;
				
				goTrans.parent = transform;
				
				objPool.Add(goTrans);
				allPool.Add(goTrans);
				
				go.SetActive(false);
			}
		}
	}
	
	private void Update()
	{
		if (GameController.GameStarted)
		{
			// A screen point 200 pixels left of the view's lower left corner; its x is the recycle
			// line and its y the lowest spawn height.
			edge = mainCamera.ScreenToWorldPoint(Vector3.left * 200f);
			if (GameController.OnTouch && isActive)
			{
				// Set on every untouched frame, so the first touched frame restarts spawning at
				// the newest mesh point.
				if (relLastPos)
				{
					lastSpawn = lastMeshPoint;
					
					relLastPos = false;
				}
				
				while (lastSpawn.x < lastMeshPoint.x - 0.5f)
				{
					if (lastMeshPoint.y <= edge.y)
					{
						lastSpawn = lastMeshPoint;
						return;
					}
				
					if (MeshBlocker.instance.PointCantBeGenerated(lastMeshPoint))
					{
						lastSpawn.x = MeshBlocker.instance.endPoint;
						return;
					}
					
					// A prop that did not fit on an earlier frame is retried before a new random
					// pick.
					if (!blockRandom)
					{
						
						int randomID = Random.Range(0, objPool.Count);
					
						goTrans = objPool[randomID];
						go = goTrans.gameObject;
						objPool.RemoveAt(randomID);
					}
					else
					{
						blockRandom = false;
						go = goRef;
						goTrans = go.transform;
					}
					
					go.SetActive(true);
					
					spriteRenderer = go.GetComponentInChildren<SpriteRenderer>();
					
					
					div = PointToPointMovement.instance.Speed.magnitude / MathConstants.PlayerAboveMediumSpeed.magnitude;
					// The speed ratio is capped at 1, so the width factor runs from 1.5 at rest to
					// 3 at or above PlayerAboveMediumSpeed; a sprite 1 wide at ratio 0.5 needs
					// 2.25.
					div = div > 1f ? 1f : div;
				
					requiredWidth = (spriteRenderer.bounds.max.x - spriteRenderer.bounds.min.x) * Mathf.Lerp(1.5f, 3f, div);
					
					nextPoint = lastSpawn;
					nextPoint.x += requiredWidth;
					nextPoint.y = lastMeshPoint.y;
					nextPoint.z = 10f;
					
					// The prop must end at least 0.25 behind the newest point; if it does not, it
					// is hidden, kept in goRef and retried once more points arrive.
					if (lastSpawn.x + requiredWidth < lastMeshPoint.x - 0.25f)
					{
						lastSpawn.x += requiredWidth;
						
						lastSpawn.y = GetClosestY(lastSpawn.x);
						lastSpawn.z = 10f;
					
						// The minimum gap grows with speed: at a speed ratio of 0.6 it is 1.25 ×
						// 1.6 = 2.
						if (lastSpawn.x - prevPoint.x >= minDistance * BonusDist)
						{
							prevPoint = lastSpawn;
							
							goTrans.position 	= lastSpawn;
					
							activeObj.Add(goTrans);

							go.animation[go.animation.clip.name].speed = AnimSpeed;
					
							if (requiredWidth > 2)
								lastSpawn.x += 0.5f;
						
							// Drops the points left of the new spawn and ends the frame, so only
							// one prop is placed per frame while some point lies at or right of
							// it.
							for (int j = 0; j < points.Count; j++)
							{
								if (points[j].x >= lastSpawn.x)
								{
									points.RemoveRange(0, j);
									return;
								}
							}
						}
						else
						{
							// The prop is too close to the last placed one, so it returns to the
							// pool, though lastSpawn has already advanced.
							objPool.Add(goTrans);
							
							go.SetActive(false);
							
							return;
						}
					}
					else
					{
						blockRandom = true;
						go.SetActive(false);
						goRef = go;
						return;
					}
				}
			}
			else
			{
				relLastPos = GameController.GameStarted;
			}
		}
		else
		{
			for (int i = 0; i < activeObj.Count; i++)
			{
				go = activeObj[i].gameObject;
				go.SetActive(false);
				objPool.Add(activeObj[i]);
			}
			activeObj.Clear();
		}
	}
	
	private void LateUpdate()
	{
		if (isActive)
		{
			// The i-- keeps the index on the element that slid into the removed slot.
			for (int i = 0; i < activeObj.Count; i++)
			{
				if (activeObj[i].position.x < edge.x)
				{
					goTrans = activeObj[i];
				
					activeObj.RemoveAt(i--);
				
					goTrans.gameObject.SetActive(false);
					objPool.Add(goTrans);
				}
			}
		}
	}
	
	public void AddMeshPoint(Vector3 point)
	{
		point.x -= 1.0f;
		points.Add(point);
		
		lastMeshPoint = point;
	}
	
	/// <summary>
	/// Walks the points until the distance begins to grow and returns the y of the point before,
	/// the closest; with no match it falls back to the newest point's y.
	/// </summary>
	private float GetClosestY(float x)
	{
		float closest = 9999;
		float dist = closest;
		float y = lastMeshPoint.y;
		for (int i = 0; i < points.Count; i++)
		{
			dist = Mathf.Abs(points[i].x - x);
			if (dist > closest)
			{
				return y;
			}
			y = points[i].y;
			closest = dist;
		}
		
		return lastMeshPoint.y;
	}
	
	public override void StartLayer()
	{
		isActive = true;
		
		mainCamera = Camera.main;
		
		// Starts the spacing check 50 units to the left, so it does not hold back the first prop.
		prevPoint = Vector3.left * 50f;
		
		sp = mainCamera.ScreenToWorldPoint(Vector3.zero);
		lastSpawn = sp;
	}
	
	public override void StopLayer()
	{
		isActive = false;
		
		points.Clear();
		
		StartCoroutine(StopTheLayer());
		
		// The next start spawns from the saved lower left corner of the view.
		lastSpawn = sp;
	}
	
	IEnumerator StopTheLayer()
	{
		for (int i = 0; i < activeObj.Count; i++)
		{
			activeObj[i].animation.CrossFade("exit");
		}
		
		yield return new WaitForSeconds(MathConstants.exitAnimDuration);
		
		objPool.Clear();
		activeObj.Clear();
		
		for (int i = 0; i < allPool.Count; i++)
		{
			goTrans = allPool[i];
			goTrans.gameObject.SetActive(false);
			objPool.Add(goTrans);
		}
		// The prop held in goRef is back in the pool too, so it is not spawned from there again.
		blockRandom = false;
	}
}
