/*
 * Runs the game-over tally each time its object is enabled. Coins count up from the old total to
 * the new one and the score counts up from 0, both over 1.5 seconds. Meanwhile the totals are
 * saved, missions are written, the leaderboard score is worked out and purchases are checked.
 * Disabling the object stops both tweens by name.
 */
using UnityEngine;
using System ;
using UnityEngine.UI;

public class GameOverScoreController : MonoBehaviour
{
	public Text coin_score ;
	public Text game_score ;
	public LeaderBoardController leaderBoardController;
	public GameObject[] runningCharacter;

	void OnEnable ()
	{
		DoUpdateCoinScore () ;
		DoUpdateGameScore () ;
		SetRunningCharacter();
		MissionManager.instace.WriteToFile(true) ;
		leaderBoardController.CalculateScore();
		PurchaseCheckingScript._instance.CheckForPurchase();
		GC.Collect();

	}
	void OnDisable(){
		StopTween ();
	}

	//update coin with animation
	void DoUpdateCoinScore ()
	{
		// The new total is taken before UpdateTotalCoinScore adds this run's coins, so the tween
		// and the saved coin count use the same value. Example: a total of 1000 with 250 this run
		// animates from 1000 to 1250 and saves 1250.
		int newTotal = GameManager.COIN_CURRENT_SCORE + GameManager.COIN_TOTAL_SCORE ;
		iTween.Init (coin_score.gameObject);
		iTween.ValueTo (coin_score.gameObject,
			iTween.Hash (
				"name", "coinUpdateTween",
				"from",GameManager.COIN_TOTAL_SCORE,
				"to", newTotal,
				"onupdatetarget" , this.gameObject ,
				"onupdate", "OnCoinUpdate",
				"time",1.5f ,
				"easetype", iTween.EaseType.linear,
				"oncomplete", "OnCompleteTween",
				"oncompletetarget", this.gameObject));
		GameManager.UpdateTotalCoinScore (GameManager.COIN_CURRENT_SCORE);
		PrefHelper.SetScore (GameManager.SCORE);
		PrefHelper.SetCoins (newTotal);
		PrefHelper.SetDiamond (GameManager.DIAMOND_SCORE);
	}

	//update score with animation
	void DoUpdateGameScore()
	{
		iTween.Init (game_score.gameObject);
		iTween.ValueTo (game_score.gameObject,
			iTween.Hash (
				"name", "scoreUpdateTween",
				"from",0,
				"to", GameManager.SCORE,
				"onupdatetarget" , this.gameObject ,
				"onupdate", "OnGameScoreUpdate",
				"time",1.5f ,
				"easetype", iTween.EaseType.linear,
				"oncomplete", "OnCompleteTween",
				"oncompletetarget", this.gameObject));
	}
	private void OnCoinUpdate(int i){
		coin_score.text = i.ToString() ;
	}
	void OnGameScoreUpdate(int i){
		game_score.text = i.ToString() ;
	}
	private void OnCompleteTween(){
	}
	public void StopTween(){
		iTween.StopByName ("coinUpdateTween");
		iTween.StopByName ("scoreUpdateTween");
	}
	void SetRunningCharacter(){
		// Shows only the child whose name equals the selected model and tells it to place itself.
		// If no name matches, all of them stay hidden.
		for(int i=0;i<runningCharacter.Length;i++){
			if(GameManager.SELECTED_CHARACTER_MODEL == runningCharacter[i].name){
				runningCharacter[i].SetActive (true);
				runningCharacter[i].SendMessage("SetPositionAndRotation");

			}else{
				runningCharacter[i].SetActive (false);
			}
		}
	}
	
}
