/*
 * Holds the counters for a run and, on game over, banks the earned money and updates the stored
 * high score. The high score is compared with the destroyed-car count, not with distance or bonus
 * points. TestDeletePrefs wipes every saved preference when the scene starts.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour {
	
	public bool TestDeletePrefs;

	public int destroyedCarsCount = 0;
	
	public int distance = 0;
	
	public int bonusScore = 0;
	public int money = 0;
	
	private bool isNewHighScore = false;
	
	private string finalScoreMessage = string.Empty;	
	
	void Start () 
	{
		if(TestDeletePrefs)
		{
			// This clears every PlayerPrefs key, including money and settings, not just scores.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}
	}
	
	public bool IsHighScore()
	{
		return isNewHighScore;
	}
	
	public string GetFinalScoreMessage()
	{
		return finalScoreMessage;
	}

	public void OnGameOver()
	{
		
		// Money is banked before the high-score check, once per call, so calling OnGameOver twice
		// adds it twice.
		PrefsHelper.AddMoney(money);
		
		int hscore = PrefsHelper.GetHighScore();
		
		// A tie with the stored best does not count as a new high score.
		if(destroyedCarsCount > hscore)
		{
			isNewHighScore = true;
			PrefsHelper.SetHighScore(destroyedCarsCount);
			
		}
		else
		{
			isNewHighScore = false;
		}



		finalScoreMessage = "Destroyed: " + destroyedCarsCount + " cars!";
		
	}
	
}
