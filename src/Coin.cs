/*
 * A pooled coin pickup. Its sprite is chosen from its coin count. It can optionally drive an arrow
 * helper that tracks the coin as it comes in from the right screen edge, and once a magnet hands
 * it a target it flies there with growing speed. EnableCoin and DisableCoin register and
 * unregister the coin with CoinMagnet, which finds coins in range and calls BeginTracking.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	private const float maxDistance = 50f;

	private Transform coinTrans;

	private bool isEnabled;
	private int coinCount;
	public Transform CoinTrans {
		get {
			// Caches the transform on first read, so the property works even if Awake has not set
			// the field yet.
			if(coinTrans == null) {
				coinTrans = transform;
			}
			return coinTrans;
		}
	}
	public bool IsEnabled {
		get {
			return isEnabled;
		}
		set {
			isEnabled = value;
		}
	}
	public int CoinCount {
		get {
			return coinCount;
		}
		set {
			coinCount = value;
			// Counts 1 to 5 map to sprites 0 to 4, and any count above 5 uses sprite 4: a count of
			// 3 picks index 2 and 8 picks index 4.
			spriteRenderer.sprite = sprites[coinCount > 5 ? 4 : coinCount - 1];
		}
	}

	public SpriteRenderer spriteRenderer;
	public Sprite[] sprites;
	private Camera mainCamera;
	private ArrowHelper arrowHelper;
	private Vector3 worldEntryPoint;
	private Vector3 screenPoint;
	private float distPercent;
	private float cDist;

	private bool trackPlayer;
	private Transform target;
	private float speed;
	private bool allowTrack;

	void Awake() {
		coinTrans = transform;
	}

	void Update() {
		if(IsEnabled) {
			// worldEntryPoint is the world point on the screen's right edge at the coin's height,
			// so cDist measures how far the coin is from entering view.
			worldEntryPoint.y = coinTrans.position.y;
			worldEntryPoint.x = mainCamera.ScreenToWorldPoint(Vector3.right * Screen.width).x;
			cDist = Vector3.Distance(worldEntryPoint,coinTrans.position);
			if(allowTrack) {

				if(arrowHelper == null) {
					arrowHelper = HelperArrowPool.instance.GetCoinArrowHelper(gameObject);
				}

				// Inside 50 units the arrow's horizontal percent rises as the coin nears: cDist 20
				// gives 1 - 20/50 = 0.6. Farther out the helper gets -0.5 and a distance of -1.
				if(cDist <= maxDistance) {
					distPercent = 1f - (cDist / maxDistance);
					arrowHelper.HorizontalPercentToWorldPoint(distPercent,mainCamera.WorldToViewportPoint(worldEntryPoint).y,cDist * MathConstants.distanceMultiplicator);
				}else{
					arrowHelper.HorizontalPercentToWorldPoint(-0.5f,mainCamera.WorldToViewportPoint(worldEntryPoint).y,-1f);
				}

				// After the arrow reports its peak it goes back to the pool, and clearing
				// allowTrack stops Update from fetching a new helper for this coin.
				if(arrowHelper.PeakReached) {

					HelperArrowPool.instance.RecicleCoinArrowHelper(arrowHelper);
					arrowHelper.gameObject.SetActive(false);
					arrowHelper = null;
					allowTrack = false;

				}else{
					arrowHelper.gameObject.SetActive(true);
				}
			}
		}
		if(trackPlayer) {
			coinTrans.position = Vector3.MoveTowards(coinTrans.position,target.position,speed * Time.deltaTime);
			// Speed grows by six times itself per second of frame time: at 60 fps each frame
			// multiplies it by 1.1, so the coin speeds up quickly toward the target.
			speed += speed * 6 * Time.deltaTime;
		}
	}
	
	void OnEnable() {
		// Update reads this camera, so the coin must be enabled before it is updated.
		mainCamera = Camera.main;
	}

	public void DisableCoin() {
		IsEnabled = false;
		spriteRenderer.enabled = false;
		trackPlayer = false;
		IsEnabled = false;
		if(CoinMagnet.instance) {
			CoinMagnet.instance.RemoveCoinFromTracking(this);
		}
	}

	public void EnableCoin(bool track) {
		IsEnabled = true;
		// allowTrack makes Update position and recycle an arrow helper for this coin.
		allowTrack = track;
		spriteRenderer.enabled = true;
		IsEnabled = true;
		if(allowTrack) {
			arrowHelper = HelperArrowPool.instance.GetCoinArrowHelper(gameObject);
		}
		if(CoinMagnet.instance) {
			CoinMagnet.instance.AddCoinToTracking(this);
		}
	}

	public void BeginTracking(Transform trg,float speed) {

		// Repeated calls while already flying are ignored, so the target and the halved starting
		// speed are set only once.
		if(trackPlayer) {
			return;
		}

		target = trg;
		this.speed = speed * 0.5f;
		trackPlayer = true;
	}

	public void ResetCoin() {
		target = null;
		speed = 0f;
		trackPlayer = false;
		IsEnabled = false;
		// Frees any held arrow helper before the generator reuses this coin.
		if(arrowHelper != null) {
			HelperArrowPool.instance.RecicleCoinArrowHelper(arrowHelper);
			arrowHelper = null;
		}

	}

	void OnDisable() {
		if(arrowHelper != null) {
			HelperArrowPool.instance.RecicleCoinArrowHelper(arrowHelper);
			arrowHelper = null;
		}
	}
}
