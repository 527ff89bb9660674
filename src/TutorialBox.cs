/*
 * Shows this box's message in the object named "Tutorial Text" while the player is inside the
 * trigger, and clears it on exit or disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBox : MonoBehaviour {
    [SerializeField] string message;

    private void OnTriggerEnter(Collider c) {
        if (c.gameObject.CompareTag("Player")) {
            GameObject.Find("Tutorial Text").GetComponent<Text>().text = message;
        }
    }

    private void OnTriggerExit(Collider c) {
        if (c.gameObject.CompareTag("Player")) {
            GameObject.Find("Tutorial Text").GetComponent<Text>().text = string.Empty;
        }
    }

    void OnDisable() {
        // Checked because Find returns null when no active object has that name.
        GameObject text = GameObject.Find("Tutorial Text");
        if (text) {
            text.GetComponent<Text>().text = string.Empty;
        }
    }
}
