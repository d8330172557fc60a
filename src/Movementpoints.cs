/*
 * Drives this object around a closed loop of eight waypoints, pointa through pointh, one step per
 * frame. Eight flags, pA to pH, mark the current target. Update first turns and moves toward the
 * first flagged waypoint. It then checks whether the object has arrived at any waypoint and, if
 * so, flags the next one in the loop, with pointh leading back to pointa. Motion pauses while
 * movement is true, but the arrival checks still run, and other scripts reach the component
 * through the static Instance set in Awake.
 */
using UnityEngine;

public class Movementpoints : MonoBehaviour {

/// <summary>
/// These are the target flags. The move step follows the first true one in the order A to H, and
/// each arrival block sets exactly one of them, so after the first arrival only one flag is ever
/// true.
/// </summary>
public bool pA = true;
public bool pB = false;
public bool pC = false;
public bool pD = false;
public bool pE = false;
public bool pF = false;
public bool pG = false;
public bool pH = false;
    
/// <summary>
/// Set in Awake, so if several objects carry this component, Instance returns the one whose Awake
/// ran last.
/// </summary>
static Movementpoints instance;
public float smooth = 2.0f;

public static Movementpoints Instance
	{
		get { return instance; }
	}

public float Timer;
/// <summary>
/// Units per second passed to MoveTowards. For example, speed 4 with a 0.02 s frame moves the
/// object 0.08 units, and MoveTowards never steps past the waypoint.
/// </summary>
public float speed;
public bool gameOverBool;
public bool hitdone;
/// <summary>
/// While true, the object neither moves nor turns, yet the arrival checks below still advance the
/// target flags if it sits near a waypoint.
/// </summary>
public bool movement;

/// <summary>
/// All eight waypoints must be assigned, because the arrival checks read every one of them each
/// frame, whichever flag is set.
/// </summary>
public GameObject pointa;
public GameObject pointb;
public GameObject pointc;
public GameObject pointd;
public GameObject pointe;
public GameObject pointf;
public GameObject pointg;
public GameObject pointh;

private Animator anim;

void Awake ()
	{
		instance = this;
	}

// Use this for initialization
	void Start () {
 anim = gameObject.GetComponent<Animator> ();
    // Reasserts the first target at start; any other flags set in the inspector keep their values.
    pA = true;
	}

// Update is called once per frame
	void Update () {

// At most one branch runs per frame, the first whose flag is true, and none runs while movement is
// true.
if (pA == true && movement == false) {
		Vector3 relativePos = pointa.transform.position;
		// The look direction runs from this object to the waypoint, with world up keeping it
		// upright. Slerp then closes the fraction Time.deltaTime * 2 of the remaining angle, about
		// 4% at 50 frames per second, so turning eases in rather than snapping.
		Quaternion rotation = Quaternion.LookRotation (relativePos - transform.position, Vector3.up);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
		transform.position = Vector3.MoveTowards (transform.position, pointa.transform.position, Time.deltaTime * speed);
 } else if (pB == true && movement == false) {
		Vector3 relativePos = pointb.transform.position;
		Quaternion rotation = Quaternion.LookRotation (relativePos - transform.position, Vector3.up);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
		transform.position = Vector3.MoveTowards (transform.position, pointb.transform.position, Time.deltaTime * speed);
	}
 else if (pC == true && movement == false) {
		Vector3 relativePos = pointc.transform.position;
		Quaternion rotation = Quaternion.LookRotation (relativePos - transform.position, Vector3.up);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
		transform.position = Vector3.MoveTowards (transform.position, pointc.transform.position, Time.deltaTime * speed);
	}
else if (pD == true && movement == false) {
		Vector3 relativePos = pointd.transform.position;
		Quaternion rotation = Quaternion.LookRotation (relativePos - transform.position, Vector3.up);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
		transform.position = Vector3.MoveTowards (transform.position, pointd.transform.position, Time.deltaTime * speed);
	}
else if (pE == true && movement == false) {
		Vector3 relativePos = pointe.transform.position;
		Quaternion rotation = Quaternion.LookRotation (relativePos - transform.position, Vector3.up);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
		transform.position = Vector3.MoveTowards (transform.position, pointe.transform.position, Time.deltaTime * speed);
	}
else if (pF == true && movement == false) {
		Vector3 relativePos = pointf.transform.position;
		Quaternion rotation = Quaternion.LookRotation (relativePos - transform.position, Vector3.up);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
		transform.position = Vector3.MoveTowards (transform.position, pointf.transform.position, Time.deltaTime * speed);
	}
else if (pG == true && movement == false) {
		Vector3 relativePos = pointg.transform.position;
		Quaternion rotation = Quaternion.LookRotation (relativePos - transform.position, Vector3.up);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
		transform.position = Vector3.MoveTowards (transform.position, pointg.transform.position, Time.deltaTime * speed);
	}
else if (pH == true && movement == false) {

		Vector3 relativePos = pointh.transform.position;
		Quaternion rotation = Quaternion.LookRotation (relativePos - transform.position, Vector3.up);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2.0f);
		transform.position = Vector3.MoveTowards (transform.position, pointh.transform.position, Time.deltaTime * speed);
	}



// The object has arrived when it lies within 1 unit of the waypoint on both x and z, bounds
// inclusive, whatever its height. For example, a waypoint at (10, 0, 5) accepts (10.8, 3, 4.2).
// The test uses the position after this frame's move, and because the eight tests run in order, a
// spot near several waypoints keeps the flag from the last matching test.
if (transform.position.x <= pointa.transform.position.x + 1f) {
if (transform.position.x >= pointa.transform.position.x - 1f) {
if (transform.position.z <= pointa.transform.position.z + 1f) {
if (transform.position.z >= pointa.transform.position.z - 1f) {

        // Reaching A hands the target to B, and each later block does the same for the next
        // waypoint.
        pB = true;
        pA = false;
        pC = false;
        pD = false;
        pE = false;
        pF = false;
        pG = false;
        pH = false;

  }
   }
    }
     }

if (transform.position.x <= pointb.transform.position.x + 1f) {
if (transform.position.x >= pointb.transform.position.x - 1f) {
if (transform.position.z <= pointb.transform.position.z + 1f) {
if (transform.position.z >= pointb.transform.position.z - 1f) {

        pB = false;
        pA = false;
        pC = true;
        pD = false;
        pE = false;
        pF = false;
        pG = false;
        pH = false;

  }
   }
    }
     }

if (transform.position.x <= pointc.transform.position.x + 1f) {
if (transform.position.x >= pointc.transform.position.x - 1f) {
if (transform.position.z <= pointc.transform.position.z + 1f) {
if (transform.position.z >= pointc.transform.position.z - 1f) {

        pB = false;
        pA = false;
        pC = false;
        pD = true;
        pE = false;
        pF = false;
        pG = false;
        pH = false;

  }
   }
    }
     }

if (transform.position.x <= pointd.transform.position.x + 1f) {
if (transform.position.x >= pointd.transform.position.x - 1f) {
if (transform.position.z <= pointd.transform.position.z + 1f) {
if (transform.position.z >= pointd.transform.position.z - 1f) {

        pB = false;
        pA = false;
        pC = false;
        pD = false;
        pE = true;
        pF = false;
        pG = false;
        pH = false;

  }
   }
    }
     }

if (transform.position.x <= pointe.transform.position.x + 1f) {
if (transform.position.x >= pointe.transform.position.x - 1f) {
if (transform.position.z <= pointe.transform.position.z + 1f) {
if (transform.position.z >= pointe.transform.position.z - 1f) {

        pB = false;
        pA = false;
        pC = false;
        pD = false;
        pE = false;
        pF = true;
        pG = false;
        pH = false;

  }
   }
    }
     }

if (transform.position.x <= pointf.transform.position.x + 1f) {
if (transform.position.x >= pointf.transform.position.x - 1f) {
if (transform.position.z <= pointf.transform.position.z + 1f) {
if (transform.position.z >= pointf.transform.position.z - 1f) {

        pB = false;
        pA = false;
        pC = false;
        pD = false;
        pE = false;
        pF = false;
        pG = true;
        pH = false;

  }
   }
    }
     }

if (transform.position.x <= pointg.transform.position.x + 1f) {
if (transform.position.x >= pointg.transform.position.x - 1f) {
if (transform.position.z <= pointg.transform.position.z + 1f) {
if (transform.position.z >= pointg.transform.position.z - 1f) {

        pB = false;
        pA = false;
        pC = false;
        pD = false;
        pE = false;
        pF = false;
        pG = false;
        pH = true;

  }
   }
    }
     }

// Reaching the last waypoint flags A again, closing the loop so the object keeps circling.
if (transform.position.x <= pointh.transform.position.x + 1f) {
if (transform.position.x >= pointh.transform.position.x - 1f) {
if (transform.position.z <= pointh.transform.position.z + 1f) {
if (transform.position.z >= pointh.transform.position.z - 1f) {

        pB = false;
        pC = false;
        pD = false;
        pE = false;
        pF = false;
        pG = false;
        pH = false;
        pA = true;
  }
   }
    }
     }
	}
}
