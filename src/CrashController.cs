/*
 * Shows a five-second countdown after a crash. A slider drains while time scale is ignored; when
 * it ends, the panel closes, power-up timers are removed and GameOver(true) runs. StopTween
 * cancels the countdown by name, so the game-over step never fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrashController : MonoBehaviour
{    
    public Slider slider;    
    public Text number_of_diamond;

    void OnEnable()
    {
        number_of_diamond.text = "" + GameManager.USE_LIFE_TRY;

        iTween.Init(slider.gameObject);

        // Values run from 10000 to 0 through OnUpdate; the Slider clamps each one to its own min
        // and max.
        iTween.ValueTo(slider.gameObject, iTween.Hash("name", "timertween", "from", 10000f, "to", 0f,
            "onupdatetarget", gameObject, "onupdate", "OnUpdate", "time", 5, "easetype", iTween.EaseType.linear, "ignoretimescale", true,
            "oncomplete", "OnCompleteTween", "oncompletetarget", gameObject));

    }

    void OnUpdate(float f)
    {
        slider.value = f;
    }

    void OnCompleteTween()
    {
        gameObject.SetActive(false);
        GameButtonController.RemovePowerUpTimers();
        GameManager.GameOver(true);
    }

    public void StopTween()
    {
        iTween.StopByName("timertween");
    }
}
