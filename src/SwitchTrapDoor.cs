/*
 * Slides a door between a closed and an open local position when a switch changes state. Switch
 * glides it there one frame at a time, and ResetLevel snaps it there at once.
 */
using System.Collections;
using UnityEngine;
using static UnityEngine.Vector3;

public class SwitchTrapDoor : SwitchTarget {
    [SerializeField] bool invert;
    [SerializeField] Transform Door;
    [SerializeField] Vector3 doorPosition;
    [SerializeField] Vector3 actualDoorPosition;

    Coroutine co = null;

    void Start() {
        // This overwrites any serialized value, so the closed spot is always local (0,0,2).
        doorPosition = new Vector3(0, 0, 2);
        actualDoorPosition = Door.localPosition;
        Switch(false);
    }

    public override void ResetLevel() {
        if (co != null) {
            StopCoroutine(co);
        }
        Door.localPosition = doorPosition + back * (invert ? 1.95f : 0);
        actualDoorPosition = Door.localPosition;
    }

    public override void Switch(bool activated) {
        if (co != null) {
            StopCoroutine(co);
        }

        // Activated XOR invert picks the open spot: activated with no invert targets (0,0,2) +
        // back*1.95 = (0,0,0.05) at 1 unit per second.
        co = StartCoroutine(GlideTo(doorPosition + back * ((activated ^ invert) ? 1.95f : 0), 1));
    }

    IEnumerator GlideTo(Vector3 position, float speed) {
        while (Door.localPosition != position) {
            Door.localPosition = MoveTowards(Door.localPosition, position, speed * Time.deltaTime);
            actualDoorPosition = Door.localPosition;
            yield return new WaitForEndOfFrame();
        }
    }
}
