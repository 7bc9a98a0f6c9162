// Stand-in for the Facebook SDK (sign-in, scores API) and its sample helper Util: Init calls back at
// once, Login signs in one local account, and API keeps the app's score table in memory
// (POST /me/scores stores the player's score, GET /app/scores lists the table); other queries fail.
// API answers on the engine's next frame, as the SDK answers once a Graph request is done.
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

namespace Facebook
{
	public enum HttpMethod { GET, POST }
}

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	const string PlayerName = "local player";

	// user id -> score, and user id -> name, for every player who signed in during this run.
	static readonly Dictionary<string, int> scores = new Dictionary<string, int>();
	static readonly Dictionary<string, string> names = new Dictionary<string, string>();

	// Kept across scenes to run the answers of API requests.
	class Requests : MonoBehaviour { }
	static Requests requests;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		Debug.Log("FB.Init: local sign-in ready");
		if (onInitComplete != null)
			onInitComplete();
	}

	/// <summary>
	/// The scope argument is ignored and no sign-in dialog opens, whereas the SDK asks the user to
	/// grant the permissions listed in scope.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback = null)
	{
		IsLoggedIn = true;
		// The user id is the device identifier here, not an account id, so every sign-in on one
		// device gives the same id and reuses its stored score.
		UserId = SystemInfo.deviceUniqueIdentifier;
		names[UserId] = PlayerName;
		if (!scores.ContainsKey(UserId))
			scores[UserId] = 0;
		Debug.Log("FB.Login: signed in as " + PlayerName + " (" + UserId + ")");
		if (callback != null)
			callback(new FBResult(MiniJsonExtensions.Serialize(Profile())));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = null;
		Debug.Log("FB.Logout: signed out");
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		FBResult result;
		string path = query.Split('?')[0];
		if (!IsLoggedIn)
			result = new FBResult("", "not signed in");
		else if (method == Facebook.HttpMethod.POST && path == "/me/scores")
			result = PostScore(query, formData);
		else if (method == Facebook.HttpMethod.GET && path == "/app/scores")
			result = new FBResult(ScoreTable());
		else
			result = new FBResult("", "unsupported request: " + method + " " + query);
		if (callback == null)
			return;
		if (!requests)
		{
			requests = new GameObject("FB requests", typeof(Requests)).GetComponent<Requests>();
			Object.DontDestroyOnLoad(requests);
		}
		requests.StartCoroutine(Answer(callback, result));
	}

	static IEnumerator Answer(FacebookDelegate callback, FBResult result)
	{
		yield return null;
		callback(result);
	}

	static FBResult PostScore(string query, Dictionary<string, string> formData)
	{
		string value = null;
		if (formData != null && formData.ContainsKey("score"))
			value = formData["score"];
		else
			foreach (string pair in (query + "?").Split('?')[1].Split('&'))
				if (pair.StartsWith("score="))
					value = pair.Substring(6);
		int score;
		if (!int.TryParse(value, out score))
			return new FBResult("", "score missing");
		scores[UserId] = score;
		return new FBResult("true");
	}

	static string ScoreTable()
	{
		List<object> data = new List<object>();
		foreach (KeyValuePair<string, int> entry in scores)
			data.Add(new Dictionary<string, object> {
				{ "score", entry.Value },
				{ "user", new Dictionary<string, object> { { "id", entry.Key }, { "name", names[entry.Key] } } }
			});
		return MiniJsonExtensions.Serialize(new Dictionary<string, object> { { "data", data } });
	}

	static Dictionary<string, object> Profile()
	{
		return new Dictionary<string, object> { { "id", UserId }, { "first_name", PlayerName } };
	}
}

// The SDK sample's helper: logging and parsing of Graph API answers.
public static class Util
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	/// <summary>
	/// API answers a query for this path with the unsupported-request error, so no picture address
	/// comes back here; the Graph API returns the picture data.
	/// </summary>
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
	{
		string url = "/" + facebookID + "/picture?redirect=false";
		if (width != null) url += "&width=" + width;
		if (height != null) url += "&height=" + height;
		if (type != null) url += "&type=" + type;
		return url;
	}

	// {"data":{"url":"..."}} -> the url
	public static string DeserializePictureURLString(string response)
	{
		Dictionary<string, object> root = Parse(response) as Dictionary<string, object>;
		Dictionary<string, object> data = root != null && root.ContainsKey("data") ? root["data"] as Dictionary<string, object> : null;
		return data != null && data.ContainsKey("url") ? data["url"] as string : null;
	}

	// {"data":[{"score":N,"user":{"id":..,"name":..}}, ...]} -> the entries as dictionaries
	public static List<object> DeserializeScores(string response)
	{
		Dictionary<string, object> root = Parse(response) as Dictionary<string, object>;
		List<object> data = root != null && root.ContainsKey("data") ? root["data"] as List<object> : null;
		return data ?? new List<object>();
	}

	// the profile's plain fields as strings
	public static Dictionary<string, string> DeserializeJSONProfile(string response)
	{
		Dictionary<string, string> profile = new Dictionary<string, string>();
		Dictionary<string, object> root = Parse(response) as Dictionary<string, object>;
		if (root != null)
			foreach (KeyValuePair<string, object> field in root)
				if (field.Value != null && !(field.Value is Dictionary<string, object>) && !(field.Value is List<object>))
					profile[field.Key] = field.Value.ToString();
		return profile;
	}

	// {"friends":{"data":[...]}} -> the friends list
	public static List<object> DeserializeJSONFriends(string response)
	{
		Dictionary<string, object> root = Parse(response) as Dictionary<string, object>;
		Dictionary<string, object> friends = root != null && root.ContainsKey("friends") ? root["friends"] as Dictionary<string, object> : null;
		List<object> data = friends != null && friends.ContainsKey("data") ? friends["data"] as List<object> : null;
		return data ?? new List<object>();
	}

	static object Parse(string json)
	{
		if (string.IsNullOrEmpty(json))
			return null;
		try
		{
			return MiniJsonExtensions.FromJsonData(JsonMapper.ToObject(json), () => new Dictionary<string, object>(), () => new List<object>());
		}
		catch (System.Exception)
		{
			return null;
		}
	}
}
