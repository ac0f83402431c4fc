/*
 * Holds shared tuning values: gravity and player speed vectors, the start speed, a distance
 * multiplier for arrow helpers, the exit animation length, unlock phase sprite names and default
 * outfit sprite names.
 */
using UnityEngine;

public class MathConstants 
{
	public static Vector3 Gravity = new Vector3(0,-9.81f,0);
	public static Vector3 baseSpeed = new Vector3(7, 1, 0);
	
	public static Vector3 PlayerMaxSpeed = new Vector3(100, 0, 0);
	public static Vector3 PlayerMediumSpeed = new Vector3(25, 0, 0);
	public static Vector3 PlayerAboveMediumSpeed = new Vector3(65, 0, 0);
	public static Vector3 PlayerMediumDownHillSpeed = new Vector3(15, 0, 0);
	public static Vector3 PlayerMinimumJumpSpeed = new Vector3(12, 0, 0);

	public static Vector3 PlayerStartSpeed
	{
		get
		{
			// Before the game starts this is baseSpeed; afterwards it scales with the time
			// multiplier, e.g. 2 gives (14, 2, 0).
			return (GameController.GameStarted) ? baseSpeed * ScoreSystem.Instance.TimeMultiplicator : baseSpeed;
		}
	}
	
	public static float distanceMultiplicator = 1.5f;
	public static float exitAnimDuration = .51f;

	/// <summary>
	/// Indexed by unlock status 0 to 3.
	/// </summary>
	public static string[] unlockPhases = new string[4] {"lock","unlock","available","not_found"};


    //Head
    public const string head_default = "ski_0004_hat_default";

    //Neck
    public const string neck_default = "ski_0024_fular_default";

    //Jacket shape
    public const string jacket_default = "ski_0029_corp_default";

    //Jacket sleeve
    public const string sleeve_front_default = "ski_0042_brat_DR_default";
    public const string sleeve_back_default = "ski_0038_brat_ST_default";
}
