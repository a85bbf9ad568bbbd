/*
 * Keeps three ground pieces cycling forward. Once a second, starting one second after Start, each
 * piece checks its own z position. When z has dropped below -400, the piece jumps to 353 units
 * beyond the piece it follows: g1 goes after g3, g2 after g1, and g3 after g2. A piece that is
 * none of g1, g2 or g3 is never moved.
 */
using UnityEngine;

public class GroundScript : MonoBehaviour {

public GameObject g1;
public GameObject g2;
public GameObject g3;

public GameObject Player;
private int  maxDist = -400;
private int  distToMove = 353;

void Start ()
{
	Player = GameObject.FindGameObjectWithTag ("Player");

	InvokeRepeating ("GetDistance", 1, 1);
}

void GetDistance ()
{
	// Only this piece's own z is compared; Player is looked up in Start but plays no part in this
	// check.
	float distanceToPlayer = this.transform.position.z;


	if (distanceToPlayer < maxDist) 
	{
		if (this.gameObject == g1) 
		{
			Vector3 curPos = new Vector3 (this.transform.position.x, this.transform.position.y, g3.transform.position.z + distToMove);
			this.transform.position = curPos;
		}
		else if (this.gameObject == g2) 
		{
			Vector3 curPos = new Vector3 (this.transform.position.x, this.transform.position.y, g1.transform.position.z + distToMove);
			this.transform.position = curPos;
		}
		else if (this.gameObject == g3) 
		{
			Vector3 curPos = new Vector3 (this.transform.position.x, this.transform.position.y, g2.transform.position.z + distToMove);
			this.transform.position = curPos;
		}
	}
}


}
