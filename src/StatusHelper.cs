/*
 * Each frame writes the pet's stomach, happiness and discipline as three text lines and feeds the
 * same values to the first three FillBar children of fillBarDir. ToggleButton flips the visibility
 * of both displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusHelper : MonoBehaviour {

    public Text values;
    public GameObject fillBarDir;

    // Update is called once per frame
    void Update () {
        values.text = Mother.sPet.getStomach() + "\n" +
            Mother.sPet.getHappiness() + "\n" +
            Mother.sPet.getDiscipline();
        
        fillBarDir.transform.GetChild(0).GetComponent<FillBar>().SetValue(Mother.sPet.getStomach());
        fillBarDir.transform.GetChild(1).GetComponent<FillBar>().SetValue(Mother.sPet.getHappiness());
        fillBarDir.transform.GetChild(2).GetComponent<FillBar>().SetValue(Mother.sPet.getDiscipline());
    }

    public void ToggleButton(){
        // Each display is flipped on its own state, so if only one is hidden they swap rather than
        // sync.
        bool isOn = !fillBarDir.activeInHierarchy;
        fillBarDir.SetActive(isOn);
        isOn = !values.gameObject.activeInHierarchy;
        values.gameObject.SetActive(isOn);
    }
}
