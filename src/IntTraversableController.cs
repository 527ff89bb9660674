/*
 * Holds two inspector-set transforms marking the low and high ends of a traversable object,
 * exposed read-only.
 */
using UnityEngine;

public class IntTraversableController : MonoBehaviour
{
    [SerializeField] private Transform lowLimit;
    [SerializeField] private Transform highLimit;

    public Transform LowLimit()
    {
        return lowLimit;
    }
    public Transform HighLimit()
    {
        return highLimit;
    }
}
