/*
 * Relays each Switch to all targets after applying invert; Start sends false, so the targets begin
 * on exactly when invert is set.
 */
using UnityEngine;

public class SwitchSensor : SwitchTarget
{
    [SerializeField] bool invert;
    bool active;
    [SerializeField] SwitchTarget[] targets;
    // Start is called before the first frame update
    void Start()
    {
       Switch(false);
    }
    public override void ResetLevel()
    {
    }
    public override void Switch(bool activated)
    {
        active = activated ^ invert;
        foreach(SwitchTarget target in targets)
        {
            target.Switch(active);
        }
    }
}
