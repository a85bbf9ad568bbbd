/*
 * While isActive is set and the spawn manager is not paused, each Update moves the cop forward at
 * copSpeed and sideways toward its target's x. That goes on until the cop passes z 200 or enters
 * an oil slick or caltrop. CrashMe then takes it off the manager's count of active cops, puts it
 * back where it started and hands it to addCop.
 */
using UnityEngine;

/// <summary>
/// A pooled cop: while active it gains on the player at copSpeed, steering to its target's lane, until
/// it crashes or gets far past the player.
/// </summary>
public class CopBehavior : MonoBehaviour
{
    public int copSpeed;
    public bool isActive;
    public GameObject target;
    private int steerSpeed = 20;
    private float farPast = 200;
    private Vector3 ogPos;
    private SpawnManager spawnManager;

    void Start()
    {
        ogPos = transform.position;
        spawnManager = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<SpawnManager>();
    }

    void Update()
    {
        if (!isActive || spawnManager.paused)
        {
            return;
        }
        // The sirens are switched on every frame that any cop is active; nothing here switches
        // them off.
        spawnManager.sirens.GetComponent<Animator>().enabled = true;
        float distance = copSpeed * Time.deltaTime;
        float toTarget = target.transform.position.x - transform.position.x;
        // The sideways step is clamped to steerSpeed per second: 20 × 1/30 ≈ 0.67 units a frame at
        // most, so a target 10 units to the side takes about 15 frames to reach.
        float steer = Mathf.Clamp(toTarget, -steerSpeed * Time.deltaTime, steerSpeed * Time.deltaTime);
        transform.Translate(new Vector3(steer, distance, 0));
        if (transform.position.z > farPast)
        {
            CrashMe("passed");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "OilSlick" || other.gameObject.tag == "Caltrop")
        {
            CrashMe(other.gameObject.tag);
        }
    }

    public void CrashMe(string reason)
    {
        // The guard keeps a second crash, such as a caltrop touched right after passing, from
        // lowering currentActiveCops twice.
        if (!isActive)
        {
            return;
        }
        Debug.Log(name + " off the road: " + reason);
        isActive = false;
        spawnManager.currentActiveCops--;
        transform.position = ogPos;
        spawnManager.addCop = gameObject;
    }
}
