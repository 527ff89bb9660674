/*
 * Delays a switch signal per target. After Switch, while on, target i turns on once onDelay[i]
 * seconds have passed; while off, it turns off after offDelay[i]. onDelay and offDelay are read in
 * step with targets.
 */
using UnityEngine;

public class SwitchDelay : SwitchTarget
{
    [SerializeField] bool invert;
    bool active;
    [SerializeField] SwitchTarget[] targets;
    [SerializeField] float[] onDelay;
    [SerializeField] float[] offDelay;
    bool[] states;
    float time;
    // Start is called before the first frame update
    void Start()
    {
        time = 0;
        states = new bool[targets.Length];
        for(int i = 0; i < states.Length; i++)
        {
            states[i] = false;
            // time starts at the largest off delay, so every off threshold counts as already
            // reached.
            if (offDelay[i] > time)
            {
                time = offDelay[i];
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        if (active)
        {
            for(int i = 0; i < states.Length; i++)
            {
                if (!states[i] && time >= onDelay[i])
                {
                    states[i] = true;
                    targets[i].Switch(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < states.Length; i++)
            {
                if (states[i] && time >= offDelay[i])
                {
                    states[i] = false;
                    targets[i].Switch(false);
                }
                Debug.Log(states[i]);
            }
        }
    }
    public override void ResetLevel()
    {
        time = 0;
        active = false;
        states = new bool[targets.Length];
        for (int i = 0; i < states.Length; i++)
        {
            states[i] = false;
            if (offDelay[i] > time)
            {
                time = offDelay[i];
            }
        }
    }

    /// <summary>
    /// Restarting the clock times all delays from this call; for example, onDelay {0, 1.5} turns
    /// target 0 on at the next frame and target 1 about 1.5 s later.
    /// </summary>
    public override void Switch(bool activated)
    {
        active = activated ^ invert;
        time = 0;
    }
}
