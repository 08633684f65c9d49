/*
 * Toggles an Image on and off every flickerLength seconds while animate is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleFlicker : MonoBehaviour
{
    // simple flicker animation to draw attention
    public float flickerLength;
    public bool animate = false;
    public bool animateOnStart = true;

    private Image img;
    private float countdown;
    
    void Start ()
    {
        img = GetComponent<Image>();

        if(animateOnStart == true)
        {
            // The countdown is primed only here; if animate is turned on later, the countdown
            // starts at zero and the first toggle comes one frame after it goes negative.
            countdown = flickerLength;
            animate = true;
        }
    }
	
	void Update ()
    {
        if(animate == true)
        {
            

            if (countdown < 0)
            {
                if(img.enabled == true)
                {
                    img.enabled = false;
                }
                else
                {
                    img.enabled = true;
                }

                // Resetting to the full length instead of adding it discards any overshoot, so
                // each cycle lasts at least flickerLength.
                countdown = flickerLength;
            }

            countdown -= Time.deltaTime;
        }
	}
}
