/*
 * Splits the camera's vertical view into three bands at 33% and 66% and times how long this object
 * stays in each one. When any band's timer reaches laneTime, all timers reset and GateGenerator is
 * asked for a disruption at the current height.
 */
using UnityEngine;

public class TrapMaker : MonoBehaviour {
	private Transform mTrans;

	private float bot;
	private float top;
	private float firstLine;
	private float secondLine;

	private bool inFirstLane { 
		get {
			if(mTrans.position.y > bot)
				return mTrans.position.y <= firstLine;

			return false;
		}
	}
	private bool inSecondLane { 
		get {
			if(mTrans.position.y > firstLine)
				return mTrans.position.y <= secondLine;
			
			return false;
		}
	}
	private bool inThirdLane { 
		get {
			if(mTrans.position.y > secondLine)
				return mTrans.position.y <= top;
			
			return false;
		}
	}

	private float firstTimer;
	private float secondTimer;
	private float thirdTimer;

	private float laneTime;

	void Start() {
		mTrans = transform;
		// Screen bounds are read once from Camera.main. For example, bot -5 and top 5 put the
		// lines at -1.7 and 1.6.
		bot = Camera.main.ScreenToWorldPoint(Vector3.zero).y;
		top = Camera.main.ScreenToWorldPoint(Vector3.up * Screen.height).y;
		float dif = top - bot;
		firstLine = bot + dif*0.33f;
		secondLine = bot + dif*0.66f;
	}

	void Update() {
		// Computed before the pause check; over two minutes of LevelDuration in ms the limit
		// falls from 10 s to 5 s, and stays there.
		laneTime = 10.0f - 5f*Mathf.Min(ScoreSystem.Instance.LevelDuration, 2f*60000)/(2f*60000);

		if(!GameController.GameStarted || GameController.GamePaused) 
			return;

		// Bands are open below and closed above, so a y exactly on firstLine counts as the first
		// lane. Leaving a band zeroes its timer.
		if(inFirstLane)
			firstTimer += Time.deltaTime;
		else
			firstTimer = 0;
		
		if(inSecondLane)
			secondTimer += Time.deltaTime;
		else
			secondTimer = 0;
		
		if(inThirdLane)
			thirdTimer += Time.deltaTime;
		else
			thirdTimer = 0;

		// One minute into a level, laneTime is 10 - 5 * 0.5 = 7.5 s.
		if(firstTimer >= laneTime || secondTimer >= laneTime || thirdTimer >= laneTime) {
			firstTimer = secondTimer = thirdTimer = 0;
			GateGenerator.instance.ForceDisruption(mTrans.position.y);
		}
	}
}
