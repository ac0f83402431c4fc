/// <summary>
/// Groups string constants, several of them key names. musicVal and fxVal equal the literal "music"
/// and "fx" keys that Options passes to PlayerPrefs, so changing only one side splits them.
/// </summary>
public class PPStrings 
{
	public const string CoinKey = "coins";
	
	public const string MagnetKey = "magnet_level";
	public const string SkiKey = "ski_level";
	public const string CloakKey = "cloak_level";
	
	public const string HSScore = "hss_";
	public const string HSTime = "hst_";
	
	public const string head = "head";
	public const string neck = "neck";
	public const string jacket = "jacket";
	public const string sleeve_front = "sleeve_front";
	public const string sleeve_back = "sleeve_back";
	public const string musicVal = "music";
	public const string fxVal = "fx";
	public const string tutorials = "tutorials";
	public const string snow = "snow";
}
