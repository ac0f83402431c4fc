/*
 * Moves the skier along terrain points. While grounded, it steers toward the first point of a
 * lookahead list taken from TerrainPoints; while airborne, it adds gravity until a raycast, a
 * trigger or a nearby predicted point puts it back on the ground. Update moves the skier,
 * FixedUpdate drops passed points and checks for landings, and the trigger callbacks react to
 * colliders tagged Mesh. BeginFalling and EndFalling switch between the two modes through
 * OnGroundLevel, which also drives the animator. A newest-first history of recent positions gives
 * the current heading; when the path ahead turns by more than 15 degrees from that heading, the
 * code decides whether the skier launches.
 */
using UnityEngine;
using System.Collections;

public class PointToPointMovement : MonoBehaviour {
	/// <summary>
	/// Capacity of the prevPoints history, and the most lookahead points UpcomingDirection
	/// averages.
	/// </summary>
	private const int lPsize = 10;
	/// <summary>
	/// Raised from the Speed setter with the x of the value passed in, before the minimum clamp is
	/// applied.
	/// </summary>
	public static SingleParamEventFloat onSpeedChange;
	public static SingleParamEventFloat jumpDistanceUpdate;
	public ParticleSystem explosionParticles;
	public float uphillDumpValue;
	public float downhillIncreaseValue;
	public ParticleSystem snowSystem;
	public Animator animator;
	public ItemHandler itemHandler;
	public Transform cloakAnchor;

	#region Private Variables
	private BetterList<Vector3> pointList;
	private bool onGroundLevel;
	private bool onTunel;
	private Vector3 speed;
	private Vector3 lastPoint;
	/// <summary>
	/// The terrain point that RemoveBadPoints predicts the flight will reach; FixedUpdate lands the
	/// skier within 0.2 units of it once jumpLock is set.
	/// </summary>
	private Vector3 fallPoint;
	private Vector3 lastFramePosition;
	private float jumpDistance;
	private float scoreDumpTimer;
	/// <summary>
	/// Newest-first ring of past positions, filled by InsertPoint and averaged by CurrentDirection;
	/// prevPointssize counts valid entries up to lPsize.
	/// </summary>
	private Vector3[] prevPoints;
	private int prevPointssize;
	private TerrainPoints tPoints;
	private Transform mtrans;
	/// <summary>
	/// Cleared at takeoff and set once the skier has been 0.2 units or more from fallPoint, so the
	/// fallPoint landing test only applies after that.
	/// </summary>
	private bool jumpLock;
	/// <summary>
	/// Makes the trick sound play at most once per flight above topScreen; landing clears it.
	/// </summary>
	private bool playCrowd;
	private float topScreen;
	#endregion

	#region Encapsolation
	public static PointToPointMovement instance{ get; private set ; }

	public bool OnGroundLevel {
		get { return onGroundLevel; }
		set {
			// The trigger fires on every assignment, even when the value does not change.
			animator.SetTrigger ("stateChanged");
			animator.SetBool ("grounded", value);
			onGroundLevel = value;
			if (onGroundLevel)
				playCrowd = false;
		}
	}

	public bool OnTunel {
		get { return onTunel; }
		set { onTunel = value; }
	}

	public Vector3 Speed {
		get { return speed; }
		set {
			speed = value;
			// Example with a start speed magnitude of 4: x is raised to at least 4, minSpeed turns
			// on below 5 and off above 5.4, and between those it keeps its state.
			if (speed.x < MathConstants.PlayerStartSpeed.magnitude)
				speed.x = MathConstants.PlayerStartSpeed.magnitude;
			if (speed.x < MathConstants.PlayerStartSpeed.magnitude * 1.25f && !animator.GetBool ("minSpeed")) {
				animator.SetTrigger ("stateChanged");
				animator.SetBool ("minSpeed", true);
				animator.SetBool ("speeding", false);
			} else if (speed.x > MathConstants.PlayerStartSpeed.magnitude * 1.35f)
				animator.SetBool ("minSpeed", false);
			onSpeedChange (value.x);
		}
	}

	public Transform PlayerTrans {
		get { return mtrans; }
	}

	public Vector3 Direction {
		get {
			if (!onGroundLevel)
				return Speed;
			// CurrentDirection points back toward past positions, so a half-turn rotation gives
			// the forward heading.
			return RotateVector (CurrentDirection (mtrans.position), Mathf.PI);
		}
	}

	public Vector3 Position {
		get { return mtrans.position; }
	}

	public float JumpDistance {
		get { return jumpDistance; }
		set { jumpDistance = value; }
	}
	#endregion

	#region Base Behavior
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		instance = this;
		mtrans = transform;
		pointList = new BetterList<Vector3> ();
		prevPoints = new Vector3[lPsize];
		tPoints = TerrainPoints.Instance;
	}

	void Start() {
		topScreen = Camera.main.ScreenToWorldPoint (Vector3.up * Screen.height).y;
	}

	void Update () {
		if (GameController.GamePaused)
			return;
		// After every 2 seconds below 1.25 times baseSpeed, the gate multiplier drops to
		// two-thirds, truncated: 5 becomes 3, and 1 becomes 0, which the ScoreSystem setter raises
		// back to 1.
		if (Speed.magnitude < MathConstants.baseSpeed.magnitude * 1.25f) {
			scoreDumpTimer += Time.deltaTime;
			if (scoreDumpTimer >= 2.0f) {
				ScoreSystem.Instance.GateMultiplicator = (int) (ScoreSystem.Instance.GateMultiplicator * 0.666f);
				scoreDumpTimer = 0.0f;
			}
		} else
			scoreDumpTimer = 0.0f;
		tPoints.CopyContentTo (pointList, mtrans.position.x);
		if (onGroundLevel) {
			if (GameController.PlayerIsDead) {
				BeginFalling ();
				return;
			}
			#region On the top of the world!
			JumpDistance = 0;

			//Anti cheat
			Vector3 curDir = CurrentDirection (mtrans.position);
			Vector3 upcomingDir = UpcomingDirection (mtrans.position);
			// curDir points backward and upcomingDir forward, so on a straight path they are 180
			// degrees apart and relAngle is 0.
			float relAngle = 180 - Vector3.Angle (curDir, upcomingDir);
			// Launches only when Speed points above the path ahead: either steeper upward than it,
			// or flatter than a path that drops away more steeply.
			if (relAngle > 15f) {
				float currentAngle = Vector3.Angle (Speed, Vector3.right);
				float refAngle = Vector3.Angle (Vector3.right, upcomingDir);
				if (currentAngle > refAngle) {
					currentAngle = Vector3.Angle (Speed, Vector3.up);
					refAngle = Vector3.Angle (Vector3.up, upcomingDir);
					if (currentAngle < refAngle) {
						BeginFalling ();
						return;
					}
				} else {
					currentAngle = Vector3.Angle (Speed, Vector3.down);
					refAngle = Vector3.Angle (Vector3.down, upcomingDir);
					if (currentAngle > refAngle) {
						BeginFalling ();
						return;
					}
				}
			}

			//Movement code
			if (pointList.size > 0) {
				// A point at or below belowPoint counts as no ground, so the skier falls instead.
				if (pointList.buffer [0].y > tPoints.belowPoint) {
					UpdateSpeedValue ();
					int j = 1;
					// Skips points that this frame's step would overshoot, but always keeps at
					// least one after the one steered to.
					while (j < pointList.size - 1 && Vector3.Distance(mtrans.position, pointList.buffer [0]) < Speed.magnitude * Time.deltaTime) {
						pointList.RemoveAt (0);
					}
					if (pointList.buffer [0].y > tPoints.belowPoint) {
						mtrans.position = Vector3.MoveTowards (mtrans.position, pointList.buffer [0], Speed.magnitude * Time.deltaTime);
						// Example: with Speed (10,0) and the next segment along (0.6,-0.8), the
						// blend is (10,0) lerped 75% toward (6,-8), which gives (7,-6).
						if (Vector3.Distance (mtrans.position, pointList.buffer [0]) < 0.05f) {
							pointList.RemoveAt (0);
							if (pointList.size > 0 && pointList.buffer [0].y > tPoints.belowPoint)
								Speed = Vector3.Lerp (Speed, (pointList.buffer [0] - mtrans.position).normalized * Speed.magnitude, 0.75f);
						}
					} else
						BeginFalling ();
				} else
					BeginFalling ();
			} else
				BeginFalling ();
			#endregion
		} else {
			// These writes to the speed field skip the setter, but the gravity step after them
			// goes through it, so the x clamp and onSpeedChange still apply.
			if (speed.y > 0.0f)
				speed.y = Mathf.Lerp (speed.y, MathConstants.Gravity.y, 0.75f * Time.deltaTime);
			if (speed.x > MathConstants.PlayerStartSpeed.x)
				speed.x = Mathf.Lerp (speed.x, 0, 0.15f * Time.deltaTime);
			Speed += MathConstants.Gravity * Time.deltaTime;
			mtrans.position += Speed * Time.deltaTime;
			while (pointList.size > 0 && pointList.buffer [0].x <= mtrans.position.x + 0.1f)
				pointList.RemoveAt (0);
			RemoveBadPoints ();
			JumpDistance += Vector3.Distance (mtrans.position, lastFramePosition);
		}
		InsertPoint (mtrans.position);
		lastFramePosition = mtrans.position;
	}

	void FixedUpdate ()
	{
		if (GameController.GamePaused)
			return;
		if (GameController.PlayerIsDead) {
			// While dead, this assigns false on every physics step, and each assignment fires the
			// animator trigger.
			OnGroundLevel = false;
			return;
		}
		FilterPointList ();
		if (!onGroundLevel) {
			if(mtrans.position.y > topScreen && !playCrowd) {
				playCrowd = true;
				SoundManager.instance.PlayTrickSound();
			}
			snowSystem.enableEmission = false;
			if (pointList.size > 0) {
				// The ray starts 10 units above the skier; a hit above it and within 1 unit means
				// the skier is under the surface, so it lands.
				RaycastHit2D hit = Physics2D.Raycast (mtrans.position + Vector3.up * 10, Vector3.down);
				if (hit && !hit.transform.Equals(mtrans)) {
					if (hit.point.y > mtrans.position.y && Vector3.Distance (mtrans.position, hit.point) < 1.0f) {
						EndFalling ();
						return;
					}
				}
				if (Vector3.Distance (fallPoint, mtrans.position) < 0.2f) {
					if (jumpLock) {
						EndFalling ();
						PreventFakeJump ();
					}
				} else
					jumpLock = true;
			}
		} else
			snowSystem.enableEmission = true;
	}

	void OnTriggerEnter2D (Collider2D obj)
	{
		if (GameController.PlayerIsDead)
			return;
		// Lands only while airborne and only if the last passed point is above belowPoint;
		// PreventFakeJump then rebuilds the heading history.
		if (obj.CompareTag ("Mesh") && !onGroundLevel && lastPoint.y > tPoints.belowPoint) {
			EndFalling ();
			PreventFakeJump ();
		}
	}

	void OnTriggerExit2D (Collider2D obj)
	{
		if (GameController.PlayerIsDead)
			return;
		if (obj.CompareTag ("Mesh")) {
			RaycastHit2D ray = Physics2D.Raycast (mtrans.position + Vector3.up * 5, -Vector2.up);
			if (ray.collider != collider2D) {
				if (mtrans.position.y < ray.point.y && Vector3.Distance (mtrans.position, ray.point) < 1.0f)
					EndFalling ();
			}
		}
	}
	#endregion

	#region Performing jump - falling
	void BeginFalling() {
		// Repeated calls while airborne do nothing.
		if(!OnGroundLevel)
			return;
		explosionParticles.Stop();
		OnGroundLevel = false;
		jumpLock = false;
		// A dead skier gets no angle shaping or boost.
		if (GameController.PlayerIsDead)
			return;
		//jump enforcing
		float currentAngle = Vector3.Angle (Speed, Vector3.right);
		// Launch angles steeper than 45 degrees are rotated a quarter of the excess back toward
		// 45. For example, at 65 degrees up the vector turns by -5 degrees, at 65 down by 5.
		float optimum = 45.0f - currentAngle;
		optimum /= 4.0f;
		if (currentAngle > 45.0f) {
			Speed = RotateVector (Speed, Mathf.Deg2Rad * optimum * Mathf.Sign (Speed.y));
		}
		// Example with medium 10 and minimum jump 8: at speed 4 the boost target magnitude is
		// 10·4/8 = 5; at speed 9 it is 10. StopAllCoroutines keeps a single boost running.
		if (Speed.magnitude < MathConstants.PlayerMediumSpeed.magnitude) {
			if (Speed.magnitude < MathConstants.PlayerMinimumJumpSpeed.magnitude) {
				StopAllCoroutines ();
				StartCoroutine ("SpeedBoost", MathConstants.PlayerMediumSpeed.magnitude * Speed.normalized * Speed.magnitude / MathConstants.PlayerMinimumJumpSpeed.magnitude);
			} else {
				StopAllCoroutines ();
				StartCoroutine ("SpeedBoost", MathConstants.PlayerMediumSpeed.magnitude * Speed.normalized);
			}
		}
		mtrans.position += Speed * Time.deltaTime;
		SoundManager.instance.StopMovementSound();
	}

	void EndFalling () {
		OnGroundLevel = true;
		explosionParticles.Play ();
		// Passed points go into the history, and lastPoint ends on the last point passed.
		while (pointList.size > 0 && pointList.buffer[0].x <= mtrans.position.x + 0.1f) {
			lastPoint = pointList.buffer[0];
			InsertPoint (lastPoint);
			pointList.RemoveAt(0);
		}
		SoundManager.instance.PlayMovementSound();
	}

	/// <summary>
	/// Each step adds 2·dt of the remaining difference and shrinks that difference by the same
	/// fraction, about 4% per step at dt 0.02; the two waits make a step every other frame.
	/// </summary>
	public IEnumerator SpeedBoost(Vector3 target) {
		Vector3 magnitudeLeft = target - Speed;
		while (magnitudeLeft.magnitude > 0) {
			Speed += magnitudeLeft * Time.deltaTime * 2f;
			magnitudeLeft = Vector3.MoveTowards(magnitudeLeft, Vector3.zero, magnitudeLeft.magnitude * Time.deltaTime * 2f);
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
		}
	}
	#endregion

	/// <summary>
	/// Drops the points behind the skier; lastPoint records the point just behind the skier.
	/// </summary>
	void FilterPointList ()
	{
		for (int i = 0; i < pointList.size; ++i) {
			if (pointList.buffer [i].x <= mtrans.position.x) {
				if (i < pointList.size - 1) {
					if (pointList.buffer [i + 1].x > mtrans.position.x) {
						lastPoint = pointList.buffer [i];
					}
				}
				// The post-decrement re-checks the index, which now holds the next element after
				// the removal.
				pointList.RemoveAt (i--);
			}
		}
	}

	float GetRightVectorAngle (Vector3 vector)
	{
		// Positive when the vector points up, otherwise zero or negative; callers treat positive
		// as uphill.
		return Vector3.Angle (Vector3.right, vector) * (vector.y > 0.0f ? 1.0f : -1.0f);
	}

	void UpdateSpeedValue ()
	{
		float angle = GetRightVectorAngle (Speed);
		if (angle > 0.0f) {
			// Uphill loss scales with sqrt(sin(angle)): at 30 degrees, sqrt(0.5) ≈ 0.71 ×
			// uphillDumpValue × 8, reduced by the ski level's friction share (skiLevel 1 uses
			// index 0). Tunnels skip the loss.
			if (!OnTunel)
				Speed -= uphillDumpValue * Mathf.Sqrt (Mathf.Sin (Mathf.Abs (angle) * Mathf.PI / 180)) * Speed.normalized * 8.0f * (1 - TeckUpgrades.SkyFrictionPrc [SavedConfig.instance.skiLevel - 1]);
		} else {
			// Downhill gain is doubled until PlayerMediumDownHillSpeed is reached.
			if (Speed.magnitude < MathConstants.PlayerMediumDownHillSpeed.magnitude)
				Speed += downhillIncreaseValue * Mathf.Sqrt (Mathf.Sin (Mathf.Abs (angle) * Mathf.PI / 180)) * Speed.normalized * 2.0f * (1 + TeckUpgrades.SkyFrictionPrc [SavedConfig.instance.skiLevel - 1]);
			else
				Speed += downhillIncreaseValue * Mathf.Sqrt (Mathf.Sin (Mathf.Abs (angle) * Mathf.PI / 180)) * Speed.normalized * (1 + TeckUpgrades.SkyFrictionPrc [SavedConfig.instance.skiLevel - 1]);
			if (!animator.GetBool ("speeding")) {
				animator.SetTrigger ("stateChanged");
				animator.SetBool ("minSpeed", false);
				animator.SetBool ("speeding", true);
			}
		}
	}

	/// <summary>
	/// Counterclockwise rotation in radians; (1,0) at π/2 becomes (0,1). Vector3 arguments lose z.
	/// </summary>
	Vector2 RotateVector (Vector2 vector, float angle)
	{
		float x = vector.x;
		vector.x = x * Mathf.Cos (angle) - vector.y * Mathf.Sin (angle);
		vector.y = x * Mathf.Sin (angle) + vector.y * Mathf.Cos (angle);
		return vector;
	}

	void RemoveBadPoints ()
	{
		Vector3 pos = mtrans.position;
		Vector3 speed = this.Speed;
		// Steps the flight forward frame by frame from the current position and speed while the
		// first point lies below the simulated height. It drops points behind the simulated x and
		// leaves fallPoint at the last point checked.
		while (pointList.size > 0 && pointList.buffer[0].y < pos.y) {
			fallPoint = pointList.buffer [0];
			if (pointList.buffer[0].x < pos.x) {
				lastPoint = pointList.buffer[0];
				pointList.RemoveAt (0);
			}
			pos += speed * Time.deltaTime;
			speed += MathConstants.Gravity * Time.deltaTime;
		}
	}

	Vector3 ProjectionPoint (Vector3 a, Vector3 b, Vector3 q)
	{
		return a + Vector3.Dot (a - q, a - b) / Vector3.Dot (a - b, a - b) * (a - b);
	}

	Vector3 UpcomingDirection (Vector3 refPos)
	{
		Vector3 final = Vector3.zero;
		// Averages up to 10 lookahead points, relative to refPos.
		for (int i = 0; i < lPsize; ++i) {
			if (pointList.size > i)
				final += pointList.buffer [i];
			else {
				final /= i;
				final -= refPos;
				return final.normalized;
			}
		}
		final /= lPsize;
		final -= refPos;
		return final.normalized;
	}

	void InsertPoint (Vector3 point)
	{
		if (prevPointssize > 0) {
			// Shifts entries one slot older; once full, the loop starts at lPsize−1, so the oldest
			// entry is overwritten.
			for (int i = prevPointssize < lPsize ? prevPointssize : lPsize - 1; i > 0; --i) {
				prevPoints [i] = prevPoints [i - 1];
			}
		}
		prevPoints [0] = point;
		++prevPointssize;
		if (prevPointssize > lPsize)
			prevPointssize = lPsize;
	}

	void PreventFakeJump ()
	{
		// Fills the history with points 1 unit apart behind the skier along the next terrain
		// segment, or along Speed, so CurrentDirection follows the slope after landing.
		Vector3 currentDirection = Speed.normalized;
		if (pointList.size > 1)
			currentDirection = pointList.buffer [1] - pointList.buffer [0];
		prevPoints [0] = mtrans.position - currentDirection.normalized;
		for (int i = 1; i < lPsize; ++i) {
			prevPoints [i] = prevPoints [i - 1] - currentDirection.normalized;
		}
	}

	Vector3 CurrentDirection (Vector3 relPos)
	{
		Vector3 final = Vector3.zero;
		for (int i = 0; i < prevPointssize; ++i) {
			final += prevPoints [i];
		}
		final /= prevPointssize;
		final -= relPos;
		return final.normalized;
	}

	public void RestartGame ()
	{
		pointList.Clear ();
		// Refills the lookahead from x = −20.
		tPoints.CopyContentTo (pointList, -20.0f);
		jumpLock = false;
	}
}
