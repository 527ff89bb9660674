/*
 * A traversable with only the inherited low and high limits.
 */
using UnityEngine;

public class IntPoleController : IntTraversableController
{

}
