/*
 * Keeps a pool of 50 coins and spawns them ahead of the player. Each time the player's x passes
 * lastSpawn, GenCoin moves lastSpawn forward by a random gap and places either a single coin or
 * two line patterns. Each pattern leaves lastSpawn at its last step, so the next spawn continues
 * after it. LateUpdate sends coins that pass the left screen edge back to the pool. StartCoinGen
 * reads mainCamera, so it needs Start to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinGenerator : MonoBehaviour {

	/// <summary>
	/// The step between coins in a pattern: 4 units to the right and, for sloped patterns, 1 unit
	/// up or down.
	/// </summary>
	private const float linearX = 4f;
	private const float linearY = 1f;

	private static CoinGenerator instance;
	public static CoinGenerator Instance {
		get {
			return instance;
		}
	}

	public GameObject coinTemplate;
	public float minDistance;
	public float maxDistance;
	public Transform topAnchor;
	public Transform downAnchor;

	private List<Coin> coinPool;
	private List<Coin> activeCoins;
	private Camera mainCamera;
	private GameObject go;
	private Coin currentCoin;
	private Vector3 lastSpawn;
	private Vector3 leftBotEdge;
	private Vector3 leftTopEdge;

	private float randomX;
	private float randomY;

	/// <summary>
	/// Maps keys 1 to 3 to the three pattern generators; the integer Random.Range(1,4) never
	/// returns 4, so every key drawn exists.
	/// </summary>
	private System.Collections.Generic.Dictionary<int,VoidVector3> mapped;

	void Awake() {
		instance = this;
		coinPool = new List<Coin>();
		activeCoins = new List<Coin>();
	}

	void Start() {
		mainCamera = Camera.main;
		mapped = new Dictionary<int, VoidVector3>();
		mapped.Add(1,new VoidVector3(GenLinearXCoins));
		mapped.Add(2,new VoidVector3(GenLinearYUpCoins));
		mapped.Add(3,new VoidVector3(GenLinearYDownCoins));
		// Exactly 50 coins are created here, and no more are instantiated later; spawns draw from
		// this list.
		for(int i = 0 ; i < 50 ; i ++) {
			go = Instantiate(coinTemplate) as GameObject;
			currentCoin = go.GetComponent<Coin>();
			currentCoin.CoinTrans.parent = transform;
			coinPool.Add(currentCoin);
			currentCoin.DisableCoin();
		}
	}

	void Update() {

		if(GameController.GameStarted && !GameController.PlayerIsDead) {
			// A new spawn happens only once the player has moved past the x of the previous spawn.
			if(PointToPointMovement.instance.Position.x > lastSpawn.x) {
				GenCoin();
			}
		}
	}

	void LateUpdate() {
		// The recycle line is the world point 100 pixels left of the screen's left edge, so coins
		// are removed only after they are fully out of view.
		leftBotEdge = mainCamera.ScreenToWorldPoint(Vector3.left * 100);
		leftTopEdge = mainCamera.ScreenToWorldPoint(Vector3.left * 100 + Vector3.up * Screen.height);
		for(int i = 0 ; i < activeCoins.Count ; i ++) {
			currentCoin = activeCoins[i];
			if(currentCoin.CoinTrans.position.x < leftBotEdge.x) {
				activeCoins.Remove(currentCoin);
				currentCoin.gameObject.SetActive(false);
				currentCoin.DisableCoin();
				coinPool.Add(currentCoin);
			}
		}
	}

	public void StartCoinGen() {
		// The first spawn is measured from the off-screen left edge, and z is zeroed so coins sit
		// on the gameplay plane.
		lastSpawn = leftBotEdge = mainCamera.ScreenToWorldPoint(Vector3.left * 100);
		leftTopEdge = mainCamera.ScreenToWorldPoint(Vector3.left * 100 + Vector3.up * Screen.height);
		lastSpawn.z = 0f;
		GenCoin();
	}

	/// <summary>
	/// Disables the coins as LateUpdate does, so none stays in the magnet's tracking list.
	/// </summary>
	public void ClearCoins() {
		for(int i = 0 ; i < activeCoins.Count ; i ++) {
			currentCoin = activeCoins[i];
			currentCoin.gameObject.SetActive(false);
			currentCoin.DisableCoin();
			coinPool.Add(currentCoin);
		}
		activeCoins.Clear();
	}

	private void GenCoin() {
		randomX = Random.Range(minDistance,maxDistance);
		// Keeps the spawn one unit inside the top and bottom of the visible area.
		randomY = Random.Range(leftBotEdge.y + 1f,leftTopEdge.y - 1f);
		lastSpawn.x += randomX;
		lastSpawn.y = randomY;
		// The integer Random.Range(0,100) gives 0 to 99, so values 13 to 99 (87 in 100) place a
		// single tracked coin. Otherwise two random patterns run: the second reads lastSpawn after
		// the first has moved it, so it starts where the first ended, and only the first coin of
		// the first pattern gets an arrow.
		if(Random.Range(0,100) > 12.5f) {
			GenCoinAtPoint(lastSpawn,true);
		}else{
			mapped[Random.Range(1,4)].Invoke(lastSpawn,true);
			mapped[Random.Range(1,4)].Invoke(lastSpawn,false);
		}
	}

	private void GenLinearXCoins(Vector3 startPoint,bool track) {
		for(int i = 0 ; i < 5 ; i ++) {
			startPoint += Vector3.right * linearX;
			// Stops the pattern at the first step that reaches either anchor, storing that step in
			// lastSpawn.
			if(startPoint.y >= topAnchor.position.y || startPoint.y <= downAnchor.position.y) {
				lastSpawn = startPoint;
				return;
			}
			GenCoinAtPoint(startPoint,i == 0 && track,1);
		}
		lastSpawn = startPoint;
	}

	private void GenLinearYUpCoins(Vector3 startPoint,bool track) {
		for(int i = 0 ; i < 5 ; i ++) {
			// Each step goes 4 right and 1 up: from (x,y) the coins land at (x+4,y+1) through
			// (x+20,y+5) unless the top anchor cuts the line short.
			startPoint += Vector3.right * linearX + Vector3.up * linearY;
			if(startPoint.y >= topAnchor.position.y) {
				lastSpawn = startPoint;
				return;
			}
			GenCoinAtPoint(startPoint,i == 0 && track,1);
		}
		lastSpawn = startPoint;
	}

	private void GenLinearYDownCoins(Vector3 startPoint,bool track) {
		for(int i = 0 ; i < 5 ; i ++) {
			startPoint += Vector3.right * linearX - Vector3.up * linearY;
			// The pattern ends as soon as a step reaches the bottom anchor.
			if(startPoint.y <= downAnchor.position.y) {
				lastSpawn = startPoint;
				return;
			}
			GenCoinAtPoint(startPoint,i == 0 && track,1);
		}
		lastSpawn = startPoint;
	}

	/// <summary>
	/// With coins left at 0, the count comes from the score's time multiplier: 1.5 gives (int)3 - 1
	/// = 2. Pattern coins pass 1.
	/// </summary>
	private void GenCoinAtPoint(Vector3 point,bool track,int coins = 0) {
		currentCoin = coinPool[0];
		coinPool.RemoveAt(0);
		activeCoins.Add(currentCoin);
		// The coin is reset before it is shown and moved, and EnableCoin runs last so its magnet
		// registration and arrow helper see the coin at its new position.
		currentCoin.ResetCoin();
		if(coins == 0) {
			currentCoin.CoinCount = ((int)(ScoreSystem.Instance.TimeMultiplicator * 2f) - 1);
		}else{
			currentCoin.CoinCount = coins;
		}
		currentCoin.gameObject.SetActive(true);
		currentCoin.CoinTrans.position = point;
		currentCoin.EnableCoin(track);
	}
}
