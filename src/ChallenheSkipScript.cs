/*
 * Sets up a yes/no dialog for skipping a challenge, and can switch it to a single cancel button
 * when the player lacks coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallenheSkipScript : MonoBehaviour {
    public Text challengeText;
    public GameObject yesButtton;
    public GameObject noButton;
    public GameObject cancelButton;

    void OnEnable()
    {
        yesButtton.SetActive(true);
        noButton.SetActive(true);
        cancelButton.SetActive(false);

        // The cost shown is CHALLENGE_SKIP_COST times the current mission number; for example, 50
        // × 3 = 150 coins.
        challengeText.text = "Do you want to skip this challenge by using " + (MissionController.CHALLENGE_SKIP_COST * MissionManager.current_mission) + " coins?";

    }
    public void SetChallengeIndex(int challengeIndex, int cost)
    {
        // Only the text changes here; the buttons keep the state OnEnable gave them.
        challengeText.text = "Do you want to skip this mission for " + cost + " coins ?";
    }
    public void SetNoCoinDialog()
    {
        challengeText.text = "You don't have enough coins to skip this challenge!";
        yesButtton.SetActive(false);
        noButton.SetActive(false);
        cancelButton.SetActive(true);
    }
}
