/*
 * Shows the trail object only while the gold ATV or headphone power-up is active, and then
 * advances every Trail in fixed slices spread across each frame.
 */
using UnityEngine;

public class TrailController : MonoBehaviour
{
	public Trail[] trails;
	public GameObject trail;

	protected float m;
    private float tempT;
    protected float t = 0.033f;

    public bool gatherDeltaTimeAutomatically = true;

	protected float animationIncrement = 0.003f;

	protected virtual void LateUpdate()
	{
		// Increment animation
		if (gatherDeltaTimeAutomatically)
		{
			// Clamping caps a long frame at 0.066 s, which bounds the sub-step loop below to about
			// 22 passes.
			t = Mathf.Clamp(Time.deltaTime, 0f, 0.066f);

		}

		if (GameManager.gold_atv_active || GameManager.headphone_active) {

			if(!trail.activeSelf)
			{
				trail.SetActive(true);
			}

			RunAnimations();
		}
		else {
			if(trail.activeSelf)
			{
				trail.SetActive(false);
			}
		}
		
	}

	private void RunAnimations()
	{
		if (t > 0f)
		{
			while (tempT < t)
			{
				tempT += animationIncrement;
				m = tempT / t;
				
				for (int loop = 0; loop < trails.Length; loop++)
				{
					if (trails[loop].time > 0f)
					{
						trails[loop].Itterate(Time.time - t + tempT);
					}
					else
					{
						trails[loop].ClearTrail();
					}
				}
			}
			// Carries the overshoot into the next frame: with t = 0.016, tempT reaches 0.018 after
			// six 0.003 steps and keeps 0.002.
			tempT -= t;

			for (int loop = 0; loop < trails.Length; loop++)
			{
				if (trails[loop].time > 0f)
				{
					trails[loop].UpdateTrail(Time.time, t);
				}
			}
		}
	}
}
