/*
 * Drives a message panel with two modes: SetMessage shows text with a CLOSE button, and
 * SetBtnMessage shows a sprite with a custom button label. A model passed to SetModeltoHide is
 * hidden while the panel is up and shown again on close. The close handler acts on the button
 * label: CLOSE quits the app once SetAppCloseToTrue has run, and "Get Coins" opens the coin store.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorTextController : MonoBehaviour
{
    public Text error_msg;
    public Text button_msg;
    public GameObject error_panel_Sprite;

    private GameObject need_to_hide;

    public GameObject GetCoinHUD;
    public GameObject UpgradeHUD;

    private bool isAppClose;

    public void SetMessage(string str)
    {
        if (need_to_hide != null)
            need_to_hide.SetActive(false);

        error_msg.text = str;
        button_msg.text = "CLOSE";
        error_msg.gameObject.SetActive(true);
        if (error_panel_Sprite != null)
            error_panel_Sprite.SetActive(false);
    }

    public void SetBtnMessage(string str)
    {
        if (need_to_hide != null)
            need_to_hide.SetActive(false);
        button_msg.text = str;
        error_msg.gameObject.SetActive(false);
        error_panel_Sprite.SetActive(true);

    }

    public void SetModeltoHide(GameObject model)
    {
        need_to_hide = model;
    }

    public void OnClickOnClose()
    {
        if (need_to_hide != null)
            need_to_hide.SetActive(true);

        gameObject.SetActive(false);

        // The label set by the last Set call picks the action. isAppClose is never cleared once
        // set.
        if (button_msg.text == "CLOSE" && isAppClose)
        {
            Debug.Log("Application quitting");
            Application.Quit();
        }
        if (button_msg.text == "Get Coins")
        {
            MenuButtonController._instance.ClickOnGetCoins();
        }
        
    }

    public void SetAppCloseToTrue()
    {
        isAppClose = true;
    }
}
