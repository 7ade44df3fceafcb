/*
 * While SnowballStart.counting is true, counts frames, and on every 300th counted frame picks one
 * or two random spawn points from 0 to 5. Each chosen point's alert is shown; after 2 seconds a
 * snowball is instantiated there and the alert is hidden. The spawns and alerts arrays need at
 * least six entries in matching order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Snowballs : MonoBehaviour {

	public GameObject player;
	public GameObject snowball;
	public GameObject rockEnd;

	public GameObject[] spawns;
	public GameObject[] alerts;

	public PauseMenu SnowballStart;

	private int amount;
	private int spawn1;
	private int spawn2;

	private int timer;

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		if (SnowballStart.counting) {
			timer++;
		}

		// timer counts frames rather than seconds, so the interval depends on frame rate.
		if (SnowballStart.counting && timer % 300 == 0) {
			
			GenerateAmount ();
			GenerateSpawn ();

			if (amount == 1) 
			{
				StartCoroutine (AlertCo ());
			}
			if (amount == 2) 
			{
				StartCoroutine (AlertCo2 ());
			}
		}

	}

	public IEnumerator AlertCo()
	{
		alerts [spawn1].SetActive (true);

		yield return new WaitForSeconds(2f);

		Instantiate (snowball, spawns [spawn1].transform.position, spawns [spawn1].transform.rotation);
		alerts [spawn1].SetActive (false);
	}

	public IEnumerator AlertCo2()
	{
		alerts [spawn1].SetActive (true);
		alerts [spawn2].SetActive (true);

		yield return new WaitForSeconds(2f);

		Instantiate (snowball, spawns [spawn1].transform.position, spawns [spawn1].transform.rotation);
		Instantiate (snowball, spawns [spawn2].transform.position, spawns [spawn2].transform.rotation);

		alerts [spawn1].SetActive (false);
		alerts [spawn2].SetActive (false);
	}

	public void GenerateAmount()
	{
		amount = Random.Range (1, 3);
	}

	public void GenerateSpawn()
	{
		if(amount == 1) 
		{
			spawn1 = Random.Range (0, 6);
		}
		if(amount == 2) 
		{
			spawn1 = Random.Range (0, 6);
			// The two picks are drawn independently and can land on the same point.
			spawn2 = Random.Range (0, 6);
		}
	}

}
