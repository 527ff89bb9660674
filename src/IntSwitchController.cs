/*
 * Toggle switch: each Switch call flips its state, tilts the lever and passes the new state to
 * every target.
 */
using UnityEngine;

public class IntSwitchController : Resettable
{
    [SerializeField] private Transform lever;
    [SerializeField] private bool activated = false;
    [SerializeField] private SwitchTarget[] targets;
    [SerializeField] private float timeout;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Switch()
    {
        activated = !activated;
        // The lever leans to +15 degrees about z when on and to -15 when off.
        lever.localRotation = Quaternion.Euler(0, 0, (activated) ? 15: -15);
        foreach(SwitchTarget c in targets)
        {
            c.Switch(activated);
        }
        Debug.Log("switched");
    }

    public override void ResetLevel()
    {
        activated = false;
        lever.localRotation = Quaternion.Euler(0, 0, -15);
    }
}
