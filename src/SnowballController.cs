/*
 * Moves a falling hazard down at a speed that rises each time it passes a depth threshold, and
 * restarts the game when it touches the player. Start finds the sounds and game manager and saves
 * the starting values. Update raises the speed. The trigger handler calls RestartGame, puts the
 * saved values back and plays one of three death sounds unless muted.
 */
using UnityEngine;

public class SnowballController : MonoBehaviour
{
    public AudioSource deathSound1;
    public AudioSource deathSound2;
    public AudioSource deathSound3;

    public float fallSpeed;
    /// <summary>
    /// Starting values are copied in Start, so the trigger handler can undo the speed-ups after a
    /// restart.
    /// </summary>
    private float fallSpeedStore;
    public Rigidbody2D avalancheRigidbody;

    public float speedMultiplier;
    public float speedMilestone;
    private float speedMilestoneStore;
    private float speedMilestoneCount;
    private float speedMilestoneCountStore;

    //Death sound
    private float deathSoundRoll;

    public GameManager theGameManager;

    // Start is called before the first frame update
    void Start()
    {
        //Sounds
        deathSound1 = GameObject.Find("Death1").GetComponent<AudioSource>();
        deathSound2 = GameObject.Find("Death2").GetComponent<AudioSource>();
        deathSound3 = GameObject.Find("Death3").GetComponent<AudioSource>();

        theGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        speedMilestoneCount = speedMilestone;

        fallSpeedStore = fallSpeed;
        speedMilestoneCountStore = speedMilestoneCount;
        speedMilestoneStore = speedMilestone;
    }

    // Update is called once per frame
    void Update()
    {
        // The y position is negated to measure depth below the origin; at most one threshold is
        // passed per frame.
        if (-transform.position.y > speedMilestoneCount) {
            // Each gap grows, e.g. milestone 10 and multiplier 1.5: thresholds at 10, 20, 35.
            speedMilestoneCount += speedMilestone;

            speedMilestone = speedMilestone * speedMultiplier;
            fallSpeed = fallSpeed * speedMultiplier;
        }

        // Only the vertical velocity is replaced each frame, so the fall speed holds steady
        // instead of building up under gravity.
        avalancheRigidbody.velocity = new Vector2(avalancheRigidbody.velocity.x, -fallSpeed);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            theGameManager.RestartGame();

            fallSpeed = fallSpeedStore;
            speedMilestoneCount = speedMilestoneCountStore;
            speedMilestone = speedMilestoneStore;

            deathSoundRoll = Random.Range(0f, 100f);

            if (theGameManager.muted == 0) {
                // A roll below 33 plays sound 1, above 66 plays sound 2, and from 33 to 66 plays
                // sound 3.
                if (deathSoundRoll < 33f) {
                    deathSound1.Play();
                } else if (deathSoundRoll > 66f) {
                    deathSound2.Play();
                } else {
                    deathSound3.Play();
                }
            }
        }
    }
}
