/*
 * Schedules or cancels a recurring offer notification through a Java plugin, based on the offer
 * state reported by OfferPriceController. On Awake, the configured hour and minute pairs become
 * seconds-of-day timings. The first instance survives scene loads and checks the offer two seconds
 * later. If the offer is still running, a cached plugin object receives the message, the timings
 * and the offer start and expiry dates; otherwise the plugin's service is stopped.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using LitJson;

public class NotificationTimer : MonoBehaviour
{
	public string launcherActivity;
	public string appIcon;
	public string packageName;
	public string appName;
	public int delayInMinutes;
	/// <summary>
	/// Parallel to min: entry i pairs hour[i] with min[i], so min needs at least as many entries as
	/// hour.
	/// </summary>
	public int[] hour;
	public int[] min;
	private int[] timings;
	private string notificationMessage;
	
	public static NotificationTimer _instance = null;
	
	/// <summary>
	/// Cached plugin singleton; once set, later calls reuse it and skip the context lookup.
	/// </summary>
	private AndroidJavaObject testobj;
	private AndroidJavaObject playerActivityContext;

	/// <summary>
	/// Binds a native function linked into the player binary itself.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _setNotification(string notificationMessage, int[] timings, int size, long startDate, long endDate );

	private void Awake()
	{
		// Runs before the singleton check, so the timings exist before the delayed send reads
		// them.
		ConvertToSeconds();
		SetNotifictionMsg();

		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);

			// Sends after a two-second delay, by method name, on the surviving instance only.
			Invoke("SendSetNotification", 2f);
		}
		else
		{
			Destroy(gameObject);
		}

		Debug.Log("get expirery time " + OfferPriceController.Instance().GetExpireyDate());
		
	}

	private void SetNotifictionMsg()
	{
		notificationMessage = "Hurry, only few days left ! 20 percent Off on all coin value items";
	}

	private void ConvertToSeconds()
	{
		timings = new int[hour.Length];
		for (int i = 0; i < hour.Length; i++)
		{
			// Seconds since midnight, e.g. hour 9 and min 30 give 9*3600 + 30*60 = 34200.
			timings[i] = (hour[i] * 60 * 60) + (min[i] * 60);
		}
		
		for (int i = 0; i < timings.Length; i++)
		{
			Debug.Log("--- " + timings[i]);
		}
	}
	
	private void SendSetNotification()
	{
		if(!OfferPriceController.Instance().IsExpiredForNotification())
		{
			setNotification(notificationMessage);
		}
		else
		{
			//STOP NOTIFICATION
			StopNotificationService();
		}
	}

	private void StopNotificationService()
	{
		Debug.Log("--- StopNotificationService " + Application.platform);
		StopAndroidNotificationService();
	}

	public void setNotification(string notification){
		Debug.Log("--- SendAndroidNotification " + Application.platform);
		SendAndroidNotification();
	}

	private void SendAndroidNotification()
	{
		Debug.Log("---SendAndroidNotification");
		// Fetches the current Unity activity and hands it to the plugin through setContext, which
		// runs before any plugin call that follows.
		if(testobj == null)
		{
			using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				playerActivityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			}
			
			using (AndroidJavaClass clazz = new AndroidJavaClass("com.dravirio.plugin.NotificationClass"))
			{
				if(clazz != null)
				{
					Debug.Log("---SendAndroidNotification 2");
					testobj = clazz.CallStatic<AndroidJavaObject>("instance");
					testobj.Call("setContext",playerActivityContext);
				}
			}
		}
		
		if(testobj != null)
		{
			showNotification();
		}
	}

	private void StopAndroidNotificationService()
	{
		if(testobj == null)
		{
			using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				playerActivityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			}
			
			using (AndroidJavaClass clazz = new AndroidJavaClass("com.dravirio.plugin.NotificationClass"))
			{
				if(clazz != null)
				{
					Debug.Log("---SendAndroidNotification 2");
					testobj = clazz.CallStatic<AndroidJavaObject>("instance");
					testobj.Call("setContext",playerActivityContext);
				}
			}
		}
		
		if(testobj != null)
		{
			testobj.Call("StopNotificationService");
		}
	}

	private void showNotification()
	{
		Debug.Log("---showNotification");
		// The argument order must match the Java ShowNotification signature.
		testobj.Call("ShowNotification", launcherActivity, appIcon, packageName, appName, notificationMessage, timings, OfferPriceController.Instance().GetStartDate(), OfferPriceController.Instance().GetExpireyDate());
		
	}
}
