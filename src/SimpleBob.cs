/*
 * Moves a UI element up by one unit and back on a timer while animate is true. Time spent raised
 * lasts bobLength, time at rest lasts bobLength plus bobPadding, and the first rest also includes
 * delay.
 */
using UnityEngine;

public class SimpleBob: MonoBehaviour
{
    //simple bobbing animation to draw interest
    public float bobLength;
    public float delay;
    public float bobPadding;
    public bool animate = false;
    public bool animateOnStart = true;
    private float countdown;
    private RectTransform rt;
    private Vector2 originalPos;
    private Vector2 bobbingPos;


    void Start ()
    {
        rt = GetComponent<RectTransform>();

        originalPos = rt.anchoredPosition;
        // The raised position is one unit higher than the resting one.
        bobbingPos = new Vector2(originalPos.x, originalPos.y+1);

        ResetCountdown();
        countdown += delay;
        if(animateOnStart == true)
            animate = true;
        
    }
	

	void Update ()
    {
        if(animate == true)
        {
            if(countdown < 0)
            {
                if(rt.anchoredPosition == originalPos) rt.anchoredPosition = bobbingPos;
                else rt.anchoredPosition = originalPos;

                ResetCountdown();
            }

            countdown -= Time.deltaTime;
        }
	}

    void ResetCountdown()
    {
        countdown = bobLength;
        // For example, bobLength 0.5 and bobPadding 1 give 1.5 seconds at rest and 0.5 seconds
        // raised.
        if (rt.anchoredPosition == originalPos) countdown += bobPadding;
    }
}
