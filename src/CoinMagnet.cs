/*
 * Each unpaused frame, moves registered coins into a caught list when they are close enough to the
 * magnet. Caught coins are sent flying to coinCatchSpot, and once they arrive they award coins and
 * are disabled. MagnetTimer counts down every unpaused frame, and each change is reported through
 * onMagnetTimeChange.
 */
using UnityEngine;

public class CoinMagnet : MonoBehaviour {

	private const float defaultDistance = 1f;

	public static SingleParamEventFloat onMagnetTimeChange;

	public static CoinMagnet instance { get; private set; }
	public Transform coinCatchSpot;

	public float magnetRange {
		get;
		set;
	}
	private float magTimer;
	public float MagnetTimer {
		get {
			return magTimer;
		}
		set {
			magTimer = value;
			if(onMagnetTimeChange != null) {
				onMagnetTimeChange(magTimer);
			}
		}
	}

	private BetterList<Coin> coinList;
	private BetterList<Coin> catchedCoins;
	private Coin currentCoin;
	private Transform mTrans;
	private float distance;
	
	void Awake() {
		instance = this;
		coinList = new BetterList<Coin>();
		catchedCoins = new BetterList<Coin>();
		mTrans = transform;
	}

	void Update() {

		if(!GameController.GamePaused) {

			for(int i = 0 ; i < coinList.size ; i ++) {
				distance = Vector3.Distance(coinList.buffer[i].CoinTrans.position,mTrans.position);
				// A coin within 1 unit is always caught. While the timer is above zero, coins
				// within magnetRange are caught too: with range 5, a coin 4 units away is caught.
				if(distance <= defaultDistance || (MagnetTimer > 0f && distance <= magnetRange)) {
					currentCoin = coinList.buffer[i];
					coinList.Remove(currentCoin);
					catchedCoins.Add(currentCoin);
				}
			}

			for(int i = 0 ; i < catchedCoins.size ; i ++) {
				currentCoin = catchedCoins.buffer[i];
				// Called every frame, but Coin ignores every call after the first, so the start
				// speed is taken from the player's speed when the coin was caught.
				currentCoin.BeginTracking(coinCatchSpot,PointToPointMovement.instance.Speed.magnitude);
				if(Vector3.Distance(currentCoin.CoinTrans.position,coinCatchSpot.position) < 2f) {
					OnCoinTouch(currentCoin);
					catchedCoins.Remove(currentCoin);
					currentCoin.DisableCoin();
				}
			}
			// The timer keeps falling past zero, and listeners are notified every unpaused frame.
			MagnetTimer -= Time.deltaTime;
		}
	}

	public void ActivateMagnet(float time,float rng) {
		magnetRange = rng;
		MagnetTimer = time;
	}

	public void AddCoinToTracking(Coin coin) {
		coinList.Add(coin);
	}

	public void RemoveCoinFromTracking(Coin coin) {
		coinList.Remove(coin);
	}

	private void OnCoinTouch(Coin coin) {
		FocusedInfo.Instance.DisplayCoinInfo("+" + coin.CoinCount + (coin.CoinCount > 1 ? " coins" : " coin"),1.5f);
		// Cloak doubles the reward: a coin worth 3 adds 6.
		ScoreSystem.Instance.Coins += coin.CoinCount * (CloakSimulator.CloakEnabled ? 2 : 1);
		SoundManager.instance.PlayCoinCollect();
	}
}
