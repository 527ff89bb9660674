/*
 * While active, cycles each target on and off on its own repeating schedule from the global game
 * clock, sending Switch only when a target's state changes.
 */
using UnityEngine;

public class SwitchTimer : SwitchTarget
{
    [SerializeField] bool invert;
    [SerializeField] SwitchTarget[] targets;
    [SerializeField] float[] offsets;
    [SerializeField] float[] timeOn;
    [SerializeField] float[] timeTotal;
    bool[] states;
    bool isActive;
    float time;
    // Start is called before the first frame update
    void Start()
    {
        isActive = invert;
        states = new bool[timeOn.Length];
        for (int i = 0; i < states.Length; i++)
        {
            states[i] = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            time += Time.deltaTime;
            for (int i = 0; i < states.Length; i++)
            {
                // Target i is on for the first timeOn[i] seconds of every timeTotal[i]-second
                // period, shifted by offsets[i]; with offset 0, timeOn 1 and timeTotal 3, it is on
                // from 0 to 1 s, off until 3 s, then on again.
                if (states[i] != Mathf.Repeat(Time.time - offsets[i], timeTotal[i]) < timeOn[i])
                {
                    states[i] = Mathf.Repeat(Time.time - offsets[i], timeTotal[i]) < timeOn[i];
                    targets[i].Switch(Mathf.Repeat(Time.time - offsets[i], timeTotal[i]) < timeOn[i]);
                }
            }
        }
    }
    public override void ResetLevel()
    {
        time = 0;
        isActive = invert;
    }
    public override void Switch(bool activated)
    {
        time = 0;
        isActive = activated ^ invert;
    }
}
