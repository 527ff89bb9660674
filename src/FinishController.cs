/*
 * Reports the parent level finished when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class FinishController : MonoBehaviour
{
    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
            GetComponentInParent<LevelController>().Finish();
        }
    }
}
