/*
 * Deactivates its own game object once fuse seconds pass after it was enabled; each re-enable
 * restarts the countdown.
 */
using UnityEngine;

public class DayObj : MonoBehaviour {

    private float countdown;
    public float fuse;

    void OnEnable(){
        countdown = fuse;
    }

    // Update is called once per frame
    void Update () {
        countdown -= Time.deltaTime;
        if(countdown < 0){
            transform.gameObject.SetActive(false);
        }
    }
}
