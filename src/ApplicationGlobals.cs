/// <summary>
/// Shared constants and static settings: the scene names as an enum, the version, the bundle server
/// address, and the purchase ids with the orb counts they grant. It also holds the scene loaded
/// first, Main by default, and level editor switches.
/// </summary>
public class ApplicationGlobals
{
	public enum SceneType
	{
		Application,
		Main,
		Puzzle
	}

	public const string APP_VERSION = "1.0.0";
	public const string ASSET_BUNDLE_URL = "http://bundles.game.example/";

	public const string IAP_ID_ORB_SMALL = "orbs_small";
	public const string IAP_ID_ORB_MED = "orbs_medium";
	public const string IAP_ID_ORB_LARGE = "orbs_large";
	public const string IAP_ID_TREASURE_MAP = "treasure_map";

	public const int ORB_PURCHASE_AMT_SMALL = 50;
	public const int ORB_PURCHASE_AMT_MED = 150;
	public const int ORB_PURCHASE_AMT_LARGE = 400;

	public static SceneType initialScene = SceneType.Main;
	public static bool isLevelEditor;
	public static World levelEditorWorld;
}
