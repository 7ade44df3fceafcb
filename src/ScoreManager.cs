/*
 * While scoreIncreasing is set, adds one yard each time the player drops more than 2 units below
 * the last recorded y. It saves any new best to PlayerPrefs under "HighScore" and rewrites the
 * three labels every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	public Text scoreText;
	public Text highScoreText;
	public Text scoreText2;

	public float scoreCount;
	public float highScoreCount;
	public float moneyCount;

	public bool scoreIncreasing;

	public PlayerController thePlayer;

	public float lastPosition;

	void Start () {

		lastPosition = thePlayer.transform.position.y;
		if (PlayerPrefs.HasKey ("HighScore")) 
		{
			highScoreCount = PlayerPrefs.GetFloat ("HighScore");
		}
	}
	
	void Update () {

		if (scoreIncreasing)
		{
			// Example: with lastPosition at 0 and the player at -2.1, one yard is scored and
			// lastPosition becomes -2.1.
			if (thePlayer.transform.position.y < lastPosition - 2)
			{
				scoreCount++;
				lastPosition = thePlayer.transform.position.y;
			}
			
		}
		if (scoreCount > highScoreCount) 
		{
			highScoreCount = scoreCount;
			PlayerPrefs.SetFloat ("HighScore", highScoreCount);
		}

		scoreText.text = "Yards: " + scoreCount;
		highScoreText.text = "Best: " + highScoreCount + " yd";
		scoreText2.text = "Yards: " + scoreCount;
	}

	public void AddScore(int pointsToAdd) 
	{
		moneyCount += pointsToAdd;
	}
}
