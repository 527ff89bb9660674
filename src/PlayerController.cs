using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The player's own controls: E pulls a lever or light gate in reach, or grabs and lets go of a pole
/// or ledge; while holding, W and S climb and A and D move to a linked ledge.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [SerializeField] private float reach = 2;
    [SerializeField] private float climbSpeed = 1;
    private IntTraversableController holding;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (holding)
            {
                ResetLevel();
            }
            else
            {
                Use();
            }
        }
        if (!holding)
        {
            return;
        }
        IntLedgeController ledge = holding as IntLedgeController;
        if (!ledge || ledge.canClimb)
        {
            if (Input.GetKey(KeyCode.W))
            {
                transform.position = Vector3.MoveTowards(transform.position, holding.HighLimit().position, climbSpeed * Time.deltaTime);
            }
            if (Input.GetKey(KeyCode.S))
            {
                transform.position = Vector3.MoveTowards(transform.position, holding.LowLimit().position, climbSpeed * Time.deltaTime);
            }
        }
        if (ledge && Input.GetKeyDown(KeyCode.A) && ledge.leftConnect)
        {
            Grab(ledge.leftConnect, Along(ledge));
        }
        if (ledge && Input.GetKeyDown(KeyCode.D) && ledge.rightConnect)
        {
            Grab(ledge.rightConnect, Along(ledge));
        }
    }

    void Use()
    {
        RaycastHit hit;
        // Triggers are ignored, so hints and finishes don't block the reach.
        if (!Physics.Raycast(transform.position, transform.forward, out hit, reach, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
        {
            return;
        }
        IntSwitchController lever = hit.transform.GetComponent<IntSwitchController>();
        IntSwitchGateController gate = hit.transform.GetComponent<IntSwitchGateController>();
        IntTraversableController traversable = hit.transform.GetComponent<IntTraversableController>();
        if (lever)
        {
            lever.Switch();
        }
        if (gate)
        {
            gate.Switch();
        }
        if (traversable)
        {
            Grab(traversable, Along(traversable));
        }
    }

    /// <summary>
    /// Where the player stands between the low (0) and high (1) limit.
    /// </summary>
    float Along(IntTraversableController t)
    {
        Vector3 low = t.LowLimit().position;
        Vector3 line = t.HighLimit().position - low;
        return Mathf.Clamp01(Vector3.Dot(transform.position - low, line) / Vector3.Dot(line, line));
    }

    void Grab(IntTraversableController t, float along)
    {
        holding = t;
        Vector3 low = t.LowLimit().position;
        transform.position = low + (t.HighLimit().position - low) * along;
        GetComponent<RigidbodyFirstPersonController>().enabled = false;
        GetComponent<Rigidbody>().isKinematic = true;
    }

    /// <summary>
    /// Lets go, so a level load or reset never leaves the player hanging.
    /// </summary>
    public void ResetLevel()
    {
        holding = null;
        GetComponent<RigidbodyFirstPersonController>().enabled = true;
        GetComponent<Rigidbody>().isKinematic = false;
    }
}
