/*
 * Hazard that is live when active differs from invert. While live, its meshes and collider are
 * shown, the meshes bob and scroll, and a player entering it resets the whole level. active starts
 * true, so an uninverted plasma is live until it is switched off.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchPlasma : SwitchTarget
{
    [SerializeField] bool invert;
    private bool active = true;
    [SerializeField] private List<Transform> meshes;
    // Start is called before the first frame update
    void Start()
    {
        foreach(Transform mesh in meshes)
        {
            mesh.gameObject.SetActive(active ^ invert);
        }
        GetComponent<Collider>().enabled = active ^ invert;
    }

    // Update is called once per frame
    void Update()
    {
        if (active ^ invert)
        {
            float offset = 0;
            foreach (Transform mesh in meshes)
            {
                // Each mesh bobs between 0 and 0.4 in y, a quarter period behind the previous one,
                // while its texture scrolls 0.1 units per second.
                mesh.localPosition = new Vector3(2, Mathf.Sin(Time.time * .5f + offset) * .2f + .2f, 2);
                offset += Mathf.PI / 2;
                mesh.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(Time.time, Time.time) * .1f);
            }
        }
    }
    public override void ResetLevel()
    {
        // Going back to active true makes the live state equal !invert.
        active = true;
        foreach (Transform mesh in meshes)
        {
            mesh.gameObject.SetActive(!invert);
        }
        GetComponent<Collider>().enabled = !invert;
    }
    public override void Switch(bool activated)
    {
        active = activated;
        foreach (Transform mesh in meshes)
        {
            mesh.gameObject.SetActive(active ^ invert);
        }
        GetComponent<Collider>().enabled = active ^ invert;
        Debug.Log("switched " + (active ^ invert));
    }
    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.CompareTag("Player") && active ^ invert)
        {
            Debug.Log(active + "" + invert);
            GetComponentInParent<LevelController>().ResetLevel();
        }
    }
}
