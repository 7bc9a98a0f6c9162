/*
 * Sits on an accessory prefab (headphones, power shoes, sunglasses). AttachBones hangs the
 * accessory under the rider and binds its skinned meshes to the rider's skeleton the same way
 * CharacterPrefab.AttachBone binds a character to the vehicle: every bone is matched by name among
 * the given bones, the accessory's own skeleton is destroyed and the given root bone is used.
 */
using UnityEngine;

public class PowerUpValues : MonoBehaviour
{
	public SkinnedMeshRenderer[] skinnedMeshRenderers;

	public void AttachBones(Transform[] bones, Transform parent, Transform rootBone)
	{
		transform.SetParent(parent);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;

		if (bones == null)
		{
			return;
		}

		for (int i = 0; i < skinnedMeshRenderers.Length; i++)
		{
			Transform[] smrBones = new Transform[skinnedMeshRenderers[i].bones.Length];
			for (int j = 0; j < skinnedMeshRenderers[i].bones.Length; j++)
			{
				string boneName = skinnedMeshRenderers[i].bones[j].gameObject.name;
				for (int k = 0; k < bones.Length; k++)
				{
					if (bones[k].name == boneName)
					{
						smrBones[j] = bones[k];
						break;
					}
				}
			}
			Transform ownRoot = skinnedMeshRenderers[i].rootBone;
			if (ownRoot != null && ownRoot != transform && ownRoot != rootBone)
			{
				Destroy(ownRoot.gameObject);
			}
			skinnedMeshRenderers[i].bones = smrBones;
			skinnedMeshRenderers[i].rootBone = rootBone;
		}
	}
}
