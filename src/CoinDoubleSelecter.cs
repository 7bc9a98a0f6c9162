/*
 * Picks the coin icon on enable. It uses images[1] during a game when double coins are active, or
 * when one specific vehicle texture or character model is selected. Every other case uses
 * images[0], including any time outside a game.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinDoubleSelecter : MonoBehaviour {

    public Image coin_image;
    public Sprite[] images;
    void OnEnable()
    {       

        if (GameManager.isGameRunning)
        {           
            if (GameManager.is_double_coin_active == true || GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_White_ethika" || GameManager.SELECTED_CHARACTER_MODEL == "Meek_B")
            {
                coin_image.sprite = images[1];
            }
            else
            {                
                coin_image.sprite = images[0];
            }
        }
        else
        {            
            coin_image.sprite = images[0];
        }

    }
}
