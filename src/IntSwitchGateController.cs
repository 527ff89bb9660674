/*
 * Beam-held switch: while a ray from the laser transform hits anything within range, the targets
 * stay on. After the ray stops hitting, they turn off once the timeout has run out.
 */
using UnityEngine;

public class IntSwitchGateController : Resettable
{
    [SerializeField] private Transform laser;
    [SerializeField] private SwitchTarget[] targets;
    private float time = 0;
    [SerializeField] private float timeout;
    private bool activated = false;
    private float range = 1.1f;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Each hit refills the countdown, so targets go off only after timeout seconds without any
        // hit; with timeout 2 they switch off about 2 s after the beam is broken.
        if (Physics.Raycast(laser.position, laser.forward, range))
        {
            time = timeout;
            if (!activated)
            {
                activated = true;
                foreach(SwitchTarget c in targets)
                {
                    c.Switch(true);
                }
            }
        }
        else if (activated)
        {
            time -= Time.deltaTime;
            if (time < 0)
            {
                activated = false;
                foreach (SwitchTarget c in targets)
                {
                    c.Switch(false);
                }
            }
            Debug.Log(time);
        }
    }
    public void Switch()
    {
        activated = !activated;
        foreach (SwitchTarget c in targets)
        {
            c.Switch(activated);
        }
    }

    public override void ResetLevel()
    {
        activated = false;
    }
}
