/*
 * Moves an intro car along its named, offset path. The car is parked at the path's end and
 * deactivated one second after arriving, or immediately through StopAnim.
 */
using UnityEngine;
using System.Collections;

public class MoveInPath : MonoBehaviour {

	public string pathName;
	public float timeToComplete;
	public string easingFunction = "linear";

	void StartIntroPlay () {
    	Vector3[] path = IntroManager.GetPath(pathName);
    	transform.position = path[0];
		Debug.Log("transform.position " +  transform.position.z);
		
		// The end point is passed through oncompleteparams, so DisableGameObject is told where to
		// park the car.
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "orienttopath", true, "lookahead",0.05f,
                                              "time", timeToComplete, "easetype", easingFunction, "oncompletetarget", gameObject
                                              , "oncomplete", "DisableGameObject", "oncompleteparams", path[path.Length -1], "ignoretimescale", false));
		// Sound plays only when the stored sound setting is exactly "on".
		if(audio != null && PrefHelper.GetSound () == "on") {
			audio.Play();
		}
	}

	void DisableGameObject (Vector3 pos) {
		StartCoroutine (DisableCars (pos));
	}

	IEnumerator DisableCars (Vector3 pos) {
		yield return new WaitForSeconds(1f);
		transform.position = pos;
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Deactivating the object also stops any pending DisableCars coroutine.
	/// </summary>
	public void StopAnim() {
		iTween.Stop(gameObject);
		gameObject.SetActive(false);
	}
}
