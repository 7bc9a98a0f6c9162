// Stand-in for iTween's path component (iTweenPath): a named list of nodes placed in the scene;
// GetPath(name) returns a copy of the nodes of the loaded path with that name.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	// Every created path, active or not; destroyed ones are skipped and dropped.
	static readonly List<iTweenPath> loaded = new List<iTweenPath>();

	protected override void OnCreate()
	{
		if (!loaded.Contains(this))
			loaded.Add(this);
	}

	void Awake()
	{
		if (!loaded.Contains(this))
			loaded.Add(this);
	}

	public static Vector3[] GetPath(string requestedName)
	{
		loaded.RemoveAll(p => p == null);
		iTweenPath found = null;
		foreach (iTweenPath p in loaded)
			if (p.pathName == requestedName && (found == null || (!found.gameObject.activeInHierarchy && p.gameObject.activeInHierarchy)))
				found = p;
		if (found == null)
		{
			Debug.LogError("iTweenPath: no path named " + requestedName);
			return null;
		}
		return found.nodes.ToArray();
	}
}
