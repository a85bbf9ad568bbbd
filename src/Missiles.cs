/*
 * A missile stays parked at its parent's position until another script sets isActive. While
 * active, it flies along its local up axis at 100 units per second. When it touches a NormalDriver
 * or TextingDriver, through either a trigger or a collision, it crashes that car and parks itself
 * again. Texting-driver hits are also reported to pCollision. Contact with Police does nothing.
 */
using UnityEngine;

public class Missiles : MonoBehaviour {

    public bool isActive;

    public PlayerCollisions pCollision;

    int speed = 100;

    void Start()
    {
        // This timeout is scheduled once, ten seconds after Start, rather than each time isActive
        // is set.
        Invoke("KillMissile", 10.0f);
    }
    void KillMissile()
    {
        isActive = false;
        transform.position = transform.parent.transform.position;
    }

    void Update ()
    {
        if(isActive)
        {
            Debug.Log(isActive + "   phantoms");
            // The move is frame-rate independent: at 60 fps each frame moves 100 × 1/60 ≈ 1.67
            // units.
            float distance = speed * Time.deltaTime;
            transform.Translate(Vector3.up * distance);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Police")
        {

        }
        else if(other.gameObject.tag == "TextingDriver")
        {
            pCollision.TextingDriverHit();
            other.gameObject.GetComponent<CarBehavior>().CrashMe();
            isActive = false;
            // Snapping back to the parent's position, with isActive cleared, resets the missile
            // for its next use.
            gameObject.transform.position = gameObject.transform.parent.transform.position;
        }
        else if(other.gameObject.tag == "NormalDriver")
        {
            other.gameObject.GetComponent<CarBehavior>().CrashMe();
            isActive = false;
            gameObject.transform.position = gameObject.transform.parent.transform.position;
        }
        
    }

    public void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.tag == "Police")
        {
           
        }
        else if(other.gameObject.tag == "TextingDriver" || other.gameObject.tag == "NormalDriver")
        {
               
            if(other.gameObject.tag == "TextingDriver")
            {
                pCollision.TextingDriverHit();
            }
            other.gameObject.GetComponent<CarBehavior>().CrashMe();
            isActive = false;
            gameObject.transform.position = gameObject.transform.parent.transform.position;
                
        }
    }
}
