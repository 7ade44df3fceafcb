/*
 * Holds one static flag, showAd, which outlives scene loads.
 */
using UnityEngine;

public class MyAds : MonoBehaviour {

	public static bool showAd;
}
