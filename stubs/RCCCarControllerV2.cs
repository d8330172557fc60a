// Stand-in for the RCC car controller (outside code): only its speed, which PlayerScript reads and
// sets; the host sets it as the driving would.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public float speed;
}
