/*
 * Puts the currently selected sunglass model on this character's skeleton and keeps it on the UI
 * layer. Update attaches it once after each enable, and OnDisable destroys the copy and clears the
 * flag so the next enable attaches it again.
 */
using UnityEngine;

public class CyraLorSungalssGameOver : MonoBehaviour {

	private bool isAttached = false;

	public Transform rootBone;
	private Transform[] bones;
	private GameObject sunglass;

	private void Awake() {
		isAttached = false;

		bones = rootBone.GetComponentsInChildren<Transform>();
	}
	private void Update () {

		if(!isAttached) {
			isAttached = true;
			AttachSunglass();
		}
	}

	public void AttachSunglass() {
		isAttached = true;

		// Removing the old copy first keeps repeated calls from stacking several sunglasses.
		if(sunglass!=null) {
			Destroy(sunglass);
			sunglass = null;
		}


		// A selection containing "no" means no sunglass is shown.
		if(PrefHelper.GetCurrentSunglass("CyraLor").Contains("no"))
			return;
		
		if(sunglass==null) {
			sunglass = Resources.Load<GameObject>("AmberGlass/"+ PrefHelper.GetCurrentSunglass("CyraLor"));
			sunglass = Instantiate(sunglass) as GameObject;
			sunglass.layer = LayerMask.NameToLayer("UI");
			Setlayer();
			PowerUpValues powerUpvalue = sunglass.GetComponent<PowerUpValues>();
			powerUpvalue.AttachBones(bones, transform, rootBone);
		}
	}

	void Setlayer()
	{
		// Only direct children are relayered, not deeper descendants.
		for(int i=0;i<sunglass.transform.childCount;i++) 
		{
			GameObject part = sunglass.transform.GetChild(i).gameObject;
			part.layer = LayerMask.NameToLayer("UI");
		}
	}

	private void OnDisable() {
		isAttached = false;

		if(sunglass!=null) {
			Destroy(sunglass);
			sunglass = null;
		}
	}

}
