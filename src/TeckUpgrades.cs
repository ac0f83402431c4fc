/*
 * Static tables of per-level upgrade stats and costs, indexed by level minus one, plus the max
 * level of each upgrade.
 */
using UnityEngine;

public class TeckUpgrades {
	#region current upgrades

	public static float[] MagnetDuration = {5.0f, 6.0f, 7.0f, 8.0f, 9.0f, 10.0f};
	public static float[] MagnetRange 	 = {2.0f, 3.0f, 4.0f, 5.0f, 6.0f, 7.0f};
	public static float[] MagnetCooldown = {40.0f, 35.0f, 30.0f, 25.0f, 20.0f, 15.0f};

	/// <summary>
	/// The cost of reaching level n sits at n-1, so level 1 costs 0.
	/// </summary>
	public static int[] MagnetUpgradeCost = {0, 200, 250, 300, 350, 400};

	#endregion


	#region new upgrades
	public static int[] SkiUpgradeCost = {0, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500};
	public static float[] SkyFrictionPrc = {0.0f, 0.05f, 0.1f, 0.15f, 0.2f, 0.25f, 0.3f, 0.35f, 0.4f, 0.45f, 0.50f};
	public static float[] CloakDuration = {5.0f, 6.0f, 7.0f, 8.0f, 9.0f, 10.0f};

	public static int[] CloakUpgradeCost = {0, 100, 200, 300, 400, 500};
	#endregion
	/// <summary>
	/// The max levels match the table lengths: six entries for magnet and cloak, eleven for ski.
	/// </summary>
	public static float magnetMaxLevel = 6;
	public static float skiMaxLevel = 11;
	public static float cloakMaxLevel = 6;
	/// <summary>
	/// Takes an index starting at 0, so index 2 gives 0.1 * 100 = 10.
	/// </summary>
	public static float GetReductionPercent(int level) {
		return SkyFrictionPrc[level] * 100f;
	}

}
