/*
 * Builds a downward column of platforms. In each frame where this object is still above
 * generationPoint, it picks a random prefab from thePlatforms, a random vertical gap and a
 * horizontal range tied to that prefab, then moves itself down by the gap and instantiates the
 * prefab at its new position. By a chance set by randomStumpThreshold, it also places one of three
 * stump prefabs on that platform, at an x offset drawn from a window listed for the same prefab
 * index. Both lookup switches use that index, so the order of thePlatforms must match cases 0 to
 * 49. At most one platform is spawned per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformGenerator : MonoBehaviour {

	public GameObject thePlatform;
	public Transform generationPoint;
	/// <summary>
	/// Overwritten with a fresh random gap on every spawn, so a value set in the Inspector only
	/// lasts until the first spawn.
	/// </summary>
	public float distanceBetween;

	private float positionX;

	/// <summary>
	/// Right x limit for the current prefab, set by the first switch in Update; positionXMin is
	/// always -2.8, and the platform x is drawn between the two.
	/// </summary>
	private float positionXMax;
	private float positionXMin;

	/// <summary>
	/// Bounds for the random vertical gap between one platform and the next.
	/// </summary>
	public float distanceBetweenMax;
	public float distanceBetweenMin;

	/// <summary>
	/// Collider widths of the thePlatforms2 entries, filled in Start in the same order as that
	/// array.
	/// </summary>
	private float[] platformWidths;
	private int platformSelector;

	/// <summary>
	/// Prefabs that are actually spawned. Their count sets the range of platformSelector, and their
	/// order must line up with the cases of both switches in Update.
	/// </summary>
	public GameObject[] thePlatforms;
	public GameObject[] thePlatforms2;

	public ObjectPooler[] theObjectPools;

	/// <summary>
	/// Percentage chance, compared with Random.Range(0, 100), that a platform gets a stump; 0 or
	/// less gives none, and above 100 gives one every time.
	/// </summary>
	public float randomStumpThreshold;

	public ObjectPooler stumpPool;

	/// <summary>
	/// Indexed by a random value from 0 to 2, so at least three entries are needed.
	/// </summary>
	public GameObject[] stump;

	/// <summary>
	/// Stump x offset from the platform's position, chosen in the second switch; it keeps its
	/// previous value when no case matches the index.
	/// </summary>
	private float stumpXPosition;

	// Use this for initialization
	void Start () {
		platformWidths = new float[thePlatforms2.Length];

		for (int i = 0; i < thePlatforms2.Length; i++) 
		{
			// Each thePlatforms2 entry needs a BoxCollider2D, or reading its size fails here.
			platformWidths [i] = thePlatforms2 [i].GetComponent<BoxCollider2D> ().size.x;
		}
			
	}
	
	// Update is called once per frame
	void Update () {

		// Each spawn moves this object down by the drawn gap. The check then stops firing until
		// generationPoint is lower than this object again, so generation keeps pace with
		// generationPoint one platform per frame.
		if (transform.position.y > generationPoint.position.y) {

			// Example: with min 2 and max 4, a draw of 3.1 puts this platform 3.1 units below the
			// previous one.
			distanceBetween = Random.Range (distanceBetweenMin, distanceBetweenMax);

			// The integer Random.Range excludes its upper bound, so indices run from 0 to
			// thePlatforms.Length - 1; with 50 prefabs that covers exactly cases 0 to 49.
			platformSelector = Random.Range (0, thePlatforms.Length);

			// The left limit is the same for every prefab; only the right limit varies.
			positionXMin = -2.8f;

			// Indices 0, 18, 28, 39 and 46 get 1.78, 1.28, 0.78, 0.28 and -0.22. Each step down is
			// 0.5, matching the 0.5 widening of the first stump window for those indices. An index
			// above 49 matches no case and keeps the previous value, which starts at 0.
			switch (platformSelector) 
			{
			case 0:
				// Example: index 0 lets x fall anywhere from -2.8 to 1.78.
				positionXMax = 1.78f;
				break;
			case 1:
				positionXMax = -0.8f;
				break;
			case 2:
				// Max equals min here, so Random.Range(-2.8, -2.8) returns -2.8 and this prefab
				// always spawns at that x. The same holds for every case set to -2.8.
				positionXMax = -2.8f;
				break;
			case 3:
				positionXMax = -2.3f;
				break;
			case 4:
				positionXMax = -2.8f;
				break;
			case 5:
				positionXMax = -2.8f;
				break;
			case 6:
				positionXMax = -0.8f;
				break;
			case 7:
				positionXMax = -1.3f;
				break;
			case 8:
				positionXMax = -2.8f;
				break;
			case 9:
				positionXMax = -1.3f;
				break;
			case 10:
				positionXMax = -1.8f;
				break;
			case 11:
				positionXMax = -2.3f;
				break;
			case 12:
				positionXMax = -2.8f;
				break;
			case 13:
				positionXMax = -1.8f;
				break;
			case 14:
				positionXMax = -2.3f;
				break;
			case 15:
				positionXMax = -2.8f;
				break;
			case 16:
				positionXMax = -2.8f;
				break;
			case 17:
				positionXMax = -2.3f;
				break;
			case 18:
				positionXMax = 1.28f;
				break;
			case 19:
				positionXMax = -0.8f;
				break;
			case 20:
				positionXMax = -1.3f;
				break;
			case 21:
				positionXMax = -2.8f;
				break;
			case 22:
				positionXMax = -1.8f;
				break;
			case 23:
				positionXMax = -2.3f;
				break;
			case 24:
				positionXMax = -2.8f;
				break;
			case 25:
				positionXMax = -2.3f;
				break;
			case 26:
				positionXMax = -2.8f;
				break;
			case 27:
				positionXMax = -2.8f;
				break;
			case 28:
				positionXMax = 0.78f;
				break;
			case 29:
				positionXMax = -1.3f;
				break;
			case 30:
				positionXMax = -1.8f;
				break;
			case 31:
				positionXMax = -2.3f;
				break;
			case 32:
				positionXMax = -2.8f;
				break;
			case 33:
				positionXMax = -1.8f;
				break;
			case 34:
				positionXMax = -2.3f;
				break;
			case 35:
				positionXMax = -2.8f;
				break;
			case 36:
				positionXMax = -2.3f;
				break;
			case 37:
				positionXMax = -2.8f;
				break;
			case 38:
				positionXMax = -2.8f;
				break;
			case 39:
				positionXMax = 0.28f;
				break;
			case 40:
				positionXMax = -1.8f;
				break;
			case 41:
				positionXMax = -2.3f;
				break;
			case 42:
				positionXMax = -2.8f;
				break;
			case 43:
				positionXMax = -2.3f;
				break;
			case 44:
				positionXMax = -2.8f;
				break;
			case 45:
				positionXMax = -2.8f;
				break;
			case 46:
				positionXMax = -0.22f;
				break;
			case 47:
				positionXMax = -2.3f;
				break;
			case 48:
				positionXMax = -2.8f;
				break;
			case 49:
				positionXMax = -2.8f;
				break;						
			}

			// Both rolls are made on every spawn, whether or not the chosen case reads them.
			// shouldStumpFirst splits between two windows, and shouldStumpSecond splits among
			// three.
			float shouldStumpFirst = Random.Range (0f, 1f);
			float shouldStumpSecond = Random.Range (0f, 1f);


			// Each case uses one of three shapes: a single window, a two-way split on
			// shouldStumpFirst where above 0.5 takes the first window, or a three-way split on
			// shouldStumpSecond.
			switch (platformSelector) 
			{
			case 0:
				// Single-window case: no roll is read, and the offset always lies in 0.2 to 0.8.
				stumpXPosition = Random.Range(0.2f, 0.8f);
				break;
			case 1:
				// Above 0.5, about half the time, the stump goes in the first window; otherwise it
				// goes in the second. Example: a roll of 0.3 gives an offset between 2.7 and 3.3.
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(2.7f, 3.3f);
				}
				break;
			case 2:
				// Above 0.66 takes the first window, below 0.33 the second, and 0.33 to 0.66
				// inclusive the third, so each comes up about a third of the time. Example: a roll
				// of 0.5 gives 4.7 to 5.3.
				if (shouldStumpSecond > 0.66f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				} 
				else if(shouldStumpSecond < 0.33f)
				{
					stumpXPosition = Random.Range(2.2f, 2.8f);
				}
				else
				{
					stumpXPosition = Random.Range(4.7f, 5.3f);
				}
				break;
			case 3:
				if (shouldStumpSecond > 0.66f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				} 
				else if(shouldStumpSecond < 0.33f)
				{
					stumpXPosition = Random.Range(2.2f, 2.8f);
				}
				else
				{
					stumpXPosition = Random.Range(4.2f, 4.8f);
				}
				break;
			case 4:
				// Cases 2, 3, 4, 5, 8 and 21 are the only three-way splits. They differ only in
				// their second and third window bounds.
				if (shouldStumpSecond > 0.66f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				} 
				else if(shouldStumpSecond < 0.33f)
				{
					stumpXPosition = Random.Range(2.7f, 3.3f);
				}
				else
				{
					stumpXPosition = Random.Range(4.7f, 5.3f);
				}
				break;
			case 5:
				if (shouldStumpSecond > 0.66f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				} 
				else if(shouldStumpSecond < 0.33f)
				{
					stumpXPosition = Random.Range(2.2f, 2.8f);
				}
				else
				{
					// Unlike cases 2 to 4, this third window spans 4.2 to 5.3.
					stumpXPosition = Random.Range(4.2f, 5.3f);
				}
				break;
			case 6:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(2.2f, 3.3f);
				}
				break;
			case 7:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(2.7f, 3.8f);
				}
				break;
			case 8:
				if (shouldStumpSecond > 0.66f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				} 
				else if(shouldStumpSecond < 0.33f)
				{
					stumpXPosition = Random.Range(2.2f, 3.3f);
				}
				else
				{
					stumpXPosition = Random.Range(4.7f, 5.3f);
				}
				break;
			case 9:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(2.2f, 3.8f);
				}
				break;
			case 10:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(2.7f, 4.3f);
				}
				break;
			case 11:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(3.2f, 4.8f);
				}
				break;
			case 12:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(3.7f, 5.3f);
				}
				break;
			case 13:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(2.2f, 4.3f);
				}
				break;
			case 14:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(2.7f, 4.8f);
				}
				break;
			case 15:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(3.2f, 5.3f);
				}
				break;
			case 16:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(2.7f, 5.3f);
				}
				break;
			case 17:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 0.8f);
				}
				else
				{
					stumpXPosition = Random.Range(2.2f, 4.8f);
				}
				break;

			// From here the first window widens by group: 0.2 to 1.3 for indices 18 to 27, 0.2 to
			// 1.8 for 28 to 38, 0.2 to 2.3 for 39 to 45 and 0.2 to 2.8 for 46 to 49. Indices 0 to
			// 17 use 0.2 to 0.8.
			case 18:
				stumpXPosition = Random.Range(0.2f, 1.3f);
				break;
			case 19:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.3f);
				}
				else
				{
					stumpXPosition = Random.Range(2.7f, 3.3f);
				}
				break;
			case 20:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.3f);
				}
				else
				{
					stumpXPosition = Random.Range(3.2f, 3.8f);
				}
				break;
			case 21:
				if (shouldStumpSecond > 0.66f) 
				{
					// The only three-way split outside cases 2 to 8. It uses this group's wider
					// first window of 0.2 to 1.3.
					stumpXPosition = Random.Range(0.2f, 1.3f);
				} 
				else if(shouldStumpSecond < 0.33f)
				{
					stumpXPosition = Random.Range(2.7f, 3.3f);
				}
				else
				{
					stumpXPosition = Random.Range(4.7f, 5.3f);
				}
				break;
			case 22:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.3f);
				}
				else
				{
					stumpXPosition = Random.Range(2.7f, 4.3f);
				}
				break;
			case 23:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.3f);
				}
				else
				{
					stumpXPosition = Random.Range(3.2f, 4.8f);
				}
				break;
			case 24:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.3f);
				}
				else
				{
					stumpXPosition = Random.Range(3.7f, 5.3f);
				}
				break;
			case 25:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.3f);
				}
				else
				{
					stumpXPosition = Random.Range(2.7f, 4.8f);
				}
				break;
			case 26:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.3f);
				}
				else
				{
					stumpXPosition = Random.Range(3.2f, 5.3f);
				}
				break;
			case 27:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.3f);
				}
				else
				{
					stumpXPosition = Random.Range(2.7f, 5.3f);
				}
				break;

			case 28:
				// Single-window case of the 28 to 38 group, paired with a right x limit of 0.78.
				stumpXPosition = Random.Range(0.2f, 1.8f);
				break;
			case 29:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.8f);
				}
				else
				{
					stumpXPosition = Random.Range(3.2f, 3.8f);
				}
				break;
			case 30:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.8f);
				}
				else
				{
					stumpXPosition = Random.Range(3.7f, 4.3f);
				}
				break;
			case 31:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.8f);
				}
				else
				{
					stumpXPosition = Random.Range(4.2f, 4.8f);
				}
				break;
			case 32:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.8f);
				}
				else
				{
					stumpXPosition = Random.Range(4.7f, 5.3f);
				}
				break;
			case 33:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.8f);
				}
				else
				{
					stumpXPosition = Random.Range(3.2f, 4.3f);
				}
				break;
			case 34:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.8f);
				}
				else
				{
					stumpXPosition = Random.Range(3.7f, 4.8f);
				}
				break;
			case 35:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.8f);
				}
				else
				{
					stumpXPosition = Random.Range(4.2f, 5.3f);
				}
				break;
			case 36:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.8f);
				}
				else
				{
					stumpXPosition = Random.Range(3.2f, 4.8f);
				}
				break;
			case 37:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.8f);
				}
				else
				{
					stumpXPosition = Random.Range(3.7f, 5.3f);
				}
				break;
			case 38:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 1.8f);
				}
				else
				{
					stumpXPosition = Random.Range(3.2f, 5.3f);
				}
				break;

			case 39:
				// Single-window case of the 39 to 45 group, paired with a right x limit of 0.28.
				stumpXPosition = Random.Range(0.2f, 2.3f);
				break;
			case 40:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 2.3f);
				}
				else
				{
					stumpXPosition = Random.Range(3.7f, 4.3f);
				}
				break;
			case 41:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 2.3f);
				}
				else
				{
					stumpXPosition = Random.Range(4.2f, 4.8f);
				}
				break;
			case 42:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 2.3f);
				}
				else
				{
					stumpXPosition = Random.Range(4.7f, 5.3f);
				}
				break;
			case 43:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 2.3f);
				}
				else
				{
					stumpXPosition = Random.Range(3.7f, 4.8f);
				}
				break;
			case 44:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 2.3f);
				}
				else
				{
					stumpXPosition = Random.Range(4.2f, 5.3f);
				}
				break;
			case 45:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 2.3f);
				}
				else
				{
					stumpXPosition = Random.Range(3.7f, 5.3f);
				}
				break;

			case 46:
				// Last single-window case, paired with a right x limit of -0.22.
				stumpXPosition = Random.Range(0.2f, 2.8f);
				break;
			case 47:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 2.8f);
				}
				else
				{
					stumpXPosition = Random.Range(4.2f, 4.8f);
				}
				break;
			case 48:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 2.8f);
				}
				else
				{
					stumpXPosition = Random.Range(4.7f, 5.3f);
				}
				break;
			case 49:
				if (shouldStumpFirst > 0.5f) 
				{
					stumpXPosition = Random.Range(0.2f, 2.8f);
				}
				else
				{
					stumpXPosition = Random.Range(4.2f, 5.3f);
				}
				break;						
			}



			// Draws x between the two limits set above. Example: index 0 gives a value from -2.8
			// to 1.78, and an index whose limit is -2.8 gives exactly -2.8.
			positionX = Random.Range (positionXMax, positionXMin);

			// Moving this object is what advances generation: the next spawn starts from here, and
			// the check at the top of Update compares this new y with generationPoint.
			transform.position = new Vector3 (positionX, transform.position.y - distanceBetween, transform.position.z);

			// The prefab comes from the same index that chose both ranges and is placed with this
			// object's rotation.
			Instantiate (thePlatforms[platformSelector], transform.position, transform.rotation);

			// Example: with randomStumpThreshold at 25, a roll of 17.4 places a stump and a roll
			// of 60.2 does not.
			if (Random.Range (0f, 100f) < randomStumpThreshold) 
			{
				// The offset is relative to the new platform: x shifts by stumpXPosition and y
				// rises a fixed 0.25. Example: a platform at (-1, -10, 0) with offset 3.0 puts the
				// stump at (2, -9.75, 0).
				Vector3 stumpSpawn = new Vector3 (stumpXPosition, 0.25f, 0f);

				// The integer range 0 to 2 is inclusive of 2 only because the upper bound 3 is
				// excluded.
				int stumpSize = Random.Range (0, 3);

				Instantiate (stump [stumpSize], transform.position + stumpSpawn, transform.rotation);
			}

		}

	}
}
