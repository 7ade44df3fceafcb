/*
 * Holds one public flag, counting, handed to the snowball spawner.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public bool counting;
}
