/*
 * Draws a beam along this object's up axis, bouncing off Mirror-tagged colliders, and turns on
 * whichever Sensor-tagged object ends the path. When the laser goes off or the end object changes,
 * the previous sensor is turned off first.
 */
using UnityEngine;

public class Laser : SwitchTarget
{
    [SerializeField] bool invert;
    bool active;
    Transform target;
    LineRenderer line;
    // Start is called before the first frame update
    void Start()
    {
        active = invert;
        line = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            Beam();
        }
        else
        {
            Off();
        }
    }
    void Beam()
    {
        Vector3 pos = transform.position;
        Vector3 dir = transform.up;
        RaycastHit hit;
        int bounces = 0;
        // The line is rebuilt every frame: the origin first, then one point per hit, including the
        // final non-mirror surface.
        line.positionCount = 1;
        line.SetPosition(0, pos);
        // Follows reflections until the ray misses, hits a non-mirror or has bounced 100 times, so
        // mirrors facing each other do not loop forever.
        do
        {
            // Triggers are ignored.
            Physics.Raycast(pos, dir, out hit, 100f, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore);
            if (hit.transform != null)
            {
                pos = hit.point;
                dir = Vector3.Reflect(dir, hit.normal);
                line.positionCount++;
                line.SetPosition(line.positionCount - 1, pos);
            }
        } while (hit.transform != null && hit.transform.CompareTag("Mirror") && ++bounces < 100);
        // Sensors are only notified when the end object changes, so a steady beam does not resend
        // Switch(true) each frame.
        if (hit.transform != target)
        {
            if (target)
            {
                target.GetComponent<SwitchTarget>().Switch(false);
            }
            if (hit.transform != null && hit.transform.CompareTag("Sensor"))
            {
                target = hit.transform;
                target.GetComponent<SwitchTarget>().Switch(true);
            }
            else
            {
                target = null;
            }
        }
    }
    void Off()
    {
        line.positionCount = 0;
        if (target)
        {
            target.GetComponent<SwitchTarget>().Switch(false);
            target = null;
        }
    }
    public override void ResetLevel()
    {
        active = invert;
    }
    public override void Switch(bool activated)
    {
        // invert flips the meaning: with invert set, Switch(true) turns the beam off and
        // Switch(false) turns it on.
        active = activated ^ invert;
    }
}
