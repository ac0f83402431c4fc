/*
 * Judges whether a target passes through this gate's sprite and leaves the outcome to subclasses.
 * Awake must run before GateLogicInitialization, which reads the cached transform to measure the
 * gate's starting distance from the right screen edge. Each frame Update then sets distPercent
 * from that distance, drives the helper arrow, and fires exactly one outcome once the gate's x
 * falls behind the target's x. A 2D trigger contact with the target can fire the hit earlier, and
 * OnDisable clears both flags so the gate needs a new initialization.
 */
using UnityEngine;

/// <summary>
/// Subclasses supply the reactions and call GateTriggered or GateMissed to show the green or red
/// marks.
/// </summary>
public abstract class GateLogic : MonoBehaviour {
	public SpriteRenderer spriteRenderer;
	public Transform mark_I_G;
	public Transform mark_II_G;
	public Transform mark_I_R;
	public Transform mark_II_R;

	protected Transform mTarget;
	protected Transform mTrans;
	protected ArrowHelper arrowHelper;
	
	private bool initialized;
	private bool gateActive;
	
	protected bool activeArrowHelper;

	protected Camera mainCamera;

	private Vector3 screenEntryPoint;
	private Vector3 topPoint;
	
	protected Vector3 worldEntryPoint;
	protected Vector3 worldTopPoint;
	
	protected float maxDist;
	protected float cDist;
	protected float distPercent;
	
	protected abstract void OnTriggerEvent();
	protected abstract void OnMissBelowEvent();
	protected abstract void OnMissAboveEvent();
	protected abstract void UpdateHelperArrow();
	protected abstract void DisableEvent();
	


	public void GateLogicInitialization(Transform target, Camera main, ArrowHelper helper) {
		arrowHelper     = helper;
		mainCamera      = main;
		initialized     = true;
		mTarget         = target;
		gateActive      = true;
		activeArrowHelper = true;


		// The entry point is the right screen edge at the gate's height and depth 0, as Update
		// measures cDist, so distPercent starts at 0.
		screenEntryPoint.x = Screen.width;
		worldEntryPoint = mainCamera.ScreenToWorldPoint(screenEntryPoint);
		worldEntryPoint.y = mTrans.position.y;
		worldEntryPoint.z = 0;
		// Fixed at the start, so distPercent = 1 - cDist/maxDist; with maxDist 10 and cDist 4 it
		// reads 0.6.
		maxDist = Vector3.Distance(mTrans.position,worldEntryPoint);

		// topPoint.x stays 0, so this is the world position of the screen's top-left corner.
		topPoint.y = Screen.height;
		worldTopPoint = mainCamera.ScreenToWorldPoint(topPoint);
		
		// All four marks start hidden, so a pooled gate shows no result from its previous use.
		mark_I_G.gameObject.SetActive(false);
		mark_II_G.gameObject.SetActive(false);
		mark_I_R.gameObject.SetActive(false);
		mark_II_R.gameObject.SetActive(false);
	}

	void Awake() {
		mTrans      = transform;
	}

	void OnDisable() {
		initialized = false;
		gateActive  = false;
	}

	
	void Update() {
		if(!initialized || !gateActive)
			return;
		
		// Reprojected every frame because the camera can move while the stored screen point stays
		// fixed.
		worldEntryPoint       = mainCamera.ScreenToWorldPoint(screenEntryPoint);
		worldEntryPoint.y     = mTrans.position.y;
		worldEntryPoint.z     = 0;

		cDist                 = Vector3.Distance(worldEntryPoint,mTrans.position);
		distPercent           = 1f - cDist/maxDist;
		
		if(arrowHelper) {
			if(!arrowHelper.PeakReached) {
				arrowHelper.gameObject.SetActive(true);
				UpdateHelperArrow();
			}
			else if(GetType() == typeof(TunelGate))
				UpdateHelperArrow();
		}

		
		// The target has passed the gate, so its height is compared with the sprite's world
		// bounds, inclusive at both ends.
		if(mTrans.position.x < mTarget.position.x) {

			if(mTarget.position.y  >= spriteRenderer.bounds.min.y) {
				if(mTarget.position.y <= spriteRenderer.bounds.max.y) 
					OnTriggerEvent();
				else
					OnMissAboveEvent();
			}
			else {
				OnMissBelowEvent();
			}
			// Clearing the flag stops both Update and OnTriggerEnter2D from reporting this gate
			// again.
			gateActive = false;
		}

	}


	void OnTriggerEnter2D (Collider2D obj)  {
		if(!initialized) {
			Debug.LogWarning("Gate not initialized");
			return;
		}

		if(!gateActive) return;
		
		if(obj.transform.Equals(mTarget)) {
			OnTriggerEvent();
			gateActive = false;
		}
	}

	protected void GateMissed() {
		mark_I_R.gameObject.SetActive(true);
		mark_II_R.gameObject.SetActive(true);
	}
	
	protected void GateTriggered() {
		mark_I_G.gameObject.SetActive(true);
		mark_II_G.gameObject.SetActive(true);
	}
	
	public void Recicle() {
		DisableEvent();
	}
}
