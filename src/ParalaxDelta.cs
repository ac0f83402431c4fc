/*
 * Measures how far the player moved in x and z each frame so that parallax layers can scroll by
 * it; the static Delta reads the single instance.
 */
using UnityEngine;

public class ParalaxDelta : MonoBehaviour 
{
	private static ParalaxDelta instance;
			
	private Vector3 lastFrame,
					thisFrame,
					delta;
				
	private Transform target;
	private bool ignoreLastframe;
			
	public static Vector3 Delta
	{
		get
		{
			if (!GameController.GamePaused)
				return instance.delta;
			else
			{
				// While paused, returns a fixed small step to the right: the start speed's length
				// divided by 1000.
				return Vector3.right * MathConstants.PlayerStartSpeed.magnitude * (1 / 1000f);
			}
		}
	}
			
	private void Awake()
	{
		instance = this;
	}
	
	private void Start()
	{
		ResetDelta();
	}
			
	private void Update()
	{
		if (GameController.GameStarted && !GameController.PlayerIsDead && !GameController.GamePaused)
		{
			target = PointToPointMovement.instance.PlayerTrans;
			
			thisFrame = target.position;
			thisFrame.y = 0;
			
			// The first frame after a reset yields a zero delta instead of a jump from a stale
			// position.
			if (ignoreLastframe)
			{
				lastFrame = thisFrame;
				ignoreLastframe = false;
			}
			
			delta = thisFrame - lastFrame;
			
			lastFrame = thisFrame;	
		
		}
	}
			
	public static void ResetDelta()
	{
		// One frame of start speed at 60 frames per second, used until tracking resumes.
		instance.delta = MathConstants.PlayerStartSpeed / 60f;
		instance.delta.y = 0;
		
		instance.ignoreLastframe = true;
	}
}
