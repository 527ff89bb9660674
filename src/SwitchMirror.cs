/*
 * Turns this object about its local y axis between offAngle and onAngle, with x held at -90,
 * moving smoothly on each switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwitchMirror : SwitchTarget
{
    private Quaternion offRotation;
    private Quaternion onRotation;
    [SerializeField]private float offAngle = 45;
    [SerializeField] private float onAngle = 135;
    // Awake runs before any Start, so a Switch from another Start finds the rotations set.
    void Awake()
    {
        Vector3 euler = new Vector3(-90, 0, 0);
        Debug.Log(euler);
        euler.y = offAngle;
        offRotation = Quaternion.Euler(euler);
        euler.y = onAngle;
        onRotation = Quaternion.Euler(euler);
        transform.localRotation = offRotation;
    }

    public override void ResetLevel()
    {
        StopAllCoroutines();
        transform.localRotation = offRotation;
    }

    public override void Switch(bool activated)
    {
        StopAllCoroutines();
        // At 45 degrees per second, the default 90-degree swing from 45 to 135 takes about 2 s;
        // stopping any running turn first lets a new call reverse it midway.
        StartCoroutine(TurnTo(activated ? onRotation : offRotation , 45));
        Debug.Log("switched " + activated);

    }
    IEnumerator TurnTo(Quaternion rotation, float speed)
    {
        while (transform.localRotation != rotation)
        {
            // RotateTowards never overshoots, so the rotation reaches the target and the loop
            // ends.
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, rotation, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }
}
