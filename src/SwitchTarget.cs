/*
 * Resettable that can also be driven on or off by switches, sensors and lasers.
 */
using UnityEngine;

public abstract class SwitchTarget : Resettable
{
    public abstract void Switch(bool activated);
}
