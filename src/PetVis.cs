/*
 * Shows the pet by instantiating the prefab chosen by Mother.sPet.appearance as a child, replacing
 * any earlier one. SetAnim forwards animation triggers to its Animator.
 */
using UnityEngine;

public class PetVis : MonoBehaviour
{
    GameObject vis;
    Animator visAnim;   

    public const string IDLE_TRIGGER = "Idle";
    public const string HAPPY_TRIGGER = "Happy";
    public const string SAD_TRIGGER = "Sad";

    public void LoadVisualization()
    {
        if(vis != null)
        {
            Destroy(vis.gameObject);
            vis = null;
        }
        GameObject petObj = Mother.instance.petRef.pets[Mother.sPet.appearance];
        vis = Instantiate(petObj, transform);
        visAnim = vis.GetComponent<Animator>();
    }

    public void SetAnim(string trigger)
    {
        // LoadVisualization must run first, since it sets visAnim.
        visAnim.SetTrigger(trigger);
    }
}
