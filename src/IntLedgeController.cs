using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Ledge segment that can be linked to neighbours on either side, so traversal can continue along a
/// chain of ledges.
/// </summary>
public class IntLedgeController : IntTraversableController
{
    GameObject player;
    RigidbodyFirstPersonController playerController;

    public IntLedgeController leftConnect;
    public IntLedgeController rightConnect;

    public bool canClimb = true;

    // Start is called before the first frame update
    void Start()
    {
        // Start needs an object tagged Player in the scene; otherwise the next line throws.
        player = GameObject.FindGameObjectWithTag("Player");
        playerController = player.GetComponent<RigidbodyFirstPersonController>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
