/*
 * Moves the camera right at a speed that grows each frame and follows the player vertically within
 * limits. It also recycles a pool of tagged buildings ahead of the camera. At start every building
 * is hidden and nbBuilding random ones are activated, spaced along x. Whenever the building
 * tracked by cptToCheck falls behind the camera, the oldest active building is hidden and a random
 * inactive one is placed after the newest.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    public float speed;
    public float difficulty;
    Camera gameCamera;
    public float topLock, botLock;
    public int nbBuilding;
    public float spaceBtwBuilding;
    GameObject[] buildings;
    /// <summary>
    /// Ring of indices into buildings for the active ones, in spawn order; cptLoaded is the
    /// next slot to write.
    /// </summary>
    int[] loadedBuildings;
    int cptLoaded;
    int cptToCheck;
    /// <summary>
    /// X of the next building to place; it grows by spaceBtwBuilding per placement and is never
    /// reset.
    /// </summary>
    float x = -9f;

	// Use this for initialization
	void Start () {
        gameCamera = Camera.main;
        loadedBuildings = new int[nbBuilding];
        LoadObjectBuildings();
        HideBuildings();
        InitialBuildingGenerate();
        // Set after the initial fill, so the checked building is the middle of the ring, e.g.
        // index 3 of 6. Each later placement advances it by one, keeping it half a ring ahead of
        // the oldest.
        cptToCheck = nbBuilding / 2;
    }

	// Update is called once per frame
	void Update() {
        if (CheckToUpdate())
            UpdateBuildings();
	}

    void LoadObjectBuildings()
    {
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Building");
        buildings = new GameObject[obj.Length];
        for (int i = 0; i < obj.Length; i++)
        {
            buildings[i] = obj[i];
        }
    }

    void HideBuildings()
    {
        foreach (GameObject build in buildings)
        {
            build.SetActive(false);
        }
    }

    void InitialBuildingGenerate()
    {
        for (int i = 0; i < loadedBuildings.Length; i++)
        {
            GenerateBuildings();
        }
    }

    void GenerateBuildings()
    {
        int randomBuilding = Random.Range(0, buildings.Length);

        // Picks again until it finds an inactive building, so the tagged pool must hold more
        // buildings than nbBuilding.
        while (buildings[randomBuilding].active)
        {
            randomBuilding = Random.Range(0, buildings.Length);
        }
        buildings[randomBuilding].SetActive(true);
        loadedBuildings[cptLoaded] = randomBuilding;
        cptLoaded++;
        UpdateCptToCheck();
        // Only x changes; each building keeps its own height and depth.
        float z = buildings[randomBuilding].transform.position.z, y = buildings[randomBuilding].transform.position.y;

        buildings[randomBuilding].transform.position = new Vector3(x, y, z);
        x += spaceBtwBuilding;
    }

    void UpdateBuildings()
    {
        // After the initial fill the write slot is past the end, so it wraps to the oldest entry,
        // which is hidden and then overwritten.
        if (cptLoaded == loadedBuildings.Length)
        {
            cptLoaded = 0;
        }
        buildings[loadedBuildings[cptLoaded]].SetActive(false);
        GenerateBuildings();
    }

    bool CheckToUpdate () { 
        Vector3 buildPos = buildings[loadedBuildings[cptToCheck]].transform.position;
        if (buildPos.x <= gameCamera.transform.position.x)
            return true;

        return false;
    }

    void UpdateCptToCheck()
    {
        cptToCheck++;
        if(cptToCheck == loadedBuildings.Length)
        {
            cptToCheck = 0;
        }
    }

    public float scrollingSpeed;
    public float offset = 0;
    public GameObject player;
    void LateUpdate()
    {
        yScroll();
        sideScroll();
        // The multiplier applies per frame, not per second: 1.001 at 60 frames per second raises
        // the speed about 6% each second.
        scrollingSpeed *= difficulty;
    }

    // scroll side
    void sideScroll()
    {
       
        Vector3 sideScroll = new Vector3(scrollingSpeed, 0, 0);
        // scrollingSpeed is in units per second.
        this.transform.position += sideScroll * Time.deltaTime;
    }

    // scroll up and down
    void yScroll()
    {
        Vector3 prevPosition = this.transform.position;

       // The target sits offset below the player and is clamped to botLock..topLock; e.g. player y
       // 12, offset 2 and topLock 8 gives 8.
       prevPosition.y = player.transform.position.y - offset;
       
        prevPosition.y = (prevPosition.y >= topLock) ? topLock : prevPosition.y;
        prevPosition.y = (prevPosition.y <= botLock) ? botLock : prevPosition.y;
       
        this.transform.position = prevPosition;
    }

    void moveCamera()
    {
        if (Input.GetKey(KeyCode.RightArrow))
            transform.Translate(new Vector3(speed, 0, 0) * Time.deltaTime);

        if (Input.GetKey(KeyCode.LeftArrow))
            transform.Translate(new Vector3(-speed, 0, 0) * Time.deltaTime);

        if (Input.GetKey(KeyCode.DownArrow))
            transform.Translate(new Vector3(0, -speed, 0) * Time.deltaTime);

        if (Input.GetKey(KeyCode.UpArrow))
            transform.Translate(new Vector3(0, speed, 0) * Time.deltaTime);
    }
}
