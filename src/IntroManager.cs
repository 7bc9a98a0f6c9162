/*
 * Shifts the intro's iTween paths to the player's current z, serves them to the intro movers, and
 * starts or resets every registered intro object by message. ModifiedIntroPath must run before
 * GetPath, because GetPath reads the dictionary that ModifiedIntroPath builds.
 */
using System.Collections.Generic;
using UnityEngine;

public class IntroManager : MonoBehaviour
{
    public static IntroManager _instance;
    public string leftCarPathName = string.Empty, rightCarPathName = string.Empty, playerPathName = string.Empty, playerJumpPathName = string.Empty;
    static Dictionary<string, Vector3[]> paths;
    public GameObject[] objectToPlayIntroOn;

	void Awake () {
    	_instance = this;
    }

	/// <summary>
	/// Builds a new dictionary on each call and adds playerZPosition to the z of every point, so
	/// the intro plays relative to the player. If two of the name fields are equal, that single
	/// entry is offset once for each loop over it.
	/// </summary>
	public static void ModifiedIntroPath(float playerZPosition) {
		paths = new Dictionary<string, Vector3[]>();
		paths[_instance.leftCarPathName] = iTweenPath.GetPath(_instance.leftCarPathName);
		paths[_instance.rightCarPathName] = iTweenPath.GetPath(_instance.rightCarPathName);
		paths[_instance.playerPathName] = iTweenPath.GetPath(_instance.playerPathName);
		paths[_instance.playerJumpPathName] = iTweenPath.GetPath(_instance.playerJumpPathName);
		for (int i = 0; i < paths[_instance.leftCarPathName].Length; ++i) {
			paths[_instance.leftCarPathName][i].z += playerZPosition;
		}
		for (int i = 0; i < paths[_instance.rightCarPathName].Length; ++i) {
			paths[_instance.rightCarPathName][i].z += playerZPosition;
		}
		for (int i = 0; i < paths[_instance.playerPathName].Length; ++i) {
			paths[_instance.playerPathName][i].z += playerZPosition;
		}
		for (int i = 0; i < paths[_instance.playerJumpPathName].Length; ++i) {
			paths[_instance.playerJumpPathName][i].z += playerZPosition;
		}
	}

	/// <summary>
	/// Throws if the name is not one of the four stored by ModifiedIntroPath.
	/// </summary>
	public static Vector3[] GetPath(string pathName) {
		return paths[pathName];
	}

	/// <summary>
	/// Inactive objects are activated first so they can receive StartIntroPlay. This message
	/// requires a receiver, unlike the SetForIntro message below.
	/// </summary>
	public void StartIntro () {
		GameButtonController.ActivatePauseButton();
		for (int i = 0; i < objectToPlayIntroOn.Length; i++) {
			if(!objectToPlayIntroOn[i].activeSelf) {
				objectToPlayIntroOn[i].SetActive(true);
			}
			objectToPlayIntroOn[i].SendMessage("StartIntroPlay");
		}
	}
	

	public void SetForIntro () {
		for (int i = 0; i < objectToPlayIntroOn.Length; i++) {
			objectToPlayIntroOn[i].SendMessage("SetForIntro", SendMessageOptions.DontRequireReceiver);
		}
	}
}
