/*
 * Base for level objects that LevelController restores through ResetLevel on load and reset.
 */
using UnityEngine;

public abstract class Resettable : MonoBehaviour
{
    public abstract void ResetLevel();
}
