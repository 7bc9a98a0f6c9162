/*
 * Keeps one persistent handler that initializes the Facebook SDK, logs the player in and builds
 * the friends' leaderboard. After login, whether from a session found at init or from the login
 * callback, OnLoggedIn grants a one-time 10000 coin reward and calls QueryScores. ScoresCallback
 * merges the local best score into the player's own entry and stores the list, sorted highest
 * first, for GetLeaderBoardData. GameManager.is_leaderboard_fetching_start is set when fetching
 * begins and cleared when scores arrive, when the request fails or when no post is made.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookHandler : MonoBehaviour
{
	/// <summary>
	/// Set only by the first instance, the one that passes the static isInitialize guard.
	/// </summary>
	public static FacebookHandler _instance = null;

	private string meQueryString = "/v2.0/me?fields=id,first_name,friends.limit(100).fields(first_name,id,picture.width(128).height(128)),invitable_friends.limit(100).fields(first_name,id,picture.width(128).height(128))";
	private bool haveUserPicture;
	private delegate void LoadPictureCallback(Texture texture);
	private string permissionList = "publish_actions, user_friends";
	/// <summary>
	/// These fields are static, so fetched data survives scene loads together with the object.
	/// </summary>
	private static List<object> friends = null;
	private static Dictionary<string, string> profile = null;
	private static Dictionary<string, Texture> friendImages = new Dictionary<string, Texture>();
	private static List<object> scores = null;
	private static bool isInitialize = false;

	void Awake ()
	{
		// The first handler initializes the SDK and persists across scenes. Any later copy, such
		// as one in a reloaded scene, destroys itself.
		if (!isInitialize) {
			isInitialize = true;
			_instance = this;
			FB.Init (SetInit, OnHideUnity);
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);	
		}
	}

	void OnEnable ()
	{
	}

	/// <summary>
	/// When init finds an existing session, it goes straight into the logged-in flow.
	/// </summary>
	void SetInit ()
	{
		enabled = true; // "enabled" is a property inherited from MonoBehaviour
		if (FB.IsLoggedIn) {
			Debug.Log ("Logged In");
			OnLoggedIn ();

		} else {
			Debug.Log ("not logged in");
		}
	}

	public void DoLogIn ()
	{
		if (!FB.IsLoggedIn) {
			FB.Login (permissionList, LoginCallback);
		} else {
			Debug.Log ("aleady logged in");
		}
	}

	public void DoLogOut ()
	{
		FB.Logout ();
		// Passes true after logout, while LoginCallback passes false after any login attempt,
		// whether or not it succeeded.
		KeepPublicObject._instance.SetFacebook (true);
	}


	void LoginCallback (FBResult result)
	{
		Util.Log ("LoginCallback");
		KeepPublicObject._instance.SetFacebook (false);
		if (FB.IsLoggedIn) {
			OnLoggedIn ();
		}
	}

	void OnHideUnity (bool isGameShown)
	{
	}

	void OnLoggedIn ()
	{
		Debug.Log ("Logged in. ID: " + FB.UserId);
		GameManager.is_leaderboard_fetching_start = true;

		// The reward is granted once per stored preference, and the coins are saved right away
		// before the flag is set.
		if (PrefHelper.isFirstTimeFacebookLogin ()) {
			GameManager.UpdateTotalCoinScore (10000);
			PrefHelper.SetCoins (GameManager.COIN_TOTAL_SCORE);
			PrefHelper.SetFirstTimeFacebookLogin (); 
			KeepPublicObject._instance.OnShowMessage ("You have earend 10000 coins");
		}

		QueryScores ();
	}

	void MyPictureCallback (Texture texture)
	{
		Util.Log ("MyPictureCallback");
		// A null texture triggers a retry that first resolves the picture URL through the API and
		// then downloads the picture again.
		if (texture == null) {
			LoadPictureAPI (Util.GetPictureURL ("me", 128, 128, null), MyPictureCallback);
			return;
		}
		haveUserPicture = true;
		checkIfUserDataReady ();
	}

	public void QueryScores ()
	{
		Debug.Log ("QueryScores");
		// Results arrive in ScoresCallback.
		FB.API ("/app/scores?fields=score,user.limit(20)", Facebook.HttpMethod.GET, ScoresCallback);
	}

	void ScoresCallback (FBResult result)
	{
		Debug.Log ("ScoresCallback");

		if (result.Error != null) {
			GameManager.is_leaderboard_fetching_start = false;
			Debug.Log (result.Error);
			return;
		}

		scores = new List<object> ();
		List<object> scoresList = Util.DeserializeScores (result.Text);

		foreach (object score in scoresList) {
			Dictionary<string, object> entry = (Dictionary<string, object>)score;
			Dictionary<string, object> user = (Dictionary<string, object>)entry ["user"];
			string userId = (string)user ["id"];

			// Only the player's own entry is changed: if the local best beats the server value,
			// the local value is shown and posted.
			if (string.Equals (userId, FB.UserId)) {
				// local player score
				int serverScore = getScoreFromEntry (entry);
				Util.Log ("Local players score on server is " + serverScore);

				// in case we just acquired an even higher score
				if (serverScore < PrefHelper.GetScore ()) {
					Debug.Log ("Locally overriding with just acquired score: " + PrefHelper.GetScore ());
					serverScore = PrefHelper.GetScore ();
					PostScore (PrefHelper.GetScore ());
				}
				// Stored back as a string; getScoreFromEntry converts either a number or a numeric
				// string with Convert.ToInt32.
				entry ["score"] = serverScore.ToString ();
				PrefHelper.SetScoreFromFacebook (serverScore);
			}

			scores.Add (entry);
		}

		// Negating CompareTo sorts in descending order, so scores 50 and 120 end up as 120, 50.
		scores.Sort (delegate(object firstObj, object secondObj) {
			return -getScoreFromEntry (firstObj).CompareTo (getScoreFromEntry (secondObj));
		});
		GameManager.is_leaderboard_fetching_start = false;

	}

	public List<object> GetLeaderBoardData ()
	{
		return scores;
	}

	public int getScoreFromEntry (object obj)
	{
		Dictionary<string, object> dict = (Dictionary<string, object>)obj;
		return System.Convert.ToInt32 (dict ["score"]);
	}

	public object getPlayerNameFromEntry (object obj)
	{
		Dictionary<string, object> dict = (Dictionary<string, object>)obj;
		// Returns the whole user dictionary, not just a name.
		return dict ["user"];
	}



	void LoadPictureAPI (string url, LoadPictureCallback callback)
	{
		// Works in two steps: the API call resolves the picture's real URL, then a coroutine
		// downloads it.
		FB.API (url, Facebook.HttpMethod.GET, delegate(FBResult result) {
			if (result.Error != null) {
				Util.LogError (result.Error);
				return;
			}
			string pictureUrl = Util.DeserializePictureURLString (result.Text);
			StartCoroutine (LoadPictureEnumerator (pictureUrl, callback));
		});
	}

	// profile is for me
	// friends is list of friends (who also used this app)
	void APICallback (FBResult result)
	{
		Debug.Log ("APICallback");

		if (result.Error != null) {
			Debug.LogError (result.Error);
			return;
		}

		profile = Util.DeserializeJSONProfile (result.Text);
		friends = Util.DeserializeJSONFriends (result.Text);

		checkIfUserDataReady ();
	}


	void checkIfUserDataReady ()
	{
		Util.Log ("checkIfUserDataReady");
	}

	void LoadPictureURL (string url, LoadPictureCallback callback)
	{
		StartCoroutine (LoadPictureEnumerator (url, callback));
	}

	IEnumerator LoadPictureEnumerator (string url, LoadPictureCallback callback)
	{
		WWW www = new WWW (url);
		// Yields until the download finishes, and the callback then receives the texture.
		yield return www;
		callback (www.texture);
	}

	public void PostScore (int score)
	{
		// Posts only when the score is at least the stored local best. Once the post responds,
		// QueryScores runs again to refresh the leaderboard.
		if (score >= PrefHelper.GetScore ()) {
			Debug.Log ("1. posting score " + score);
			Dictionary<string, string> dict = new Dictionary<string, string> ();
			dict ["score"] = score.ToString ();
			FB.API ("/me/scores", Facebook.HttpMethod.POST, delegate(FBResult r) { 
				Util.Log ("Result: " + r.Text);
				QueryScores ();
			}, dict);
		} else {
			Debug.Log ("1. dont post score " + score);
			// Nothing will be fetched, so the fetching flag is cleared here.
			GameManager.is_leaderboard_fetching_start = false;
		}
	}

}
