using UnityEngine;

/// <summary>
/// The in-game display: counts the distance driven, one unit every speedAmount seconds while the road
/// moves, shows it and hands each unit to Movement.SpeedAdjust.
/// </summary>
public class InGameUIDisplay : MonoBehaviour
{
    public static InGameUIDisplay Instance;
    public float speedAmount = .8f;
    public bool paused;
    public int distance;
    public TextMesh distanceText;
    private Movement movement;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        movement = GameObject.FindGameObjectWithTag("Player").GetComponent<Movement>();
        Invoke("CountDistance", speedAmount);
    }

    void CountDistance()
    {
        if (movement.canMove)
        {
            distance++;
            distanceText.text = "Distance " + distance.ToString();
            movement.SpeedAdjust(distance);
        }
        Invoke("CountDistance", speedAmount);
    }
}
