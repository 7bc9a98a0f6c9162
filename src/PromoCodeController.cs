/*
 * Sends a promo code and device identifiers as a form POST. While it waits on the response in a
 * coroutine, a spinning loading image is shown. On a server `errorcode` of "0` the player gets
 * 250000 coins, which are saved. Every other result shows a message on `error_panel`.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;
using System;

public class PromoCodeController : MonoBehaviour {
	public InputField promo_text;

	public GameObject error_panel;

	public GameObject loading_image;

	public void OnClickOnPromoDone(){
		// Only a non-null empty text shows the prompt; a null text goes on to the request.
		if (promo_text.text != null && promo_text.text.Length == 0) {
			error_panel.SetActive (true);
			error_panel.SendMessage ("SetMessage", "Please insert your promo code !", SendMessageOptions.RequireReceiver);
		} else {
			doTween (true);

			WWWForm form = new WWWForm ();
			form.AddField ("promocode", promo_text.text);
			Debug.Log ("promo_text.text " + promo_text.text);
			// Platforms other than Android and iPhone send no `deviceType` field.
			if (Application.platform == RuntimePlatform.Android) {
				form.AddField ("deviceType", "A");
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				form.AddField ("deviceType", "I");
			}
			form.AddField ("deviceToken", SystemInfo.deviceUniqueIdentifier);
			Debug.Log ("SystemInfo.deviceUniqueIdentifier " + SystemInfo.deviceUniqueIdentifier);

			string url = "http://www.promo-service.example/DemoProject/game/admin/webservice/CheckPromocode/";
			WWW www = new WWW (url, form);
			Debug.Log ("url is " + www.url + string.Empty + form.data);
			// The coroutine yields until the `WWW` request finishes, then hands it to
			// `ProcessData`.
			StartCoroutine (WaitForRequest (www));
		}
	}

	public void OnClickOnCancel(){
		this.gameObject.SetActive (false);
	}

	private IEnumerator  WaitForRequest(WWW www){
		yield return www;
		ProcessData (www);
	}
		
	private void ProcessData(WWW www){
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			
			JsonData jsondata = null;
			string errorCode = null;
			string message = null;
			// A parse failure, or a missing `errorcode` or `msg` key, throws here. Everything is
			// then reset to null, so the user sees the network error rather than an exception.
			try{
				jsondata = JsonMapper.ToObject (www.text);
				errorCode = jsondata ["errorcode"].ToString ();
				message = jsondata ["msg"].ToString ();
			}
			catch (Exception){
				jsondata = null;
				errorCode = null;
				message = null;
			}
			
			if (jsondata == null) {
				doTween (false);
				Debug.Log ("jsondata null");
				error_panel.SetActive (true);
				error_panel.SendMessage ("SetMessage", "Network Error ! Please try again !", SendMessageOptions.RequireReceiver);
			} else if (errorCode == "0") {

				promo_text.text = string.Empty;

				// The coin total is updated in memory first, then persisted from that total.
				GameManager.UpdateTotalCoinScore (250000);
				PrefHelper.SetCoins (GameManager.COIN_TOTAL_SCORE);

				error_panel.SetActive (true);
				error_panel.SendMessage ("SetMessage", "You have got 250000 coins !", SendMessageOptions.RequireReceiver);

				doTween (false);
				PrefHelper.SetCoins (GameManager.COIN_TOTAL_SCORE);

			} else {
				doTween (false);
				error_panel.SetActive (true);
				// Any non-zero code shows the server's own `msg` text.
				error_panel.SendMessage ("SetMessage", message, SendMessageOptions.RequireReceiver);
			}
		} else {
			doTween (false);
			Debug.Log ("error " + www.text);
			Debug.Log ("WWW Error: " + www.error);

			error_panel.SetActive (true);
			error_panel.SendMessage ("SetMessage", "Network Error ! Please try again !", SendMessageOptions.RequireReceiver);
		}
	}

	/// <summary>
	/// `true` shows the image's parent and loops a one-second z rotation named `rotateTween`.
	/// `false` stops that tween by name and hides the parent. Every branch of `ProcessData` calls
	/// it with `false`.
	/// </summary>
	private void doTween(bool isActive){
		if (isActive) {
			loading_image.gameObject.transform.parent.gameObject.SetActive (true);
			iTween.RotateBy (loading_image.gameObject, iTween.Hash (
					"name", "rotateTween",
					"z", 1,
					"easeType", iTween.EaseType.linear,
					"loopType", iTween.LoopType.loop,
					"time", 1.0f
				));
		} else {
		
			iTween.StopByName ("rotateTween");
			loading_image.gameObject.transform.parent.gameObject.SetActive (false);
		}
	}
}
