/*
 * Builds a scrollable list of outfits, chains and sunglasses for one character and handles buying
 * and wearing them. StartProcessing replaces any earlier scroll view with a fresh one from
 * scroll_prefab and fills it with a DressInfo entry per item from that character's name and price
 * arrays. It then highlights what is worn. A DressInfo click stores the pending item in the static
 * PRICE, CHAR_NAME, DRESS_NAME and LOCKED_IMAGE fields before opening the purchase dialog.
 * OnClickOnPurchase reads those fields to charge coins, record the purchase and apply the item
 * through ApplyTexture.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
public class DressController : MonoBehaviour
{
    public GameObject dress_prefab;
    public GameObject scroll_prefab;

    public GameObject error_panel;
    public PurchaseController purchase_controller;
    public CharacterCustomizer characterCustomizer;

    /// <summary>
    /// The Show methods read the price at the same index as the name; for example, meek_chain_black
    /// at index 5 costs 25000.
    /// </summary>
    public static string[] meek_dress = new string[] { "meek_default", 
        "meek_pink", "meek_red", "meek_white", "meek_chain_default", "meek_chain_black","meek_chain_white"};
    private int[] meek_dress_price = new int[] { 0, 10000, 10000, 10000, 0, 25000,25000};


	public static string[] meek_b_dress = new string[]{ "meek_b_default", 
		"meek_b_pink", "meek_b_red", "meek_b_white"};
	private int[] meek_b_dress_price = new int[]{0, 10000, 10000, 10000, 0, 25000, 25000};



    public static string[] chino_dress = new string[] { "chino_default",
        "chino_pink", "chino_red", "chino_white", "chino_chain_default", "chino_chain_black", "chino_chain_white"};
    private int[] chino_dress_price = new int[] { 0, 10000, 10000, 10000, 0, 25000, 25000 };

    public static string[] omelly_dress = new string[] { "omelly_default",
        "omelly_pink", "omelly_red", "omelly_white", "omelly_chain_default", "omelly_chain_black", "omelly_chain_white"};
    private int[] omelly_dress_price = new int[] { 0, 10000, 10000, 10000, 0, 25000, 25000 };

    public static string[] frenchmontana_dress = new string[] { "frenchmontana_default", "frenchmontana_red", "frenchmontana_black" };
    private int[] frenchmontana_dress_price = new int[] { 0, 10000, 10000 };

    /// <summary>
    /// Indexes 0, 1 and 4 are given free in ShowCyraLor_Dresses. ApplyTexture sends the sunglass
    /// entries to the sunglass slot and the others to the outfit slot, based on their names.
    /// </summary>
    public static string[] cyralor_dress = new string[] { "cyralor_sunglass_no", "cyralor_sunglass_default", 
        "cyralor_sunglass_black", "cyralor_sunglass_scifi", "cyralor_default", "cyralor_white", "cyralor_slut" };
    private int[] cyralor_dress_price = new int[] { 0, 0, 25000, 25000, 0, 10000, 10000 };
    private string character_name = string.Empty;

    /// <summary>
    /// Entries of the list now shown; each StartProcessing call rebuilds it, and
    /// changeSelectedColor walks it.
    /// </summary>
    private List<DressInfo> dress_info;

    /// <summary>
    /// Lock overlay of the entry being bought; it is hidden once the purchase is confirmed.
    /// </summary>
    public static GameObject LOCKED_IMAGE;

    RectTransform scroll_rect;
    public Transform content_panel;

    Vector3 object_scale = new Vector3(1f, 1f, 1f);

    /// <summary>
    /// Set in Awake; DressInfo entries reach this controller through it.
    /// </summary>
    public static DressController _instance = null;

    /// <summary>
    /// The pending purchase, filled by DressInfo.OnClickOnDress and read by OnClickOnPurchase.
    /// These values stay set between dialogs, so a confirm uses whatever the last tile click
    /// stored.
    /// </summary>
    public static int PRICE = 0;
    public static string CHAR_NAME = string.Empty;
    public static string DRESS_NAME = string.Empty;
    void Awake()
    {
        _instance = this;
    }

    private void ShowFrenchMontana_Dresses()
    {
        // The default outfit is marked purchased each time the list opens, so it never shows a
        // lock.
        PrefHelper.SetDressPurchase(frenchmontana_dress[0]);

        GameObject temp = null;
        DressInfo di = null;
        Vector3 temp_pos = Vector3.zero;

        for (int i = 0; i < frenchmontana_dress.Length; i++)
        {
            // SetParent keeps the world transform, so local z and scale are reset to keep each
            // entry flat and at normal size inside content_panel.
            temp = Instantiate(dress_prefab) as GameObject;
            temp.transform.SetParent(content_panel);
            temp_pos = temp.transform.localPosition;
            temp_pos.z = 0f;
            temp.transform.localPosition = temp_pos;
            temp.transform.localScale = object_scale;

            if (temp.activeSelf == false)
                temp.SetActive(true);

            di = temp.GetComponent<DressInfo>();
            // Entry i gets name i, price i and the current character.
            di.SetInfo(frenchmontana_dress[i], frenchmontana_dress_price[i], character_name);

            dress_info.Add(di);
        }
    }

    private void ShowCyraLor_Dresses()
    {       
        // Three free CyraLor items: no sunglass, default sunglass and default outfit.
        PrefHelper.SetDressPurchase(cyralor_dress[1]);
        PrefHelper.SetDressPurchase(cyralor_dress[0]);
        PrefHelper.SetDressPurchase(cyralor_dress[4]);

        GameObject temp = null;
        DressInfo di = null;
        Vector3 temp_pos = Vector3.zero;

        for (int i = 0; i < cyralor_dress.Length; i++)
        {

            temp = Instantiate(dress_prefab) as GameObject;
            temp.transform.SetParent(content_panel);
            temp_pos = temp.transform.localPosition;
            temp_pos.z = 0f;
            temp.transform.localPosition = temp_pos;
            temp.transform.localScale = object_scale;

            if (temp.activeSelf == false)
                temp.SetActive(true);

            di = temp.GetComponent<DressInfo>();
            di.SetInfo(cyralor_dress[i], cyralor_dress_price[i], character_name);

            dress_info.Add(di);
        }
    }
    public void StartProcessing(string charName)
    {
        // The order matters here. The list and old scroll are cleared, and the new scroll exists
        // before any Show method parents entries to its content_panel. character_name is set
        // before SetInfo reads it.
        dress_info = new List<DressInfo>();
        RemoveLocalChilds();
        InitializeScrollRect();
        character_name = charName;
        Debug.Log("charName " + charName);

        if (charName == "Meek")
            ShowMeek_Dresses();
        else if (charName == "Chino")
            ShowChino_Dresses();
        else if (charName == "Omelly")
            ShowOmelly_Dresses();

        else if (charName == "FrenchMontana")
            ShowFrenchMontana_Dresses();

        else if (charName == "CyraLor")
            ShowCyraLor_Dresses();


        else
        {
            // Any other name closes the panel. If the panel was active, OnDisable then destroys
            // the scroll just created.
            gameObject.SetActive(false);
            return;
        }
        changeSelectedColor();
    }



	private void ShowMeek_B_Dresses()
	{
		PrefHelper.SetDressPurchase(meek_b_dress[0]);
		PrefHelper.SetDressPurchase(meek_b_dress[4]);


		GameObject temp = null;
		DressInfo di = null;
		Vector3 temp_pos = Vector3.zero;

		for (int i = 0; i < meek_b_dress.Length; i++)
		{
			temp = Instantiate(dress_prefab) as GameObject;
			temp.transform.SetParent(content_panel);
			temp_pos = temp.transform.localPosition;
			temp_pos.z = 0f;
			temp.transform.localPosition = temp_pos;
			temp.transform.localScale = object_scale;

			if (temp.activeSelf == false)
				temp.SetActive(true);
			di = temp.GetComponent<DressInfo>();
			di.SetInfo(meek_b_dress[i], meek_b_dress_price[i], character_name);

			dress_info.Add(di);
		}
	}


		

    private void ShowMeek_Dresses()
    {
        // The default outfit and the default chain are both free.
        PrefHelper.SetDressPurchase(meek_dress[0]);
        PrefHelper.SetDressPurchase(meek_dress[4]);


        GameObject temp = null;
        DressInfo di = null;
        Vector3 temp_pos = Vector3.zero;

        for (int i = 0; i < meek_dress.Length; i++)
        {
            temp = Instantiate(dress_prefab) as GameObject;
            temp.transform.SetParent(content_panel);
            temp_pos = temp.transform.localPosition;
            temp_pos.z = 0f;
            temp.transform.localPosition = temp_pos;
            temp.transform.localScale = object_scale;

            if (temp.activeSelf == false)
                temp.SetActive(true);

            di = temp.GetComponent<DressInfo>();
            di.SetInfo(meek_dress[i], meek_dress_price[i], character_name);

            dress_info.Add(di);
        }
    }

    private void ShowChino_Dresses()
    {
        PrefHelper.SetDressPurchase(chino_dress[0]);
        PrefHelper.SetDressPurchase(chino_dress[4]);

        GameObject temp = null;
        DressInfo di = null;
        Vector3 temp_pos = Vector3.zero;

        for (int i = 0; i < chino_dress.Length; i++)
        {

            temp = Instantiate(dress_prefab) as GameObject;
            temp.transform.SetParent(content_panel);
            temp_pos = temp.transform.localPosition;
            temp_pos.z = 0f;
            temp.transform.localPosition = temp_pos;
            temp.transform.localScale = object_scale;
            if (temp.activeSelf == false)
                temp.SetActive(true);

            di = temp.GetComponent<DressInfo>();
            di.SetInfo(chino_dress[i], chino_dress_price[i], character_name);

            dress_info.Add(di);
        }
    }

    private void ShowOmelly_Dresses()
    {
        PrefHelper.SetDressPurchase(omelly_dress[0]);
        PrefHelper.SetDressPurchase(omelly_dress[4]);

        GameObject temp = null;
        DressInfo di = null;
        Vector3 temp_pos = Vector3.zero;

        for (int i = 0; i < omelly_dress.Length; i++)
        {

            temp = Instantiate(dress_prefab) as GameObject;
            temp.transform.SetParent(content_panel);
            temp_pos = temp.transform.localPosition;
            temp_pos.z = 0f;
            temp.transform.localPosition = temp_pos;
            temp.transform.localScale = object_scale;

            if (temp.activeSelf == false)
                temp.SetActive(true);

            di = temp.GetComponent<DressInfo>();
            di.SetInfo(omelly_dress[i], omelly_dress_price[i], character_name);

            dress_info.Add(di);
        }
    }

    void OnDisable()
    {
        RemoveLocalChilds();

    }

    /// <summary>
    /// Destroying the scroll view takes every entry inside it along; Unity removes it at the end of
    /// the frame.
    /// </summary>
    void RemoveLocalChilds()
    {
        if (scroll_rect != null)
        {
            Destroy(scroll_rect.gameObject);
        }

    }


    void InitializeScrollRect()
    {
        // After parenting, position and size delta are zeroed and scale is reset. content_panel is
        // then repointed to the new scroll's child of that name, which replaces the inspector
        // value.
        GameObject temp = Instantiate(scroll_prefab) as GameObject;
        scroll_rect = (RectTransform)temp.transform;
        scroll_rect.gameObject.transform.SetParent(gameObject.transform);
        Vector3 pos = scroll_rect.transform.localPosition;
        pos.x = 0f;
        pos.y = 0f;
        pos.z = 0f;
        scroll_rect.transform.localPosition = pos;
        Vector2 delta = scroll_rect.sizeDelta;
        delta.x = 0f;
        delta.y = 0f;
        scroll_rect.sizeDelta = delta;
        scroll_rect.transform.localScale = object_scale;

        content_panel = scroll_rect.gameObject.transform.FindChild("content_panel");

    }
    public void ShowNotEnoughCoinsDialog()
    {
        error_panel.SetActive(true);
        // The error panel shows its sprite with a "Get Coins" button, which opens the coin store
        // when pressed.
        error_panel.SendMessage("SetBtnMessage", "Get Coins");
    }
    public void ShowPurchaseDialog(Sprite thumbnail, int price)
    {
        purchase_controller.gameObject.SetActive(true);
        // Passes null as the first argument, along with the thumbnail and the price.
        purchase_controller.SetUpgradePrice(null, thumbnail, price);
    }

    public void ApplyTexture(string charName, string dressname)
    {

        Debug.Log("ApplyTexture charname " + charName + " ,  dressname " + dressname);

        AudioManager.PlayOneShot(AudioManager.AUDIO_TYPE.BOOSTERS_FX);

        // The name decides the slot: names containing "chain" go to the chain slot, names
        // containing "sunglass" to the sunglass slot, and all others to the outfit slot. For
        // example, cyralor_sunglass_scifi lands in the sunglass slot.
        if (dressname.Contains("chain"))
        {
            PrefHelper.SetCurrentChain(charName, dressname);
        }
        else if (dressname.Contains("sunglass"))
        {
            PrefHelper.SetCurrentSunglass(charName, dressname);
        }
        else
        {
            PrefHelper.SetCurrentDress(charName, dressname);
        }
        // CyraLor sunglasses also run AttachSunglass. For them, ChangeDress is told whether
        // CyraLor is the selected model; every other item calls ChangeDress with false.
        if (charName == "CyraLor" && dressname.Contains("sunglass"))
        {
            if (GameManager.SELECTED_CHARACTER_MODEL == "CyraLor")
                characterCustomizer.ChangeDress(charName, true);
            else
                characterCustomizer.ChangeDress(charName, false);
            CyraLorSungalss._instance.AttachSunglass();
        }
        else
        {
            characterCustomizer.ChangeDress(charName, false);
        }
        purchase_controller.gameObject.SetActive(false);
        changeSelectedColor();
    }

    public void OnClickOnPurchase()
    {
        if (LOCKED_IMAGE != null)
            LOCKED_IMAGE.SetActive(false);

        // Only paid items count toward missions. A paid outfit adds PURCHASE_OUTFIT, plus
        // PURCHASE_OUTFIT_CHINO for Chino, and a paid Chino chain adds PURCHASE_CHAIN_CHINO;
        // sunglasses add nothing. For example, chino_red at 10000 adds both outfit tasks.
        if (PRICE > 0)
        {
			if ((DRESS_NAME.Contains("chain") == false) && (DRESS_NAME.Contains ("sunglass") == false)) {
				MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.PURCHASE_OUTFIT, 1, false);
				if (CHAR_NAME == "Chino") {
					MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.PURCHASE_OUTFIT_CHINO, 1, false);
				}
				MissionManager.instace.WriteToFileOnbackground ();
			}
        }

        if (PRICE > 0)
        {
            if(DRESS_NAME.Contains("chain") == true)
            {
                if (CHAR_NAME == "Chino")
                {
                    MissionManager.instace.IncrementMissionTask(MissionManager.MISSION_TASK.PURCHASE_CHAIN_CHINO, 1, false);
                    MissionManager.instace.WriteToFileOnbackground();
                }
            }
        }



        // DressInfo opened this dialog only when COIN_TOTAL_SCORE was at least PRICE. The price is
        // subtracted, the new total is saved and the item is recorded as bought.
        GameManager.UpdateTotalCoinScore(-PRICE);
        PrefHelper.SetCoins(GameManager.COIN_TOTAL_SCORE);
        PrefHelper.SetDressPurchase(DRESS_NAME);

        GoogleAnalyticsV3.instance.LogEvent(GoogleAnalyticsV3.EVENT_CATAGORY.Dress.ToString(),
        GoogleAnalyticsV3.EVENT_ACTION.DRESS_PURCHASE.ToString(), DRESS_NAME, 1);

        ApplyTexture(CHAR_NAME, DRESS_NAME);
    }

    public void OnClickOnCancel()
    {
        purchase_controller.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears every highlight, then marks each entry whose name matches its character's current
    /// outfit, chain or sunglass. Several entries can therefore be highlighted at once, such as
    /// meek_red and meek_chain_black.
    /// </summary>
    void changeSelectedColor()
    {
        string n, c;
        for (int i = 0; i < dress_info.Count; i++)
        {
             c = dress_info[i].charName;
            n = dress_info[i].dress_name;
            if (dress_info[i].selected_image.activeSelf)
                dress_info[i].selected_image.SetActive(false);
            if (n == PrefHelper.GetCurrentDress(c)
                || n == PrefHelper.GetCurrentChain(c)
                || n == PrefHelper.GetCurrentSunglass(c))
                dress_info[i].selected_image.SetActive(true);
        }
    }
}
