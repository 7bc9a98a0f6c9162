// Stand-in for the trail-renderer component (Trail): records a section at its position on each
// Itterate and drops sections older than `time`; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class Trail : MonoBehaviour
{
	public float time = 1f;

	List<MeekTrailSection> sections = new List<MeekTrailSection>();

	public void Itterate(float itterateTime)
	{
		sections.Insert(0, new MeekTrailSection(transform.position, itterateTime));
	}

	public void UpdateTrail(float currentTime, float deltaTime)
	{
		while (sections.Count > 0 && currentTime > sections[sections.Count - 1].time + time)
			sections.RemoveAt(sections.Count - 1);
	}

	public void ClearTrail()
	{
		sections.Clear();
	}
}
