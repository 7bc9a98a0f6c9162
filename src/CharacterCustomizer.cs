/*
 * Assembles the rider and vehicle under this object. It loads prefabs from Resources by name,
 * instantiates them as children, and binds the character's skinned meshes to bones from the
 * vehicle rig. The same charBones and charRootBone anchor booster props such as headphones, shoes
 * and sunglasses. The dress routines swap textures on the material arrays set in the inspector.
 * ChangeVehicle hands the new vehicle's PlayerAnimations to the assigned controllers, and the shoe
 * methods use it to switch between riding and walking.
 */
using UnityEngine;

public class CharacterCustomizer : MonoBehaviour
{		
	public CharacterControls characterControls;
	public AlternatePlayCharController altCharControls;
	public GameObject currentPlayer;
	public GameObject currentBike;	
	public MoveInPathPlayer moveinpathplayer;
	
	/// <summary>
	/// Booster instances created at runtime; the Nicki variants are used when GameManager reports a
	/// female character.
	/// </summary>
	GameObject headPhone;
	GameObject meekShoe;
	GameObject nickiShoe;
	GameObject nickiHeadPhone;
	
	/// <summary>
	/// Taken from the vehicle instance in ChangeVehicle; AddShoe and RemoveShoe call into it, so a
	/// vehicle must exist before they run.
	/// </summary>
	PlayerAnimations playerAnimations;
	
	CharacterPrefab characterPrefab;	
	public Projector projector;
	/// <summary>
	/// Indexed by ChangeShadow and AddShoe as 0 default, 1 Phunkee and walking, 2 DirtBike, 3
	/// Canam, 4 Ducati, so every case needs at least five entries.
	/// </summary>
	public Material[] shadows;
	
	/// <summary>
	/// Vehicle-rig bones that character meshes and booster props are bound to; ChangeVehicle clears
	/// them and UpdateReference refills them from a BikePrefab.
	/// </summary>
	public Transform[] charBones;
	public Transform charRootBone;				
	public GameObject carBone;
	public GameObject carMesh;
	
	/// <summary>
	/// ChangeDress writes into these Material objects themselves, so every renderer using one of
	/// them shows the new texture.
	/// </summary>
	public Material[] meek_material;
	public Material[] meek_chain_material;
    public Material meek_b_material;
	public Material[] french_montana_material;
	public Material[] cyralor_material;
	public Material[] chino_material;
	public Material[] chino_chain_material;	
	public Material[] omelly_material;
	public Material[] omelly_chain_material;
	
	GameObject sunglass;
	
	public void GetBone()
	{
			projector = projector;
			shadows = shadows;
	}
	
	public void ChangeVehicle(string vName)
	{								
		// The projector goes back under this object before the old vehicle is destroyed, because
		// ReplaceProjector may have parented it to that vehicle's carBone and would be destroyed
		// with it.
		projector.gameObject.transform.SetParent(this.transform);
		
		GameObject car = null;
		// With the bones cleared, ChangeCharacter skips bone binding until UpdateReference
		// supplies the new vehicle's bones.
		charBones = null;
		
		// Each vehicle name loads an F_ or Nicki_ variant when the selected character is female
		// and the plain name otherwise.
		switch(vName)
		{
			case "DirtBike":
				if(GameManager._instance.isFemale())
				{
					car = Resources.Load<GameObject>("F_DirtBike");
				}
				else
				{
					car = Resources.Load<GameObject>("DirtBike");
				}
				break;
			case "CanamBike":
				if(GameManager._instance.isFemale())
				{
					car = Resources.Load<GameObject>("F_CanamBike");
				}
				else
				{
					car = Resources.Load<GameObject>("CanamBike");
				}
				break;
			case "Ducati":
				if(GameManager._instance.isFemale())
				{
					car = Resources.Load<GameObject>("F_Ducati");
				}
				else
				{
					car = Resources.Load<GameObject>("Ducati");
				}
				break;
			case "Phunkee":
				if(GameManager._instance.isFemale())
				{
					car = Resources.Load<GameObject>("F_Phunkee");
				}
				else
				{
					car = Resources.Load<GameObject>("Phunkee");
				}
				break;				
			case "ATV":
				if(GameManager._instance.isFemale())
				{
					car = Resources.Load<GameObject>("Nicki_ATV");
				}
				else
				{
					car = Resources.Load<GameObject>("ATV");
				}				
				break;													
		}
		
		if(currentBike != null)
			Destroy(currentBike);
		currentBike = Instantiate(car) as GameObject;
		currentBike.transform.parent = this.transform;
		currentBike.transform.localRotation = Quaternion.identity;
		
		// DirtBike and CanamBike sit 0.15 units higher in local space; the other vehicles sit at
		// the origin.
		if(vName=="DirtBike" || vName == "CanamBike")
		{
			currentBike.transform.localPosition =new Vector3(0,0.15f,0);
		}
		else
		{
			currentBike.transform.localPosition =Vector3.zero;
		}
		
		currentBike.SetActive(true);
		playerAnimations = currentBike.GetComponent<PlayerAnimations>();
		if(characterControls!=null)
			characterControls.playerAnimations = playerAnimations;
		if(altCharControls!=null)
			altCharControls.playerAnimations = playerAnimations;	
		if(moveinpathplayer!=null)
			moveinpathplayer.playerAnimations = playerAnimations;
	}		
	
	public void ChangeCharacter(string charName)
	{
		// The sunglasses are bound to the old rig, so they are destroyed before the character is
		// replaced.
		if(sunglass != null)
		{
			Destroy(sunglass);
			sunglass = null;
		}
		
		GameObject character = null;
		// A name and its _H form load the same prefab; for example, Nicki and Nicki_H both load
		// Nicki_H. Any unlisted name falls back to Chino_H.
		switch(charName)
		{
			case "Meek":
			case "Meek_H":
				character = Resources.Load<GameObject>("Meek_H");
				break;
			case "Nicki":
			case "Nicki_H":
				character = Resources.Load<GameObject>("Nicki_H");
				break;
			case "CyraLor":
			case "CyraLor_H":
				character = Resources.Load<GameObject>("CyraLor");
				break;
			case "Rickross":
			case "Rickross_H":
				character = Resources.Load<GameObject>("Rickross_H");
				break;	
			case "Meek_B":
			case "Meek_B_H":
				character = Resources.Load<GameObject>("Meek_B");
				break;
			case "Omelly":
			case "Omelly_H":
				character = Resources.Load<GameObject>("Omelly");
				break;
			case "DirtBikeRell":
			case "DirtBikeRell_H":
				character = Resources.Load<GameObject>("DirtBikeRell");
				break;
			case "Akon":
			case "Akon_H":
				character = Resources.Load<GameObject>("Akon");
				break;
			case "DJKhaled":
			case "DJKhaled_H":
				character = Resources.Load<GameObject>("DJKhaled");	
				break;
			case "FrenchMontana":
			case "FrenchMontana_H":
				character = Resources.Load<GameObject>("FrenchMontana");	
				break;					
			default:
				character = Resources.Load<GameObject>("Chino_H");
				break;													
		}//switch
				
		
		Destroy(currentPlayer);
		currentPlayer = Instantiate(character) as GameObject;
		currentPlayer.transform.parent = this.transform;
		currentPlayer.transform.localRotation = Quaternion.identity;
		currentPlayer.transform.localPosition = Vector3.zero;
		currentPlayer.SetActive(true);
		characterPrefab = currentPlayer.GetComponent<CharacterPrefab>();		
		// Binding happens only when a vehicle rig has supplied bones. CyraLor then has her dress
		// reapplied with sunglasses, since those were destroyed at the top of this method.
		if(charBones!=null)
		{
			characterPrefab.AttachBone(charBones,charRootBone);
			Debug.Log("--------charName "+charName);
			if(charName=="CyraLor" || charName=="CyraLor_H")
			{
			ChangeDress("CyraLor", true);
			}
		}
	}
	/// <summary>
	/// Copies the bones, root bone, carMesh and carBone from a BikePrefab and rebinds the current
	/// character to them. It then attaches sunglasses only if CyraLor is the selected model,
	/// otherwise just refreshing her textures. Finally it parents the projector under the new
	/// carBone. Needs characterPrefab, so a character must already exist.
	/// </summary>
	private void UpdateReference(BikePrefab behaviour)
	{				
		charRootBone = behaviour.rootBone;
		charBones = behaviour.GetBones();
		carMesh = behaviour.carMesh;
		carBone = behaviour.carBone;
		if(charBones!=null)
		{
			characterPrefab.AttachBone(charBones,charRootBone);
			Debug.Log("22222 charName " +GameManager.SELECTED_CHARACTER_MODEL);
            if (GameManager.SELECTED_CHARACTER_MODEL == "CyraLor")
            {
                ChangeDress("CyraLor",true);
            }
            else
            { 
				ChangeDress("CyraLor",false);
			}
		}	
		
		ReplaceProjector(true);
	}	
	
	/// <summary>
	/// Each branch destroys any existing headphone and instantiates a fresh one from Resources, so
	/// the new prop is bound to the current charBones and charRootBone.
	/// </summary>
	public void AddHeadPhone()
	{		
		if(GameManager._instance.isFemale())
		{
				if(nickiHeadPhone != null)
				{
						Destroy(nickiHeadPhone);
						nickiHeadPhone = null;
				}
				
				if(nickiHeadPhone == null )
				{											
					nickiHeadPhone =(GameObject)Resources.Load("NickiHeadphone");
					nickiHeadPhone = Instantiate(nickiHeadPhone) as GameObject;						
					PowerUpValues powerUpValue = nickiHeadPhone.GetComponent<PowerUpValues>();						
					powerUpValue.AttachBones(charBones,this.transform,charRootBone);		
				}			
				else
	 			{	
					nickiHeadPhone.SetActive(true);
						
						PowerUpValues powerUpValue = nickiHeadPhone.GetComponent<PowerUpValues>();						
						powerUpValue.AttachBones(charBones,this.transform,charRootBone);										
				}			
		}
		else
		{
			if(headPhone != null)
			{
					Destroy(headPhone);
					headPhone = null;
			}
			
			if (headPhone == null)
			{	
									
				headPhone =(GameObject)Resources.Load("GoldenHeadphone");
				headPhone = Instantiate(headPhone) as GameObject;						
				
				PowerUpValues powerUpValue = headPhone.GetComponent<PowerUpValues>();						
				powerUpValue.AttachBones(charBones,this.transform,charRootBone);				
			}			
			else
 			{	
					headPhone.SetActive(true);
					
					PowerUpValues powerUpValue = headPhone.GetComponent<PowerUpValues>();						
					powerUpValue.AttachBones(charBones,this.transform,charRootBone);										
			}
		}
	}
	
	/// <summary>
	/// Only hides the headphones; the instances stay until AddHeadPhone or DestroyBooster destroys
	/// them.
	/// </summary>
	public void RemoveHeadPhone()
	{					
		if(headPhone != null)
		{headPhone.SetActive(false);}
		if(nickiHeadPhone != null)
		{nickiHeadPhone.SetActive(false);}
	}
	
	/// <summary>
	/// Rebuilds the power shoes as AddHeadPhone does, then switches to walking. The shadow becomes
	/// shadows[1], the vehicle bone and mesh are hidden, and the animator moves to its walk layer.
	/// Needs carBone, carMesh and playerAnimations set.
	/// </summary>
	public void AddShoe()
	{
		if(GameManager._instance.isFemale())
		{
			if(nickiShoe != null)
			{
				Destroy(nickiShoe);
			}
			nickiShoe = null;
			
			if(nickiShoe == null )
			{					
				nickiShoe =(GameObject)Resources.Load("Nicki_PowerShoes");
				nickiShoe = Instantiate(nickiShoe) as GameObject;						
				
				PowerUpValues powerUpValue = nickiShoe.GetComponent<PowerUpValues>();						
				powerUpValue.AttachBones(charBones,this.transform,charRootBone.transform);
			}			
			else
			{	
					nickiShoe.SetActive(true);
			}
		}
		else
		{
			if(meekShoe != null)
			{
				Destroy(meekShoe);
			}
			meekShoe = null;
			if(meekShoe == null )
			{					
				meekShoe =(GameObject)Resources.Load("Meek_PowerShoes");
				meekShoe = Instantiate(meekShoe) as GameObject;						
				
				PowerUpValues powerUpValue = meekShoe.GetComponent<PowerUpValues>();						
				powerUpValue.AttachBones(charBones,this.transform,charRootBone.transform);
			}			
			else
			{	
					meekShoe.SetActive(true);
			}
		}
		projector.material = shadows[1];

		carBone.SetActive(false);
		carMesh.SetActive(false);
		playerAnimations.StartWalkAnimation();
	}	
	
	/// <summary>
	/// Reverses AddShoe: hides the shoes, restores the vehicle's shadow, shows the vehicle again
	/// and restarts the riding animation from idle.
	/// </summary>
	public void RemoveShoe()
	{
		if(meekShoe != null)
		{meekShoe.SetActive(false);}
		if(nickiShoe != null)
		{nickiShoe.SetActive(false);}

		ChangeShadow ();
		carBone.SetActive(true);
		carMesh.SetActive(true);
		playerAnimations.RestartAnimation();
	}

	/// <summary>
	/// Chooses the shadow by substring of the selected car texture, tested in this order. For
	/// example, "F_Ducati" gets shadows[4], and a name with none of the words gets shadows[0]. A
	/// name containing both DirtBike and Ducati gets shadows[2], because DirtBike is tested first.
	/// </summary>
	public void ChangeShadow()
	{
		if (GameManager.SELECTED_CAR_TEXTURE.Contains ("DirtBike")) {
			projector.material = shadows [2];
		} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Ducati")) {
			projector.material = shadows [4];
		} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Canam")) {
			projector.material = shadows [3];
		}
		else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Phunkee")) {

			projector.material = shadows [1];

		}  else
		{
			projector.material = shadows [0];
		}
	}
	
	public void DestroyBooster()
	{
		if(meekShoe != null)
		{
			Destroy(meekShoe);
			meekShoe = null;
		}
		if(nickiShoe != null)
		{
			Destroy(nickiShoe);
			nickiShoe = null;
		}
		if(headPhone != null)
		{
			Destroy(headPhone);
			headPhone = null;
		}
		if(nickiHeadPhone != null)
		{
			Destroy(nickiHeadPhone);
			nickiHeadPhone = null;
		}
	}
	
	/// <summary>
	/// For each known name, loads "dress/" plus the dress name stored by PrefHelper onto every
	/// non-null material of that character. Meek, Chino and Omelly also get a chain texture the
	/// same way. Unlisted names change nothing, and isSunglassChange matters only for CyraLor.
	/// </summary>
	public void ChangeDress(string charName, bool isSunglassChange = false)
	{
		if(charName == "Meek")
		{
			Texture text = (Texture)Resources.Load("dress/"+PrefHelper.GetCurrentDress(charName));
			for(int i=0;i<meek_material.Length;i++)
			{ 
				if(meek_material[i] != null)
					meek_material[i].mainTexture = text;
			}
			text = (Texture)Resources.Load("dress/"+PrefHelper.GetCurrentChain(charName));
			for(int i = 0; i<meek_chain_material.Length;i++)
			{    if(meek_chain_material[i] != null)
					meek_chain_material[i].mainTexture = text;
			}
		}
        else if (charName == "Meek_B")
        {
            Texture text = (Texture)Resources.Load("dress/" + PrefHelper.GetCurrentDress(charName));
            meek_b_material.mainTexture = text;

        }
        else if (charName == "Chino")
        {
            Texture text = (Texture)Resources.Load("dress/" + PrefHelper.GetCurrentDress(charName));
            for (int i = 0; i < chino_material.Length; i++)
            {
                if (chino_material[i] != null)
                    chino_material[i].mainTexture = text;
            }
            text = (Texture)Resources.Load("dress/" + PrefHelper.GetCurrentChain(charName));
            for (int i = 0; i < chino_chain_material.Length; i++)
            {
                if (chino_chain_material[i] != null)
                    chino_chain_material[i].mainTexture = text;
            }
        }
        else if (charName == "Omelly")
        {
            Texture text = (Texture)Resources.Load("dress/" + PrefHelper.GetCurrentDress(charName));
            for (int i = 0; i < omelly_material.Length; i++)
            {
                if (omelly_material[i] != null)
                    omelly_material[i].mainTexture = text;
            }
            text = (Texture)Resources.Load("dress/" + PrefHelper.GetCurrentChain(charName));
            for (int i = 0; i < omelly_chain_material.Length; i++)
            {
                if (omelly_chain_material[i] != null)
                    omelly_chain_material[i].mainTexture = text;
            }
        }
		else if(charName == "FrenchMontana")
		{

			 Texture text = (Texture)Resources.Load("dress/"+PrefHelper.GetCurrentDress(charName));
			for(int i=0;i<french_montana_material.Length;i++)
			{
				if(french_montana_material[i] != null)
					french_montana_material[i].mainTexture = text;

				//Normal
				if(i > 0 && french_montana_material[i] != null)
				{
					Texture normalMap = (Texture)Resources.Load("dress/"+PrefHelper.GetCurrentDress(charName)+"_NM");
					french_montana_material[i].SetTexture("_BumpMap",normalMap);
				}
			}

		}
		else if(charName == "CyraLor")
		{
			if(isSunglassChange)
			{
			AttachSunglass();
			}
			Debug.Log("PrefHelper.GetCurrentDress(charName) " +PrefHelper.GetCurrentDress(charName));
			Texture text = (Texture)Resources.Load("dress/"+PrefHelper.GetCurrentDress(charName));
			for(int i=0;i<cyralor_material.Length;i++)
			{
				if(cyralor_material[i] != null)
					cyralor_material[i].mainTexture = text;
			}
		}		
	}
	
	/// <summary>
	/// Destroys any current pair, then stops if the stored sunglass name contains "no". Otherwise
	/// it loads that prefab from AmberGlass and binds it to the vehicle bones like the other props.
	/// </summary>
	public void AttachSunglass()
	{
		Debug.Log("AttachSunglass : " + PrefHelper.GetCurrentSunglass("CyraLor"));
		if(sunglass != null)
		{
			Destroy(sunglass);
			sunglass = null;
		}
		if(PrefHelper.GetCurrentSunglass("CyraLor").Contains("no"))
		{
			return;
		}
		if(sunglass == null )
		{
			sunglass =(GameObject)Resources.Load("AmberGlass/"+PrefHelper.GetCurrentSunglass("CyraLor"));
			sunglass = Instantiate(sunglass) as GameObject;						
			PowerUpValues powerUpValue = sunglass.GetComponent<PowerUpValues>();						
			powerUpValue.AttachBones(charBones,this.transform,charRootBone);
		}
	}
	
	/// <summary>
	/// SetParent keeps the world position, so the local position (0, 5, 0) is assigned afterwards.
	/// The 90-degree turn about x points the projector's forward axis straight down.
	/// </summary>
	public void ReplaceProjector(bool isUnderAtvRoot)
	{		
		projector.gameObject.SetActive(true);
		Vector3 pos = projector.gameObject.transform.localPosition;
		pos.x = 0.0f;
		pos.y = 5.0f;
		pos.z = 0.0f;
		if(isUnderAtvRoot)
		{
		projector.gameObject.transform.SetParent(carBone.transform);
		projector.gameObject.transform.localRotation = Quaternion.Euler(90.0f, 0.0f, 0.0f);

		}
		else
		{	projector.gameObject.transform.SetParent(this.transform);
			projector.gameObject.transform.localRotation = Quaternion.Euler(90.0f,0.0f,0.0f);
		}
		projector.gameObject.transform.localPosition = pos;
	}
	
	/// <summary>
	/// Same placement as ReplaceProjector, but under the current parent, without reparenting.
	/// </summary>
	public void ResetProjectorPosition()
	{
		Vector3 pos = projector.gameObject.transform.localPosition;
		pos.x = 0.0f;
		pos.y = 5.0f;
		pos.z = 0.0f;
		projector.gameObject.transform.localPosition = pos;
		projector.gameObject.transform.localRotation = Quaternion.Euler(90.0f,0.0f,0.0f);
	}
}//class
