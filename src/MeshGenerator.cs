/*
 * Turns touch drags into a ground strip whose vertices sit in (bottom, top) pairs. Pairs are added
 * as the touch moves right and trimmed once off-screen left, and each frame they are rebuilt into
 * triangles, UVs and an edge collider along the tops. Gaps from MeshBlocker are bridged by pairs
 * whose top sits at belowCameraPoint. New tops also go to TerrainPoints and mostly to ParalaxMesh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Inspector-set sorting layer name and order; MousePointer copies them onto its particle renderer.
/// </summary>
[System.Serializable]
public class SortingLayer
{
	public string sortingLayerName;
	public int sortingLayerOrder;
}

public class MeshGenerator : MonoBehaviour
{
	public static MeshGenerator instance {get; private set;}
	
	const float vertexDistance = 0.4f;
	TerrainPoints terrainPoints;
	
	BetterList<Vector3> newVert;
	BetterList<int> newTrig;
	BetterList<Vector2> newUv;
	
	Vector3 mouseWorldPoint, lastFrameWorldPoint, speedRelative, uvVector;
	Vector3 gCollect, last;
	Vector3[] meshPoint, corners;
	
	Vector3[] avgPoints;
	
	BetterList<Vector2> edgePoints;
	
	float belowCameraPoint, leftCameraPoint;
	
	float vertexDistX, vertexDistC;
	float screenHeight;
	float leftZeroPoint;

	Mesh mesh;
	
	EdgeCollider2D edgeCollider;
	Camera main;
	
	/// <summary>
	/// Set once anything has been drawn since Restart, so a later stroke bridges from the old
	/// surface instead of starting at the screen's left.
	/// </summary>
	bool firstTap = false;
	/// <summary>
	/// True while the current drag keeps extending the surface; cleared on release, death or
	/// reaching a gap.
	/// </summary>
	bool continuousTap = false;
	bool disrupted = false;
	

	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		terrainPoints = GetComponent<TerrainPoints>();
		
		newVert = new BetterList<Vector3> ();
		newTrig = new BetterList<int> ();
		newUv = new BetterList<Vector2> ();
		
		edgePoints = new BetterList<Vector2>();
		
		mesh = GetComponent<MeshFilter> ().sharedMesh;
		
		edgeCollider = GetComponent<EdgeCollider2D> ();
		main = Camera.main;
		
		meshPoint = new Vector3[4];
		corners = new Vector3[4];
		avgPoints = new Vector3[5];
		
		// World y 500 px below the screen bottom, fixed at Start: the strip's bottom edge and the
		// height of gap bridges.
		belowCameraPoint = main.ScreenToWorldPoint (new Vector3 (0, -500, 0)).y;
		
		screenHeight = main.ScreenToWorldPoint (new Vector3 (0, Screen.height, 0)).y - main.ScreenToWorldPoint (Vector3.zero).y;
		
		// Starts 100 px left of the screen so a first touch lies to its right.
		lastFrameWorldPoint = main.ScreenToWorldPoint (Vector3.left * 100);
		
		mesh.name = "customMesh";
		mesh.Clear();
	}

	void Update ()
	{	

		if (GameController.GameStarted && !GameController.GamePaused)
		{
			if (!GameController.PlayerIsDead)
			{
				leftCameraPoint = main.ScreenToWorldPoint (Vector3.left * 100).x;
				leftZeroPoint = main.ScreenToWorldPoint(Vector3.zero).x;
				
				terrainPoints.SetPoints (leftCameraPoint, belowCameraPoint);
				
				for (int i = 0; i < newVert.size; i ++)
				{
					// Pairs sit at even indices, so i moves by two with the line below. A pair
					// goes once it is past the 100 px left point and the next pair is left of the
					// screen edge; the last two pairs always stay. The next pair then shifts into
					// i and waits for a later frame.
					if (i<(newVert.size-4) && newVert.buffer[i].x <= leftCameraPoint && newVert.buffer[i + 2].x < leftZeroPoint)
					{
						newVert.RemoveAt(i);
						newVert.RemoveAt(i);
					}
					i = i + 1;
				}
				newTrig.Clear ();
				newUv.Clear ();

				if(GameController.OnTouch)
				{
					mouseWorldPoint = main.ScreenToWorldPoint ((Vector3)TouchMask.instance.gameTouchData.position);

					if(TouchMask.instance.clickedOnTrigger)
					{
						if(!MeshBlocker.instance.PointCantBeGenerated(mouseWorldPoint))
						{

							// Only rightward movement adds geometry; otherwise lastFrameWorldPoint
							// just follows the touch height.
							if(mouseWorldPoint.x>lastFrameWorldPoint.x)
							{
								if(continuousTap)
								{
									// Each pass adds one pair and moves lastFrameWorldPoint up to
									// 0.4 units toward the touch, so a flat 2-unit move adds about
									// five pairs.
									while(lastFrameWorldPoint.x<mouseWorldPoint.x)
									{
										if (newVert.size > 2)
										{
											meshPoint = GetMeshCorners (lastFrameWorldPoint, mouseWorldPoint);
										}
										else
										{
											meshPoint = GetMeshCorners (GetCameraLeftWorldPoint (mouseWorldPoint), mouseWorldPoint);
										}
										
										UpdateAvgQueue ();
										// The new top is the mean of the two newest tops and the
										// touch, x included, then 0.25 right: (10,2), (9.6,4) and
										// touch (12,8) give (10.78, 4.67).
										meshPoint [3] = (avgPoints [0] + avgPoints [1] + meshPoint [3]) / 3;

										meshPoint[3].x += 0.25f;
										meshPoint[2].x = meshPoint[3].x;
										
										newVert.Add (meshPoint [2]);
										newVert.Add (meshPoint [3]);
										
										terrainPoints.AddPoint (meshPoint [3]);
										ParalaxMesh.Instance.AddMeshPoint(meshPoint[3]);

										lastFrameWorldPoint = Vector3.MoveTowards(lastFrameWorldPoint, mouseWorldPoint, vertexDistance);
									}


								}
								else if (firstTap)
								{

									// A stroke after a break first lays a strip at bridge height
									// up to the touch x. It starts from the gap's end if the last
									// followed point is inside the gap, or from the last vertex
									// otherwise.
									if(MeshBlocker.instance.PointCantBeGenerated(lastFrameWorldPoint))
									{
										meshPoint = GetMeshCornersForBottomSide(MeshBlocker.instance.GetEndPoint(lastFrameWorldPoint), mouseWorldPoint);
										newVert.Add (meshPoint [0]);
										newVert.Add (meshPoint [1]);
										newVert.Add (meshPoint [2]);
										newVert.Add (meshPoint [3]);
										
										terrainPoints.AddPoint (meshPoint [1]);
										terrainPoints.AddPoint (meshPoint [3]);
										
										ParalaxMesh.Instance.AddMeshPoint(meshPoint[1]);
										ParalaxMesh.Instance.AddMeshPoint(meshPoint[3]);
									}
									else
									{
										meshPoint = GetMeshCornersForBottomSide(newVert.buffer[newVert.size-1], mouseWorldPoint);
										newVert.Add (meshPoint [0]);
										newVert.Add (meshPoint [1]);
										newVert.Add (meshPoint [2]);
										newVert.Add (meshPoint [3]);
										
										terrainPoints.AddPoint (meshPoint [1]);
										terrainPoints.AddPoint (meshPoint [3]);
										
										ParalaxMesh.Instance.AddMeshPoint(meshPoint[1]);
										ParalaxMesh.Instance.AddMeshPoint(meshPoint[3]);
									}





									// Equal start and end give two pairs at the touch x, lifting
									// the surface straight from bridge height to the touch.
									meshPoint = GetMeshCorners(mouseWorldPoint, mouseWorldPoint);
									newVert.Add (meshPoint [0]);
									newVert.Add (meshPoint [1]);
									newVert.Add (meshPoint [2]);
									newVert.Add (meshPoint [3]);
									
									terrainPoints.AddPoint (meshPoint [1]);
									terrainPoints.AddPoint (meshPoint [3]);
									
									ParalaxMesh.Instance.AddMeshPoint(meshPoint[1]);
									ParalaxMesh.Instance.AddMeshPoint(meshPoint[3]);
								}
								else
								{
									// Very first stroke: a flat run at touch height goes from 100
									// px left of the screen to 1 unit before the touch, then pairs
									// follow at that point and at the touch.
									gCollect.x = mouseWorldPoint.x-1;
									gCollect.y = mouseWorldPoint.y;
									
									meshPoint = GetMeshCorners ( GetCameraLeftWorldPoint (mouseWorldPoint, 100), gCollect);
									
									newVert.Add (meshPoint [0]);
									newVert.Add (meshPoint [1]);

									terrainPoints.AddPoint (meshPoint [1]);

									last = newVert.buffer[newVert.size-1];
									while(last.x<gCollect.x)
									{
										// The first pass repeats the opening pair's x; each later
										// one sits 0.4 further right, and these points skip
										// ParalaxMesh.
										meshPoint = GetMeshCorners(newVert.buffer[newVert.size-1], last);
										newVert.Add (meshPoint [2]);
										newVert.Add (meshPoint [3]);
										
										terrainPoints.AddPoint (meshPoint [3]);
										
										last.x = Mathf.MoveTowards(last.x, gCollect.x, vertexDistance);
									}



									
									
									gCollect.x = mouseWorldPoint.x-1;
									gCollect.y = mouseWorldPoint.y;
									
									
									meshPoint = GetMeshCorners(gCollect, mouseWorldPoint);
									newVert.Add (meshPoint [0]);
									newVert.Add (meshPoint [1]);
									newVert.Add (meshPoint [2]);
									newVert.Add (meshPoint [3]);
									
									terrainPoints.AddPoint (meshPoint [1]);
									terrainPoints.AddPoint (meshPoint [3]);
									
									ParalaxMesh.Instance.AddMeshPoint(meshPoint[1]);
									ParalaxMesh.Instance.AddMeshPoint(meshPoint[3]);
								}




								lastFrameWorldPoint = mouseWorldPoint;
							}
							else
							{
								lastFrameWorldPoint.y = mouseWorldPoint.y;
							}
							firstTap = true;
							continuousTap = true;
						}
						else
						{
							if(continuousTap)
							{
								// Reaching a gap closes the stroke once: a pair at the gap's start
								// x and touch height, then two pairs at that x with tops at
								// belowCameraPoint. GetStartPoint overrides the shifted x, so only
								// the touch y carries through.
								meshPoint = GetMeshCorners(newVert.buffer[newVert.size-1], MeshBlocker.instance.GetStartPoint(mouseWorldPoint + Vector3.right*(MeshBlocker.instance.startPoint-newVert.buffer[newVert.size-1].x)));
								
								
								newVert.Add (meshPoint [2]);
								newVert.Add (meshPoint [3]);
								
								terrainPoints.AddPoint (meshPoint [3]);

								meshPoint = GetMeshCornersForBottomSide(newVert.buffer[newVert.size-1], MeshBlocker.instance.GetStartPoint(mouseWorldPoint + Vector3.right*(MeshBlocker.instance.startPoint-newVert.buffer[newVert.size-1].x)));
								newVert.Add (meshPoint [0]);
								newVert.Add (meshPoint [1]);
								newVert.Add (meshPoint [2]);
								newVert.Add (meshPoint [3]);
								
								terrainPoints.AddPoint (meshPoint [1]);
								terrainPoints.AddPoint (meshPoint [3]);
								
								ParalaxMesh.Instance.AddMeshPoint(meshPoint[1]);
								ParalaxMesh.Instance.AddMeshPoint(meshPoint[3]);
							}

							continuousTap = false;
						}

					}
					
				}
				else
				{
					continuousTap = false;
				}
			}
			else
			{
				continuousTap = false;
			}
			
			if (newVert.size > 3)
			{
				// Each i makes one triangle from i, i+1 and i+2, swapping the first two on odd i
				// to keep one winding: 4 vertices give (0,1,2) and (2,1,3).
				for (int i = 0; i < newVert.size - 2; i ++)
				{
					if (i % 2 == 0)
					{
						newTrig.Add (i);
						newTrig.Add (i + 1);
						newTrig.Add (i + 2);
					}
					else
					{
						newTrig.Add (i + 1);
						newTrig.Add (i);
						newTrig.Add (i + 2);
					}
				}

				vertexDistX = newVert.buffer[newVert.size-1].x - newVert.buffer[0].x;

				edgePoints.Clear();

				for(int i = 0; i<newVert.size; i++)
				{
					vertexDistC = newVert.buffer[i].x - newVert.buffer[0].x;
					if(i%2==0)
					{
						uvVector.x = vertexDistC/vertexDistX;
						// Bottom v leaves the top at 1 and scales with column height: screenHeight
						// 10, bottom -5 and top 3 give 0.2.
						uvVector.y = (screenHeight-newVert.buffer[i+1].y + newVert.buffer[i].y)/screenHeight;
						newUv.Add (uvVector);
					}
					else
					{
						// Only tops reach the collider, so over a gap it dips to belowCameraPoint.
						edgePoints.Add(newVert.buffer[i]);
						uvVector.x = vertexDistC/vertexDistX;
						uvVector.y = 1;
						newUv.Add (uvVector);
					}
				}

				edgeCollider.points = edgePoints.ToArray ();
				
				// Clearing drops the old triangles so a shorter vertex array can be assigned
				// without their indices running past it.
				mesh.Clear ();
				mesh.MarkDynamic ();
				
				// A Mesh needs equal uv and vertex counts.
				if (newUv.size > newVert.size)
					newUv.size = newVert.size;
				
				mesh.vertices = newVert.ToArray ();
				mesh.triangles = newTrig.ToArray ();
				mesh.uv = newUv.ToArray ();
				
				mesh.Optimize ();
				mesh.RecalculateNormals ();
			}
			else
			{
				mesh.Clear();
			}
		}
	}
	
	/// <summary>
	/// World point factor pixels left of the screen's left edge, at relativePos's height.
	/// </summary>
	Vector3 GetCameraLeftWorldPoint (Vector3 relativePos, float factor = 1)
	{
		Vector3 refPoint = main.ScreenToWorldPoint (Vector3.left * factor);
		refPoint.y = relativePos.y;
		return refPoint;
	}
	
	/// <summary>
	/// Fills and returns the one shared corners array (0 and 2 are bottoms, 1 and 3 are tops at the
	/// start and end x), so each call overwrites what meshPoint holds.
	/// </summary>
	Vector3[] GetMeshCorners (Vector3 start, Vector3 end)
	{
		corners [0].x = start.x;
		corners[0].y = belowCameraPoint;
		
		corners [1].x = start.x;
		corners [1].y = start.y;
		
		corners [2].x = end.x;
		corners[2].y = belowCameraPoint;
		
		corners [3].x = end.x;
		corners [3].y = end.y;
		
		return corners;
	}

	/// <summary>
	/// Same layout, but as a 1-unit strip under belowCameraPoint whose tops lie on it.
	/// </summary>
	Vector3[] GetMeshCornersForBottomSide (Vector3 start, Vector3 end)
	{
		corners [0].x = start.x;
		corners[0].y = belowCameraPoint-1;
		
		corners [1].x = start.x;
		corners [1].y = belowCameraPoint;
		
		corners [2].x = end.x;
		corners[2].y = belowCameraPoint-1;
		
		corners [3].x = end.x;
		corners [3].y = belowCameraPoint;
		
		return corners;
	}
	
	/// <summary>
	/// The new point stands in for surface vertices below the view, so gap bridges don't pull the
	/// average down.
	/// </summary>
	void UpdateAvgQueue ()
	{
		for (int i = 0; i < 5; i ++)
		{
			// avgPoints[i] takes the i-th newest top; slots beyond the list's start keep their old
			// value.
			if (i*2 + 1 < newVert.size)
			{
				if (newVert.buffer[(newVert.size - (i*2 + 1))].y > belowCameraPoint)
					avgPoints [i] = newVert.buffer[(newVert.size - (i*2 + 1))];
				else
					avgPoints [i] = meshPoint [3];
			}
		}
	}
	
	Vector3 GetAverage (Vector3 target)
	{
		for (int i = 0; i < 5; i ++)
			target += avgPoints [i];
		
		return target / 6;
	}
	
	public void ClearMeshData ()
	{
		StartCoroutine(ExitMesh());
	}

	/// <summary>
	/// Stroke data is cleared at once, while mesh.Clear and Restart wait for the length of the
	/// root's meshExit clip.
	/// </summary>
	IEnumerator ExitMesh()
	{

		newVert.Clear ();
		newTrig.Clear ();
		newUv.Clear();
		terrainPoints.Clear();
		edgePoints.Clear();

		transform.root.animation.CrossFade("meshExit");
		yield return new WaitForSeconds(transform.root.animation.GetClip("meshExit").length);
		
		mesh.Clear ();
		Restart ();
	}

	public void Restart ()
	{
		firstTap = false;
		continuousTap = false;
		lastFrameWorldPoint = main.ScreenToWorldPoint (Vector3.left * 100);
		transform.position = Vector3.zero;
	}
	
	public static Vector3 LastVertex
	{
		get
		{
			// An empty list or a missing instance throws here, and zero is returned instead.
			try
			{
				return instance.newVert.buffer[instance.newVert.size-1];
			}
			catch
			{
				return Vector3.zero;
			}
		}
	}
}
