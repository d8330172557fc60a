using UnityEngine;
using UnityEngine.UI;
public class active : MonoBehaviour {
    /// <summary>
    /// Player objects assigned in the Inspector or by other components.
    /// </summary>
    public GameObject[] player;
	
	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
