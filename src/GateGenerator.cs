/*
 * Spawns gates ahead of the player from fixed pools: single multiplier gates, single disruption
 * gates, and tunnels of 40 linked gates laid out one per frame. Update places a gate once the
 * player nears the last spawn point, picking the kind by a weighted roll unless ForceDisruption
 * asked for one. LateUpdate returns gates that have scrolled off to the left to their pools.
 * Heights come from a three-band scheme that spreads gates across the screen, and each placement
 * keeps clear of MeshBlocker's next point.
 */
using System.Collections.Generic;
using UnityEngine;

public class GateGenerator : MonoBehaviour
{
	#region Singleton
	public static GateGenerator instance { get; private set; }
	void Awake() { instance = this; }
	#endregion

	#region Constants
	/// <summary>
	/// This is both the clearance kept from MeshBlocker.nextPoint and the margin on each side of a
	/// gate in GateStart and GateEnd.
	/// </summary>
	const float minDistanceBeetween = 25;
	const int gateCount = 40;
	/// <summary>
	/// This is the step each band budget loses or regains, and the top of the bottom band as a
	/// fraction of the height range.
	/// </summary>
	const float amount = 0.33f;
	#endregion
	#region Variables untouchable in runtime
	public GameObject multiplierGateTemplate;
	public GameObject disruptionGateTemplate;
	public GameObject tunelgateTemplate;
	public float multiplierGateInterval;
	public float disruptionGateInterval;
	public float tunelGateInterval;
	public float tunelSpawnInterval;
	public float gateSpawnInterval;
	#endregion
	#region BGG - Big Gates Generation
	List<GateLogic> multiplierGatePool;
	List<GateLogic> disruptionGatePool;
	List<GateLogic> tunelGatePool;
	#endregion
	#region Active-Only Gates
	List<GateLogic> multiplicationActiveGates;
	List<GateLogic> disruptionActiveGates;
	List<GateLogic> tunelActiveGates;
	#endregion

	#region Gate Gen Control Variables
	GameObject gate;
	GateLogic gateComp;
	float cGateSpawnInterval;
	Vector3 lastSpawn;
	Vector3 gateStart;
	Vector3 gateEnd;
	/// <summary>
	/// The weighted roll picks the next gate kind: five of ten entries pick a multiplier gate,
	/// three a disruption gate and two a tunnel.
	/// </summary>
	int[] gateProbPool = new[] { 1, 1, 1, 1, 1, 2, 2, 2, 3, 3 };
	#endregion

	#region Helper Variables
	Camera mainCamera;
	float minHeight;
	float maxHeight;
	Transform playerRef;
	bool generationIsActive;
	bool forceDisruption;
	float forcedHeight;
	#region Height Generation Related Variables
	/// <summary>
	/// Band budgets for GenerateGateHeight, each starting at 1 and reset by StartGenerator.
	/// </summary>
	float top = 1;
	float mid = 1;
	float bot = 1;
	#endregion
	#endregion

	#region Properties
	public Vector3 GateStart { get { return gateStart; } }
	public Vector3 GateEnd { get { return gateEnd; } }
	public Vector3 LastGen { get { return lastSpawn; } set { lastSpawn = value; } }
	#endregion

	// Use this for initialization
	void Start()
	{
		mainCamera = Camera.main;
		minHeight = mainCamera.ScreenToWorldPoint(Vector3.zero).y;
		maxHeight = mainCamera.ScreenToWorldPoint(new Vector3(0, Screen.height)).y;

		multiplierGatePool = new List<GateLogic>();
		disruptionGatePool = new List<GateLogic>();
		tunelGatePool = new List<GateLogic>();

		multiplicationActiveGates = new List<GateLogic>();
		disruptionActiveGates = new List<GateLogic>();
		tunelActiveGates = new List<GateLogic>();

		// The pools are filled only here: five multiplier, five disruption and 120 tunnel gates,
		// which is three tunnels' worth at 40 each. Each gate starts inactive as a child of this
		// object.
		for (int i = 0; i < 5; i++)
		{
			gate = Instantiate(multiplierGateTemplate) as GameObject;
			gateComp = gate.GetComponent<GateLogic>();
			gate.transform.parent = transform;
			gate.SetActive(false);
			multiplierGatePool.Add(gateComp);
		}

		for (int i = 0; i < 5; i++)
		{
			gate = Instantiate(disruptionGateTemplate) as GameObject;
			gateComp = gate.GetComponent<GateLogic>();
			gate.transform.parent = transform;
			gate.SetActive(false);
			disruptionGatePool.Add(gateComp);
		}

		for (int i = 0; i < 120; i++)
		{
			gate = Instantiate(tunelgateTemplate) as GameObject;
			gateComp = gate.GetComponent<GateLogic>();
			gate.transform.parent = transform;
			gate.SetActive(false);
			tunelGatePool.Add(gateComp);
		}
	}

	void Update()
	{
		if (!generationIsActive) return;

		// A reduction of 0.333 gives a factor of 1 - 0.25 = 0.75.
		cGateSpawnInterval = gateSpawnInterval * (1 - ScoreSystem.Instance.GateDistanceReduction / 1.333f);

		// A gate is placed once the player is closer than the interval to lastSpawn, and each
		// placement moves lastSpawn ahead.
		if (Vector3.Distance(lastSpawn, playerRef.position) < cGateSpawnInterval)
		{
			if (!forceDisruption)
			{
				switch (gateProbPool[UnityEngine.Random.Range(0, gateProbPool.Length)])
				{
					case 1: GenerateMultiplierGate(); break;
					case 2: GenerateDisruptionGate(); break;
					// Tunnels are started by name so that StopAndClean can stop one still being
					// laid out.
					case 3: StartCoroutine("GenerateTunelGates"); break;
				}
			}
			else
			{
				// A forced disruption replaces one roll and is then cleared.
				GenerateDisruptionGate();
				forceDisruption = false;
			}
		}
	}

	void LateUpdate()
	{
		if (GameController.GamePaused) return;

		// Gates more than 200 pixels left of the screen go back to their pools. The loop stops at
		// the first visible gate, relying on earlier-appended gates lying further left.
		for (int i = 0; i < multiplicationActiveGates.Count; i++)
		{
			if (mainCamera.WorldToScreenPoint(multiplicationActiveGates[i].transform.position).x < -200)
			{
				gateComp = multiplicationActiveGates[i];
				// The next gate moves into index i, so i steps back to check it this frame too.
				multiplicationActiveGates.RemoveAt(i--);
				gateComp.Recicle();
				gateComp.gameObject.SetActive(false);
				multiplierGatePool.Add(gateComp);
			}
			else break;
		}

		for (int i = 0; i < disruptionActiveGates.Count; i++)
		{
			if (mainCamera.WorldToScreenPoint(disruptionActiveGates[i].transform.position).x < -200)
			{
				gateComp = disruptionActiveGates[i];
				disruptionActiveGates.RemoveAt(i--);
				gateComp.Recicle();
                gateComp.gameObject.SetActive(false);
                disruptionGatePool.Add(gateComp);
			}
			else break;
		}

		for (int i = 0; i < tunelActiveGates.Count; i++)
		{
			if (mainCamera.WorldToScreenPoint(tunelActiveGates[i].transform.position).x < -200)
			{
				gateComp = tunelActiveGates[i];
				tunelActiveGates.RemoveAt(i--);
				gateComp.Recicle();
                gateComp.gameObject.SetActive(false);
                tunelGatePool.Add(gateComp);
			}
			else break;
		}
	}

	/// <summary>
	/// Moves the generator back to the origin, since the gates are its children and would shift
	/// with it.
	/// </summary>
	public void StartGenerator()
	{
		generationIsActive = true;
		transform.position = Vector3.zero;
		GenerateMultiplierGate();
		top = mid = bot = 1;
	}

	public void StopGenerator()
	{
		generationIsActive = false;
		lastSpawn = Vector3.zero;
		// The legacy Animation component plays "gateExit", and StopAndClean waits 0.75 s before
		// hiding the gates.
		animation.CrossFade("gateExit");
		StartCoroutine(StopAndClean());
	}

	System.Collections.IEnumerator StopAndClean()
	{
		// A tunnel still being laid out is cancelled first, so no gate is added after the lists
		// are cleared.
		StopCoroutine("GenerateTunelGates");
		yield return new WaitForSeconds(.75f);
		for (int i = 0; i < multiplicationActiveGates.Count; i++)
		{
			gateComp = multiplicationActiveGates[i];
			gateComp.Recicle();
			gateComp.gameObject.SetActive(false);
			multiplierGatePool.Add(gateComp);
		}
		multiplicationActiveGates.Clear();

		for (int i = 0; i < disruptionActiveGates.Count; i++)
		{
			gateComp = disruptionActiveGates[i];
			gateComp.Recicle();
			gateComp.gameObject.SetActive(false);
			disruptionGatePool.Add(gateComp);
		}
		disruptionActiveGates.Clear();

		for (int i = 0; i < tunelActiveGates.Count; i++)
		{
			gateComp = tunelActiveGates[i];
			gateComp.Recicle();
			gateComp.gameObject.SetActive(false);
			tunelGatePool.Add(gateComp);
		}
		tunelActiveGates.Clear();
	}

	void GenerateMultiplierGate()
	{
		// The player reference is refreshed on each spawn because StartGame creates a new player
		// object every run.
		playerRef = GameController.instance.PlayerRef;
		Vector3 position = lastSpawn;

		position.x = (lastSpawn.x + multiplierGateInterval);
		// The gate is removed from its pool only after the position passes the blocker check.
		gateComp = multiplierGatePool[0];
		gate = gateComp.gameObject;
		float height = GetGateHeight(gateComp);
		// The range is inset by half the gate's measured size: a screen from -5 to 5 with size 2
		// gives -4 to 4.
		position.y = GenerateGateHeight(minHeight + height / 2f, maxHeight - height / 2f);

		// If the gate is too close to MeshBlocker's next point, it stays pooled and lastSpawn
		// jumps to that point, so the next attempt is measured from there.
		if (Vector3.Distance(position, MeshBlocker.instance.nextPoint) > minDistanceBeetween)
		{
			multiplierGatePool.RemoveAt(0);
			multiplicationActiveGates.Add(gateComp);
			gate.transform.position = position;
			gate.SetActive(true);
			gateComp.GateLogicInitialization(playerRef, mainCamera, HelperArrowPool.instance.GetMultArrowHelper(gateComp.gameObject));
			// GateStart and GateEnd span 25 units either side of the placed gate.
			gateStart = position;
			gateEnd = position;
			gateStart.x -= minDistanceBeetween;
			gateEnd.x += minDistanceBeetween;
			lastSpawn = position;
		}
		else
		{
			lastSpawn = MeshBlocker.instance.nextPoint;
		}
	}

	void GenerateDisruptionGate()
	{
		playerRef = GameController.instance.PlayerRef;
		Vector3 position = lastSpawn;

		position.x = (lastSpawn.x + disruptionGateInterval);

		gateComp = disruptionGatePool[0];
		gate = gateComp.gameObject;
		float height = GetGateHeight(gateComp);

		// A forced height is clamped into the same inset range: a request of 10 against an upper
		// bound of 4 becomes 4.
		if (!forceDisruption)
		{
			position.y = GenerateGateHeight(minHeight + height / 2f, maxHeight - height / 2f);
		}
		else
		{
			if (forcedHeight < minHeight + height / 2f)
			{
				forcedHeight = minHeight + height / 2f;
			}
			else if (forcedHeight > maxHeight - height / 2f)
			{
				forcedHeight = maxHeight - height / 2f;
			}
			position.y = forcedHeight;
		}
		if (Vector3.Distance(position, MeshBlocker.instance.nextPoint) > minDistanceBeetween)
		{
			disruptionGatePool.RemoveAt(0);
			disruptionActiveGates.Add(gateComp);
			gate.transform.position = position;
			gate.SetActive(true);
			gateComp.GateLogicInitialization(playerRef, mainCamera, HelperArrowPool.instance.GetDisrArrowHelper(gateComp.gameObject));
			gateStart = position;
			gateEnd = position;
			gateStart.x -= minDistanceBeetween;
			gateEnd.x += minDistanceBeetween;
			lastSpawn = position;
		}
		else
		{
			lastSpawn = MeshBlocker.instance.nextPoint;
		}
	}

	System.Collections.IEnumerator GenerateTunelGates()
	{
		playerRef = GameController.instance.PlayerRef;
		Vector3 position = lastSpawn;

		position.x = (lastSpawn.x + tunelGateInterval);
		// The tunnel is skipped when its start lies between 41 spawn spacings before MeshBlocker's
		// next point and 25 units past it, and lastSpawn moves to that point instead.
		if (position.x >= MeshBlocker.instance.nextPoint.x - (gateCount + 1) * tunelSpawnInterval && position.x <= MeshBlocker.instance.nextPoint.x + minDistanceBeetween)
		{
			lastSpawn = MeshBlocker.instance.nextPoint;
			yield break;
		}
		gateComp = tunelGatePool[0];

		gate = gateComp.gameObject;
		float height = GetGateHeight(gateComp);
		GateLogic firstGate = gateComp;
		GateLogic lastGate = null;
		position.y = GenerateGateHeight(minHeight + height / 2f, maxHeight - height / 2f);

		tunelGatePool.RemoveAt(0);
		tunelActiveGates.Add(gateComp);
		gate.transform.position = position;
		gate.SetActive(true);
		// One arrow helper is shared by every gate of the tunnel and is moved to the last gate
		// once the tunnel is complete.
		ArrowHelper sharedInstance = HelperArrowPool.instance.GetTunelArrowHelper(gateComp.gameObject);
		gateComp.GateLogicInitialization(playerRef, mainCamera, sharedInstance);
		(gateComp as TunelGate).previousGate = (gateComp as TunelGate).nextGate = null;
		gateStart = position;
		gateStart.x -= minDistanceBeetween;
		lastSpawn = position;

		// Each further gate waits a frame, steps tunelSpawnInterval to the right and drifts
		// vertically by up to a sixth of the gate size. It drifts only upward at or below the
		// lower bound and only downward at or above the upper one, so size 3 gives steps up to
		// 0.5.
		for (int i = 1; i < gateCount; i++)
		{
			yield return new WaitForEndOfFrame();

			gateComp = tunelGatePool[0];
			tunelGatePool.RemoveAt(0);
			gate = gateComp.gameObject;

			position.x = (lastSpawn.x + tunelSpawnInterval);
			if (position.y <= minHeight + height / 2f)
			{
				position.y += UnityEngine.Random.Range(0, height / 6);
			}
			else if (position.y >= maxHeight - height / 2f)
			{
				position.y += UnityEngine.Random.Range(-height / 6, 0);
			}
			else
				position.y += UnityEngine.Random.Range(-height / 6, height / 6);

			(tunelActiveGates[tunelActiveGates.Count - 1] as TunelGate).nextGate = gateComp as TunelGate;
			// The old tail's nextGate and this gate's previousGate chain the tunnel together, and
			// the newest gate's nextGate is null.
			tunelActiveGates.Add(gateComp);
			gate.transform.position = position;
			gate.SetActive(true);
			gateComp.GateLogicInitialization(playerRef, mainCamera, sharedInstance);
			(gateComp as TunelGate).previousGate = tunelActiveGates[tunelActiveGates.Count - 2] as TunelGate;
			(gateComp as TunelGate).nextGate = null;
			lastSpawn = position;
			// GateEnd follows the newest tunnel gate, while GateStart stays at the first.
			gateEnd = position;
			gateEnd.x += minDistanceBeetween;
			lastGate = gateComp;
		}
		HelperArrowPool.instance.ChangeArrowRef(firstGate.gameObject, lastGate.gameObject);
		yield break;
	}

	/// <summary>
	/// Returns the length of the sprite bounds' diagonal, which grows with width as well as height.
	/// </summary>
	float GetGateHeight(GateLogic gate)
	{
		return Vector3.Distance(gate.spriteRenderer.bounds.max, gate.spriteRenderer.bounds.min);
	}

	/// <summary>
	/// Returns true when the point is at least 25 units from every active gate of all three kinds,
	/// including when no gates are active.
	/// </summary>
	public bool CheckIfPositionIsClear(Vector3 position)
	{
		for (int i = 0; i < multiplicationActiveGates.Count; i++)
		{
			if (Vector3.Distance(position, multiplicationActiveGates[i].transform.position) < minDistanceBeetween)
			{
				return false;
			}
		}
		for (int i = 0; i < tunelActiveGates.Count; i++)
		{
			if (Vector3.Distance(position, tunelActiveGates[i].transform.position) < minDistanceBeetween)
			{
				return false;
			}
		}
		for (int i = 0; i < disruptionActiveGates.Count; i++)
		{
			if (Vector3.Distance(position, disruptionActiveGates[i].transform.position) < minDistanceBeetween)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Chooses a height band from a roll of 0 to 99 and draws a height inside it; a roll of exactly
	/// 66 hits none of the bands, and a spent band rolls again, up to three times before a plain
	/// uniform height.
	/// </summary>
	float GenerateGateHeight(float min, float max, int count = 0)
	{
		float h = max - min;
		float val = UnityEngine.Random.Range(min, max);
		int prob = UnityEngine.Random.Range(0, 100);

		// The bands are the bottom, middle and top thirds of the range. A use costs the band 0.33
		// and refunds 0.33 to the next band (bottom to middle, middle to top, top to bottom)
		// unless that band is at 0.9 or more. From a fresh 1, a band serves four times in a row,
		// since 1, 0.67, 0.34 and 0.01 are all above zero.
		if (count < 3)
		{
			if (prob >= 33 && prob < 66)
			{
				if (mid > 0)
				{
					mid -= amount;
					top += top >= .9f ? 0 : amount;
					return UnityEngine.Random.Range(min + h * (amount), min + h * (.66f));
				}
				else return GenerateGateHeight(min, max, count + 1);
			}
			if (prob < 33)
			{
				if (bot > 0)
				{
					bot -= amount;
					mid += mid >= .9f ? 0 : amount;
					return UnityEngine.Random.Range(min, min + h * (amount));
				}
				else return GenerateGateHeight(min, max, count + 1);
			}
			if (prob > 66)
			{
				if (top > 0)
				{
					top -= amount;
					bot += bot >= .9f ? 0 : amount;
					return UnityEngine.Random.Range(min + h * (.66f), min + h);
				}
				else return GenerateGateHeight(min, max, count + 1);
			}
		}
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// The next spawn trigger places a disruption gate at this height instead of rolling for a
	/// kind.
	/// </summary>
	public void ForceDisruption(float tHeight)
	{
		forcedHeight = tHeight;
		forceDisruption = true;
	}
}
