/*
 * Owns one level. LevelLoader calls LoadLevel and UnloadLevel, hazards call ResetLevel, and the
 * finish trigger calls Finish, which passes the level index and the elapsed time to the loader.
 * The time counts up each frame from the last load or reset.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    [SerializeField] private Transform spawn;
    [SerializeField] private Transform finish;
    [SerializeField] private Transform player;
    [SerializeField] private float time;
    [SerializeField] private int level;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
    }

    public void LoadLevel()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Objects are activated before the reset pass because GetComponentsInChildren skips
        // inactive components by default.
        gameObject.SetActive(true);
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
        foreach(Resettable r in GetComponentsInChildren<Resettable>())
        {
            r.ResetLevel();
        }
        player.SetPositionAndRotation(spawn.position, spawn.rotation);
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        player.GetComponent<PlayerController>().ResetLevel();
        time = 0;
    }
    public void UnloadLevel()
    {
        gameObject.SetActive(false);
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
    public void ResetLevel()
    {
        // Uses the player found by the last LoadLevel, or the inspector value if none has run.
        player.SetPositionAndRotation(spawn.position, spawn.rotation);
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        player.GetComponent<PlayerController>().ResetLevel();
        foreach (Resettable r in GetComponentsInChildren<Resettable>())
        {
            r.ResetLevel();
        }
        time = 0;
    }
    public void Finish()
    {
        // Looks the loader up by the object name Level Loader on each call.
        GameObject.Find("Level Loader").GetComponent<LevelLoader>().FinishLevel(level, time);
    }
}
