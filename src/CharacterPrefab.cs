/*
 * Rebinds a character's skinned meshes to an outside skeleton. Each bone is swapped for the
 * supplied bone with the same name, or left null if none matches. The renderer's own root bone
 * object is destroyed, and the supplied root takes its place.
 */
using UnityEngine;

public class CharacterPrefab : MonoBehaviour
{
	public SkinnedMeshRenderer[] skinnedMeshRenderers;

	public void AttachBone(Transform[] bones,Transform rootBone)
	{
		for (int i = 0; i < skinnedMeshRenderers.Length; i++) 
		{
			Transform[] smrBones = new Transform[skinnedMeshRenderers[i].bones.Length]; 
			for(int j=0;j<skinnedMeshRenderers[i].bones.Length;j++)
			{
				string boneName = skinnedMeshRenderers[i].bones[j].gameObject.name;                
                for (int k = 0; k < bones.Length; k++)
                {
					if(bones[k].name == boneName)
					{
						smrBones[j] = bones[k];
						break;
					}
                }
			}
			Destroy(skinnedMeshRenderers[i].rootBone.gameObject);
			skinnedMeshRenderers[i].bones = smrBones;
			skinnedMeshRenderers[i].rootBone = rootBone;
		}//for
	}
	

}
