using UnityEngine;

public class _3DBuildingController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// One boss attack destroys both itself and this building.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("PolloAttacks"))
        {
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
    }
}
