/*
 * Pre-instantiates hidden helper arrows of five kinds plus one player arrow, and lends them out.
 * Each Get call takes the first free arrow of its kind, moves it to that kind's active list,
 * resets it and tags its type; all but jump arrows are also keyed by the requesting GameObject.
 * LateUpdate watches those keys and reclaims an arrow once its key object goes inactive. ResetPool
 * takes back every lent arrow at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelperArrowPool : MonoBehaviour {
	public static HelperArrowPool instance						{get; private set;}

	/// <summary>
	/// Each template must carry an ArrowHelper, since that component is what the pools hold.
	/// </summary>
	public GameObject multiplicationArrowTemplate;
	public GameObject disruptionArrowTemplate;
	public GameObject tunelArrowTemplate;
	public GameObject jumpArrowTemplate;
	public GameObject playerArrowTemplate;
	public GameObject coinArrowTemplate;

	/// <summary>
	/// The player arrow is a single instance outside the pools and is never reclaimed.
	/// </summary>
	public ArrowHelper PlayerHelper								{get{return playerHelper;}}

	/// <summary>
	/// Free arrows per kind; every Get takes index 0.
	/// </summary>
	private List<ArrowHelper> multArrowPool;
	private List<ArrowHelper> disrArrowPool;
	private List<ArrowHelper> tunelArrowPool;
	private List<ArrowHelper> jumpArrowPool;
	private List<ArrowHelper> coinArrowPool;

	/// <summary>
	/// Arrows currently lent out; a Recicle call only returns an arrow to its pool when it is found
	/// here.
	/// </summary>
	private List<ArrowHelper> activeMultArrows;
	private List<ArrowHelper> activeDisrArrows;
	private List<ArrowHelper> activeTunelArrows;
	private List<ArrowHelper> activeJumpArrows;
	private List<ArrowHelper> activeCoinArrows;
	
	
	private ArrowHelper playerHelper;

	private Transform mTrans;
	private GameObject arrow;
	private GameObject playerArrow;
	private ArrowHelper comp;
	private Camera uiCamera;


	/// <summary>
	/// Maps each owner object to its arrow. Jump arrows are never added, so LateUpdate never
	/// reclaims them.
	/// </summary>
	private Dictionary<GameObject,ArrowHelper> activeArrows;
	/// <summary>
	/// Copying the keys into this buffer lets LateUpdate remove entries while it loops. It starts
	/// at 10 keys and grows when more keyed arrows are out at once.
	/// </summary>
	private GameObject[] keys;

	void Awake() {
		instance = this;
		mTrans = transform;

		// Capacities are only hints; the coin pool receives ten arrows below and grows past 3.
		multArrowPool 	= new List<ArrowHelper>(5);
		disrArrowPool 	= new List<ArrowHelper>(5);
		tunelArrowPool 	= new List<ArrowHelper>(5);
		jumpArrowPool 	= new List<ArrowHelper>(3);
		coinArrowPool 	= new List<ArrowHelper>(3);

		activeMultArrows = new List<ArrowHelper>(5);
		activeDisrArrows = new List<ArrowHelper>(5);
		activeTunelArrows = new List<ArrowHelper>(5);
		activeJumpArrows = new List<ArrowHelper>(3);
		activeCoinArrows = new List<ArrowHelper>(3);

		// Five multiplication, five disruption, five tunnel, three jump and ten coin arrows exist,
		// so no more of a kind can be out at once; a Get on an empty pool fails at index 0.
		for(int i=0;i<5;i++) {
			arrow = Instantiate(multiplicationArrowTemplate) as GameObject;
			comp = arrow.GetComponent<ArrowHelper>();
			arrow.SetActive(false);
			
			// Reparenting keeps the world scale, so local scale is reset to one afterwards.
			arrow.transform.parent = mTrans;
			arrow.transform.localScale = Vector3.one;
			multArrowPool.Add(comp);
		}
		
		for(int i=0;i<5;i++) {
			arrow = Instantiate(disruptionArrowTemplate) as GameObject;
			comp = arrow.GetComponent<ArrowHelper>();
			arrow.SetActive(false);
			
			arrow.transform.parent = mTrans;
			arrow.transform.localScale = Vector3.one;
			disrArrowPool.Add(comp);
		}
		
		for(int i=0;i<5;i++) {
			arrow = Instantiate(tunelArrowTemplate) as GameObject;
			comp = arrow.GetComponent<ArrowHelper>();
			arrow.SetActive(false);
			
			arrow.transform.parent = mTrans;
			arrow.transform.localScale = Vector3.one;
			tunelArrowPool.Add(comp);
		}
		
		for(int i=0;i<3;i++) {
			arrow = Instantiate(jumpArrowTemplate) as GameObject;
			comp = arrow.GetComponent<ArrowHelper>();
			arrow.SetActive(false);
			
			arrow.transform.parent = mTrans;
			arrow.transform.localScale = Vector3.one;
			jumpArrowPool.Add(comp);
		}

		for(int i=0;i<10;i++) {
			arrow = Instantiate(coinArrowTemplate) as GameObject;
			comp = arrow.GetComponent<ArrowHelper>();
			arrow.SetActive(false);
			
			arrow.transform.parent = mTrans;
			arrow.transform.localScale = Vector3.one;
			coinArrowPool.Add(comp);
		}

		playerArrow = Instantiate(playerArrowTemplate) as GameObject;
		playerHelper = playerArrow.GetComponent<ArrowHelper>();
		playerHelper.transform.parent = mTrans;
		playerHelper.transform.localScale = Vector3.one;
		// Unlike the pooled arrows, the player arrow stays active and starts at world height 20.
		playerHelper.transform.position = Vector3.up*20;

		activeArrows = new Dictionary<GameObject,ArrowHelper>();
		keys    = new GameObject[10];
	}
	
	void Start() {
		// Read in Start so UI.instance is set by then; PointIsOnScreen projects through this
		// camera.
		uiCamera = UI.instance.uiCamera;
	}
	
	
	void LateUpdate() {
		if(keys.Length < activeArrows.Count)
			keys = new GameObject[activeArrows.Count];
		activeArrows.Keys.CopyTo(keys,0);
		
		for(int i=0;i<activeArrows.Keys.Count;i++) {
			// activeSelf reads only the key object's own flag, not its parents'.
			if(!keys[i].activeSelf) {
				activeArrows[keys[i]].gameObject.SetActive(false);
				
				// The type tag picks the pool: Blue tunnel, Green multiplication, Orange jump, Red
				// disruption, Yellow coin.
				switch (activeArrows[keys[i]].myType) {
				case HelperType.Blue:
					RecicleTunelArrowHelper(activeArrows[keys[i]]);
					break;
				case HelperType.Green:
					RecicleMultArrowHelper(activeArrows[keys[i]]);
					break;
				case HelperType.Orange:
					RecicleJumpArrowHelper(activeArrows[keys[i]]);
					break;
				case HelperType.Red:
					RecicleDisrArrowHelper(activeArrows[keys[i]]);
					break;
				case HelperType.Yellow:
					RecicleCoinArrowHelper(activeArrows[keys[i]]);
					break;
				}
				
				activeArrows.Remove(keys[i]);						
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Dictionary.Add throws if go already holds a keyed arrow, so each owner can hold one at a
	/// time.
	/// </summary>
	public ArrowHelper GetMultArrowHelper(GameObject go) {
		comp = multArrowPool[0];		
		comp.gameObject.SetActive(true);
		multArrowPool.RemoveAt(0);
		
		activeMultArrows.Add(comp);
		comp.Reset();
		// The type is set after Reset; LateUpdate relies on it to pick the return pool.
		comp.myType = HelperType.Green;
		
		activeArrows.Add(go,comp);
		return comp;
	}
	
	/// <summary>
	/// An arrow can come back more than once: from its owner once its target is in view, from
	/// LateUpdate once the owner's key is deactivated, and from ResetPool. Only a return while it is
	/// out puts it in the pool, so no arrow is handed to two owners at once.
	/// </summary>
	public void RecicleMultArrowHelper(ArrowHelper ah) {
		// Parks the arrow at the pool's origin before hiding it.
		ah.transform.localPosition = Vector3.zero;
		ah.gameObject.SetActive(false);
		if(activeMultArrows.Remove(ah))
			multArrowPool.Add(ah);		
	}
	
	public ArrowHelper GetDisrArrowHelper(GameObject go) {
		comp = disrArrowPool[0];		
		comp.gameObject.SetActive(true);
		disrArrowPool.RemoveAt(0);
		activeDisrArrows.Add(comp);
		comp.Reset();
		comp.myType = HelperType.Red;
		activeArrows.Add(go,comp);
		return comp;
	}
	
	public void RecicleDisrArrowHelper(ArrowHelper ah) {
		ah.transform.localPosition = Vector3.zero;
		
		ah.gameObject.SetActive(false);
		if(activeDisrArrows.Remove(ah))
			disrArrowPool.Add(ah);		
	}
	
	public ArrowHelper GetTunelArrowHelper(GameObject go) {
		comp = tunelArrowPool[0];		
		comp.gameObject.SetActive(true);
		tunelArrowPool.RemoveAt(0);
		activeTunelArrows.Add(comp);
		comp.Reset();
		comp.myType = HelperType.Blue;
		activeArrows.Add(go,comp);
		return comp;
	}
	
	public void RecicleTunelArrowHelper(ArrowHelper ah) {
		ah.transform.localPosition = Vector3.zero;
		
		ah.gameObject.SetActive(false);
		if(activeTunelArrows.Remove(ah))
			tunelArrowPool.Add(ah);		
	}
	
	/// <summary>
	/// Not keyed by an owner, so only RecicleJumpArrowHelper or ResetPool brings it back.
	/// </summary>
	public ArrowHelper GetJumpArrowHelper() {
		comp = jumpArrowPool[0];		
		comp.gameObject.SetActive(true);
		jumpArrowPool.RemoveAt(0);
		activeJumpArrows.Add(comp);
		comp.Reset();
		comp.myType = HelperType.Orange;
		return comp;
	}
	
	public void RecicleJumpArrowHelper(ArrowHelper ah) {
		ah.transform.localPosition = Vector3.zero;
		
		ah.gameObject.SetActive(false);
		if(activeJumpArrows.Remove(ah))
			jumpArrowPool.Add(ah);		
	}
	
	public ArrowHelper GetCoinArrowHelper(GameObject go) {
		comp = coinArrowPool[0];		
		comp.gameObject.SetActive(true);
		coinArrowPool.RemoveAt(0);
		activeCoinArrows.Add(comp);
		comp.Reset();
		comp.myType = HelperType.Yellow;
		activeArrows.Add(go,comp);
		return comp;
	}
	
	public void RecicleCoinArrowHelper(ArrowHelper ah) {
		ah.transform.localPosition = Vector3.zero;
		
		ah.gameObject.SetActive(false);
		if(activeCoinArrows.Remove(ah))
			coinArrowPool.Add(ah);		
	}

	/// <summary>
	/// Returns every active arrow to its pool and forgets their keys, so LateUpdate does not take
	/// them back again once handed to new owners.
	/// </summary>
	public void ResetPool() {
		for(int i=0;i<activeMultArrows.Count;i++) {
			comp = activeMultArrows[i];
			comp.gameObject.SetActive(false);
			multArrowPool.Add(comp);
		}

		for(int i=0;i<activeDisrArrows.Count;i++) {
			comp = activeDisrArrows[i];
			comp.gameObject.SetActive(false);
			disrArrowPool.Add(comp);
		}

		for(int i=0;i<activeTunelArrows.Count;i++) {
			comp = activeTunelArrows[i];
			comp.gameObject.SetActive(false);
			tunelArrowPool.Add(comp);
		}

		for(int i=0;i<activeJumpArrows.Count;i++) {
			comp = activeJumpArrows[i];
			comp.gameObject.SetActive(false);
			jumpArrowPool.Add(comp);
		}
		for(int i=0;i<activeCoinArrows.Count;i++) {
			comp = activeCoinArrows[i];
			comp.gameObject.SetActive(false);
			coinArrowPool.Add(comp);
		}

		activeTunelArrows.Clear();
		activeMultArrows.Clear();
		activeDisrArrows.Clear();
		activeJumpArrows.Clear();
		activeCoinArrows.Clear();
		activeTunelArrows.Clear();
		activeArrows.Clear();
	}

	private bool PointIsOnScreen(Vector3 pos) {
		pos = uiCamera.WorldToScreenPoint(pos);
		// Strict comparisons count points on the exact screen edge as off-screen.
		return pos.x>0 && pos.x<Screen.width && pos.y>0 && pos.y<Screen.height;
	}

	/// <summary>
	/// Moves an arrow to a new owner so LateUpdate watches that object instead. Does nothing if
	/// oldKey holds no arrow; Add throws if newKey already holds one.
	/// </summary>
	public void ChangeArrowRef(GameObject oldKey,GameObject newKey) {
		if(activeArrows.ContainsKey(oldKey)) {
			activeArrows.Add(newKey,activeArrows[oldKey]);
			activeArrows.Remove(oldKey);
		}
	}
}
