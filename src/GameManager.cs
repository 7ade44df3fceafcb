/*
 * Keeps a round's start state: StartGame records where the player and the avalanche stand and
 * turns scoring on, and RestartGame puts both back, stops the player and zeroes the score.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public int muted;

	public PlayerController thePlayer;
	public ScoreManager theScoreManager;
	public SnowballController theAvalanche;

	private Vector3 playerStartPoint;
	private Vector3 avalancheStartPoint;

	public void StartGame () {

		playerStartPoint = thePlayer.transform.position;
		avalancheStartPoint = theAvalanche.transform.position;

		theScoreManager.scoreIncreasing = true;
	}

	/// <summary>
	/// Both start points stay zero vectors until StartGame has run once, so a restart before that
	/// sends the player and the avalanche to the origin.
	/// </summary>
	public void RestartGame () {

		thePlayer.transform.position = playerStartPoint;
		thePlayer.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0f, 0f);
		theAvalanche.transform.position = avalancheStartPoint;

		theScoreManager.scoreCount = 0;
		theScoreManager.lastPosition = playerStartPoint.y;
	}
}
