/*
 * Adjusts one shared menu element on enable and does only the first job that applies. In order, it
 * sets the shoe image when the object is named "shoe", else sets the back-button label, else hides
 * the coin and diamond panels. The restore object is handled separately, and OnDisable brings the
 * panels back.
 */
using UnityEngine;

using UnityEngine.UI;

public class ChangeSingleNameOrImageController : MonoBehaviour
{
   
    public Text text_panel;
    public Image image_panel;
   
    public Sprite[] shoes;

    public GameObject coin_panel;
    public GameObject diamond_panel;
    public GameObject restore_object;

    public void OnEnable()
    {
        if (gameObject.name == "shoe")
        {
            // shoes[1] is shown for female players and shoes[0] for all others.
            if (GameManager._instance.isFemale())
            {
                image_panel.sprite = shoes[1];               
            }
            else
            {             
                image_panel.sprite = shoes[0];              
            }               
        }
        else if (text_panel != null)
        {
            // The label depends on whether a game is in progress.
            if (GameManager.isGameRunning)
            {
                text_panel.text = "BACK TO GAME";
            }
            else
            {
                text_panel.text = "BACK TO HOME";
            }
        }
        else if (coin_panel != null && diamond_panel != null)
        {
            coin_panel.SetActive(false);
            diamond_panel.SetActive(false);
        }

        if (restore_object != null)
        {
            // Hidden on Android and shown on every other platform.
            if (Application.platform == RuntimePlatform.Android)
            {
                restore_object.SetActive(false);
            }
            else
            {
                restore_object.SetActive(true);
            }
        }
    }
    void OnDisable()
    {
        // Runs whenever both panels are assigned, even when OnEnable took the shoe or text branch
        // and never hid them.
        if (coin_panel != null && diamond_panel != null)
        {
            coin_panel.SetActive(true);
            diamond_panel.SetActive(true);
        }
    }


}
