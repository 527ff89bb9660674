/*
 * Keeps the ordered list of levels, loads the first at start, moves to the next on finish and
 * saves the best time per level in PlayerPrefs.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    [SerializeField] private LevelController[] levels;
    [SerializeField] private int levelToLoad;
    // Start is called before the first frame update
    void Start()
    {
        LoadLevel(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.KeypadEnter))
        {
            for(int i = 0; i < 10; i++)
            {
                // Keypad0 to Keypad9 are consecutive key codes, so holding keypad Enter and
                // pressing keypad digit i jumps to levels[i].
                KeyCode k = KeyCode.Keypad0 + i;
                if (Input.GetKeyDown(k))
                {
                    UnloadLevel();
                    levels[i].LoadLevel();
                }
            }
        }
    }

    public void LoadLevel(int level)
    {
        levels[level].LoadLevel();
    }
    public void UnloadLevel()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].UnloadLevel();
        }
    }
    public void FinishLevel(int level, float time)
    {
        // The infinity default means a level's first finish is always saved; after that only
        // faster times replace it.
        if (PlayerPrefs.GetFloat("time" + level, float.PositiveInfinity) > time){
            PlayerPrefs.SetFloat("time" + level, time);
        }
        levels[level].UnloadLevel();
        if (level + 1 < levels.Length)
        {
            levels[level + 1].LoadLevel();
        }
    }
}
