/*
 * Slides the door between a low height of 0 and a raised height of 1.95 in local y, at fixed x 2
 * and z 0.5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwitchDoor : SwitchTarget
{
    [SerializeField] private bool invert;
    [SerializeField] private Transform Door;
    private Vector3 doorPosition;
    // Start is called before the first frame update
    void Start()
    {
        doorPosition = Door.localPosition;
        doorPosition = new Vector3(2, 0, 0.5f);
    }

    public override void ResetLevel()
    {
        StopAllCoroutines();
        Door.localPosition = new Vector3(2, (invert) ? 1.95f : 0, .5f);
    }

    public override void Switch(bool activated)
    {
        StopAllCoroutines();
        // Stopping first keeps two glides from pulling the door at once; at speed 1 a full move
        // takes about 1.95 s. The door rises when activated differs from invert.
        StartCoroutine(GlideTo(new Vector3(2, (activated ^ invert) ? 1.95f : 0, .5f), 1));
    }
    IEnumerator GlideTo(Vector3 position, float speed)
    {
        Debug.Log(position);
        while (Door.localPosition != position)
        {
            Door.localPosition = Vector3.MoveTowards(Door.localPosition, position, speed * Time.deltaTime);
            Debug.Log(Door.localPosition);
            yield return new WaitForEndOfFrame();
        }
    }
}
