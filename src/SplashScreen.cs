/*
 * Sets MyAds.showAd to true, waits five seconds and then loads the scene named in MainMenuScene;
 * calling StartGame directly loads it sooner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {

public string MainMenuScene;

    
	// Use this for initialization
	public void Start () {
		MyAds.showAd = true;
		StartCoroutine(WaitSplash());
	}
	
	public void StartGame () {
		SceneManager.LoadScene(MainMenuScene);
	}

    private IEnumerator WaitSplash() {

        yield return new WaitForSeconds(5f);
		StartGame();
    }

}
