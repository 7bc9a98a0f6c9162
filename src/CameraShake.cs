/*
 * Shakes the main camera for a moment on a side bump or a crash. While Shaking is true SmoothFollow
 * leaves the camera alone and GameManager waits before showing the game-over screen. The camera's
 * local position is offset a little every frame, the offset fading out, and then put back. A freeze
 * of the game (pause or crash screen) ends the shake at once, so Shaking never stays set.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
	public static bool Shaking = false;

	public float shakeTime = 0.4f;
	public float shakeAmount = 0.25f;

	private static CameraShake _instance = null;
	private Transform shakenCamera;
	private Vector3 restPosition;

	void Awake ()
	{
		_instance = this;
		Shaking = false;
	}

	public static void DoShake ()
	{
		if (Shaking || !_instance.gameObject.activeInHierarchy) {
			return;
		}
		_instance.StartCoroutine (_instance.Shake ());
	}

	IEnumerator Shake ()
	{
		Transform cam = transform;
		Shaking = true;
		shakenCamera = cam;
		restPosition = cam.localPosition;
		float elapsed = 0f;
		while (elapsed < shakeTime && Time.timeScale >= 0.1f) {
			float fade = 1f - elapsed / shakeTime;
			Vector3 offset = new Vector3 (Random.Range (-1f, 1f), Random.Range (-1f, 1f), 0f);
			cam.localPosition = restPosition + offset * shakeAmount * fade;
			yield return null;
			elapsed += Time.deltaTime;
		}
		StopShake ();
	}

	void StopShake ()
	{
		if (shakenCamera != null) {
			shakenCamera.localPosition = restPosition;
			shakenCamera = null;
		}
		Shaking = false;
	}

	void OnDisable ()
	{
		// The coroutine stops with the object; the camera is put back here.
		if (Shaking) {
			StopShake ();
		}
	}
}
