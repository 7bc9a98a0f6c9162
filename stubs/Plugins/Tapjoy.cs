// Stand-in for the Tapjoy offer-wall SDK (namespace TapjoyUnity): there is no offer wall to show.
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static void ShowOffers()
		{
			UnityEngine.Debug.Log("Tapjoy: no offer wall is available");
		}
	}
}
