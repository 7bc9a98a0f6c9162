/*
 * Holds product SKU strings as static fields and keeps the most recent instance in _instance from
 * Awake; SmartIAPListener declares the same strings as its own fields.
 */
using UnityEngine;

public class ProductIDS : MonoBehaviour
{
	public static ProductIDS _instance;

	public static string TEN_K_COINS = "com.solvovex.tenkcoins";

	public static string FIFTY_K_COINS = "com.solvovex.fiftykcoins";

	public static string TWO_LAKH_COINS = "com.solvovex.twolakhcoins";

	public static string FIVE_LAKH_COINS = "com.solvovex.fivelakhcoins";

	public static string TWELVE_LAKH_COINS = "com.solvovex.twelvelakhcoins";

	public static string DIAMOND_25 = "com.solvovex.twentyfivediamonds";

	public static string DIAMOND_100 = "com.solvovex.hundreddiamonds";

	public static string DIAMOND_300 = "com.solvovex.threehundreddiamonds";

	public static string DIAMOND_650 = "com.solvovex.sixhundredfiftydiamonds";

	public static string COIN_DOBLER = "com.solvovex.coindoubler";

	private void Awake()
	{
		_instance = this;
	}
}
