using UnityEngine;

/// <summary>
/// A pooled car: it drives at carSpeed while the road scrolls under it, so it comes down on the player,
/// and goes back to its pool once it has passed or crashed.
/// </summary>
public class CarBehavior : MonoBehaviour
{
    public int carSpeed;
    private bool crashed;
    private Vector3 ogPos;
    private float behindPlayer = -100;
    private GameObject lane;
    private SpawnManager spawnManager;
    private Movement movement;
    private GameObject[] pickups;

    void Start()
    {
        //the pool keeps its cars where they start
        ogPos = transform.position;
        spawnManager = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<SpawnManager>();
        movement = GameObject.FindGameObjectWithTag("Player").GetComponent<Movement>();
        pickups = GameObject.FindGameObjectsWithTag("PowerUp");
    }

    void Update()
    {
        if (tag == "InactiveCars" || crashed || spawnManager.paused)
        {
            return;
        }
        float distance = (carSpeed + movement.playerSpeed) * Time.deltaTime;
        transform.Translate(Vector3.up * distance);
        if (transform.position.z < behindPlayer)
        {
            BackToPool();
        }
    }

    public void CrashMe()
    {
        if (crashed)
        {
            return;
        }
        crashed = true;
        //every crash gives each pickup its chance
        foreach (GameObject pickup in pickups)
        {
            pickup.GetComponent<PowerUpSpawn>().handlePossPowerUp(5);
        }
        if (tag == "NormalDriver")
        {
            spawnManager.copLevels = 10;
        }
        Invoke("BackToPool", 1f);
    }

    //a moment later the car changes to the lane of that object
    public void InvokeMoveMe(GameObject toLane)
    {
        lane = toLane;
        Invoke("MoveMe", 1f);
    }

    void MoveMe()
    {
        transform.position = new Vector3(lane.transform.position.x, transform.position.y, transform.position.z);
    }

    void BackToPool()
    {
        CancelInvoke("MoveMe");
        crashed = false;
        //a phone riding on the car goes back to its pool too
        Transform body = transform.FindChild("Car");
        for (int i = body.childCount - 1; i >= 0; i--)
        {
            GameObject cellphone = body.GetChild(i).gameObject;
            if (cellphone.tag == "Cellphone")
            {
                cellphone.transform.parent = null;
                cellphone.transform.position = ogPos;
                spawnManager.addCellphone = cellphone;
            }
        }
        transform.position = ogPos;
        spawnManager.addCar = gameObject;
    }
}
