/*
 * Handles the player in the 3D stage. A left click fires ammo along the camera's forward
 * direction, carrying the current colour letter. Touching a pick-up adopts its colour and hides
 * it. Each PolloAttacks hit costs one health, and at zero the game-over scene loads. Every
 * pickUpFrequency frames it adds a pick-up at a random spot if fewer than pickUpDensity exist.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class _3DMarcoController : MonoBehaviour {
    public int health;
    public int pickUpFrequency;
    public int pickUpDensity;
    public char currentColor;
    public GameObject ammo;
    public GameObject pickUps;
    public Texture2D crosshair;
    public float sightOffset;

    int frameCount;
    string pickUpTag = "Pick Up";
    string polloAttacks = "PolloAttacks";

    Vector3 originalPos;
    Quaternion originalRot;

	// Use this for initialization
	void Start () {
        originalPos = transform.localPosition;
        originalRot = transform.localRotation;
    }
	
	// Update is called once per frame
	void Update () {
        isDead();
        if (Input.GetMouseButtonDown(0))
        {
            attackMove();
        }
        frameCount++;
        spawnPickUp();
        // Restores the starting local pose every frame, so no movement or turning of this object
        // persists.
        transform.localPosition = originalPos;
        transform.localRotation = originalRot;
    }

    void attackMove()
    {
        // The bullet spawns ten units opposite the object's forward axis.
        GameObject bullet = Instantiate(ammo, transform.position - transform.forward * 10, transform.rotation);
        Vector3 dir = Camera.main.transform.forward;
        bullet.GetComponent<_3DPaintballController>().init(dir, currentColor);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag(pickUpTag))
        {
            currentColor = other.gameObject.GetComponent<_3DPickUpController>().color;
            other.gameObject.SetActive(false);
        }else if (other.gameObject.CompareTag(polloAttacks))
        {
            hit();
            Destroy(other.gameObject);
        }
    }

    void spawnPickUp()
    {
        if(frameCount > pickUpFrequency)
        {
            frameCount = 0;
            // Counts only active pick-ups, so hidden collected ones free a slot.
            int currentPickUps = FindObjectsOfType<_3DPickUpController>().Length;
            if (currentPickUps < pickUpDensity)
            {
                Vector3 pos = randomPosition();
                Instantiate(pickUps, pos, Quaternion.identity);
            }
        }   
    }

    Vector3 randomPosition()
    {
        return new Vector3(
            UnityEngine.Random.Range(-250, 260),
            pickUps.transform.localScale.y,
            UnityEngine.Random.Range(-250, 260)
            );
    }

    void isDead()
    {
        // Checked at the start of each frame, so a fatal hit takes effect on the next Update.
        if (health <= 0)
            SceneManager.LoadScene("gameOver");

    }

    public void hit()
    {
        health--;
    }

    void OnGUI() {
        GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
        labelStyle.normal.textColor = Color.black;
        labelStyle.fontSize = 25;
        GUI.Label(new Rect(0, 0, 150, 50), "health : " + health, labelStyle);
        GUI.Label(new Rect(0, 40, 150, 200), "Current Color : " + currentColor, labelStyle);

        // The crosshair is centred, then shifted down by sightOffset pixels.
        GUI.DrawTexture(new Rect((Screen.width - crosshair.width) / 2, (Screen.height - crosshair.height) / 2 + sightOffset, crosshair.width, crosshair.height), crosshair);
    }
}
