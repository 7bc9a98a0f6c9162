/*
 * Applies debug edits chosen in the inspector. Update checks each toggle every frame and clears it
 * after acting, so each edit runs once per tick of its box. Coin, score and diamond values go into
 * GameManager's statics and are saved through PrefHelper. Other toggles zero the purchase and
 * double-coin flags, set the tutorial-playing value to 0, and reset the three booster times to 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{


    public int coin;
    public int score;
    public int diamond;
    public string scores;

    public bool updateCoin;
    public bool update_score;
    public bool update_diamond;
    public bool reset_tutorial;
    public bool reset_purchased_characters;
    public bool reset_purchased_atvs;
    public bool reset_boosters;
    public bool reset_double_coin;
    public bool update_high_scores;

    private void Update()
    {
        if (updateCoin)
        {
            // The flag is cleared first, so the edit applies on one frame only.
            updateCoin = false;
            GameManager.COIN_TOTAL_SCORE = coin;
            PrefHelper.SetCoins(GameManager.COIN_TOTAL_SCORE);
        }

        if (update_score)
        {
            update_score = false;
            GameManager.SCORE = score;
            PrefHelper.SetScore(GameManager.SCORE);
        }

        if (update_diamond)
        {
            update_diamond = false;
            GameManager.DIAMOND_SCORE = diamond;
            PrefHelper.SetDiamond(GameManager.DIAMOND_SCORE);
        }

        if (reset_tutorial)
        {
            PrefHelper.SetTutorialPlaying(0);
            reset_tutorial = false;
        }

        if (reset_purchased_atvs)
        {
            reset_purchased_atvs = false;
            PlayerPrefs.SetInt("com.streetrider.app.purchase_atv_green", 0);
            PlayerPrefs.SetInt("com.streetrider.app.purchase_atv_red", 0);
            PlayerPrefs.SetInt("com.streetrider.app.purchase_atv_white", 0);
        }

        if (reset_purchased_characters)
        {
            reset_purchased_characters = false;
            PlayerPrefs.SetInt("com.streetrider.app.purchase_rider_a", 0);
            PlayerPrefs.SetInt("com.streetrider.app.purchase_rider_b", 0);
            PlayerPrefs.SetInt("com.streetrider.app.purchase_rider_c", 0);
        }

        if (reset_boosters)
        {
            reset_boosters = false;

            PrefHelper.SetGoldenATVTime(10);
            PrefHelper.SetHeadphoneTime(10);
            PrefHelper.SetShoeTime(10);
        }

        if (reset_double_coin)
        {
            reset_double_coin = false;

            PlayerPrefs.SetInt("com.streetrider.app.doubleCoin", 0);
        }

        // This toggle deletes every PlayerPrefs key, including all values written by the other
        // toggles.
        if (update_high_scores)
        {
            PlayerPrefs.DeleteAll();
            update_high_scores = false;
        }

    }
}
