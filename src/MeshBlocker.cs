/*
 * Places gaps the player must jump. While active, once the player is nextGenDistance from the last
 * pick, it rolls a length and puts the gap offset ahead. If GateGenerator reports that spot clear,
 * it stores the x range, shows jump marks and takes a pooled arrow. MeshGenerator uses
 * PointCantBeGenerated and the start and end getters to keep its surface out of that range.
 */
using UnityEngine;

public class MeshBlocker : MonoBehaviour 
{
	public static MeshBlocker instance {get; private set;}
	public float minGenDistance;
	public float maxGenDistance;
	public float minLength;
	public float maxLength;

	public float offset;

	public float helperInterval = 0;
	
	public JumpVisualHelper jumpHelper;
	
	private float nextGenDistance;
	private float length;

	private float maxDistance, cDistance;

	private Vector3 lastGen;
	private Vector3 pos;
	private Vector3 entryPoint;
	private Vector3 worldEntryPoint;
	private Transform playerRef;
	
	public float startPoint;
	public float endPoint;
	
	private bool isActive = false;

	private ArrowHelper helper;
	private Camera mainCamera;
	
	void Awake()
	{
		instance = this;
		// Rolled only here, so every gap uses the same spacing.
		nextGenDistance = Random.Range(minGenDistance, maxGenDistance);
		entryPoint.x = Screen.width;
		entryPoint.y = Screen.height/2;
	}

	void Start()
	{
		mainCamera = Camera.main;
	}
	
	void Update()
	{
		if(!isActive) return;
		if(!playerRef)
		{
			playerRef = PointToPointMovement.instance.transform;
		}
		worldEntryPoint = mainCamera.ScreenToWorldPoint(entryPoint);
		if(Vector3.Distance(lastGen, playerRef.position)>= nextGenDistance)
		{
			length = Random.Range(minLength, maxLength);
			// Rounds up past the next multiple of 0.5: 3.2 becomes 3.5, and 3.0 also becomes 3.5.
			length += 0.5f-length%0.5f;

			// Moved even when the spot is refused, so a refused gap waits a full spacing before
			// the next try.
			lastGen = playerRef.position;

			lastGen.x += offset;

			if(GateGenerator.instance.CheckIfPositionIsClear(lastGen))
			{
				startPoint = lastGen.x;
				endPoint = startPoint+length;

				CreateVisualMarks();
			}
			
		}

		// The arrow is returned once the gap's start reaches the screen's right edge.
		if(startPoint<=worldEntryPoint.x && helper != null)
		{
			HelperArrowPool.instance.RecicleJumpArrowHelper(helper);
			helper = null;
		}

		if(helper!=null)
		{
			pos.x = startPoint;
			pos.y = playerRef.position.y;
			if(startPoint>=playerRef.position.x)
			{
				// Inside helperInterval the arrow tracks how far the gap has come since
				// maxDistance was last measured outside it: 30 then 15 gives 0.5.
				if(Vector3.Distance(pos, playerRef.position) < helperInterval)
				{
					if(helper.PeakReached)
					{
						HelperArrowPool.instance.RecicleJumpArrowHelper(helper);
						helper = null;
						
						return;
					}
					cDistance = Vector3.Distance(pos, worldEntryPoint);
					helper.HorizontalPercentToWorldPoint(1-(cDistance/maxDistance), 0.5f, (cDistance-20)*MathConstants.distanceMultiplicator);
				}
				else
				{
					maxDistance = Vector3.Distance(pos, worldEntryPoint);
					helper.HorizontalPercentToWorldPoint(-1,0.5f,-1);
				}

			}
			else
			{
				helper.HorizontalPercentToWorldPoint(-1,0.5f,-1);
			}
		}
	}

	public Vector3 nextPoint
	{
		get
		{
			return Vector3.right*(startPoint+endPoint)/2f;
		}
	}

	public Vector3 GetEndPoint(Vector3 refPos)
	{
		refPos.x = endPoint;
		refPos.z = 0;
		return refPos;
	}
	
	public Vector3 GetStartPoint(Vector3 refPos)
	{
		refPos.x = startPoint;
		refPos.z = 0;
		return refPos;
	}

	void CreateVisualMarks()
	{
		jumpHelper.SetVisualHelper(startPoint, endPoint);

		if(helper==null)
		{
			helper = HelperArrowPool.instance.GetJumpArrowHelper();
		}
		
		helper.HorizontalPercentToWorldPoint(-1,0.5f,-1);
	}
	
	public void StartGen()
	{
		isActive = true;
		// Parks the range far left at -200 until the first gap is placed.
		startPoint = endPoint = -200;
	}
	
	public void StopGen()
	{
		isActive = false;
		jumpHelper.HideHelper();
	}

	public bool PointCantBeGenerated(Vector3 point)
	{
		if(!isActive) return false;
		// Both ends count as inside; when inactive nothing is blocked.
		return (point.x>=startPoint && point.x<=endPoint);
	}
}
