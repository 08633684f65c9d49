/*
 * Swaps an Image between sprite1 and sprite2 every length seconds while animate is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleToggle : MonoBehaviour
{
    /*
    * Flips sprite between two sprites based on a timer
    * margin of error does not compound
    */

    public Sprite sprite1;
    public Sprite sprite2;

    public float length;
    public bool animate =false;
    public bool animateOnStart = true;

    private float countdown;
    private Image img;
    

    void Start ()
    {
        img = GetComponent<Image>();

        countdown = length;

        if(animateOnStart == true)
        {
            animate = true;
        }
    }
	

	void Update ()
    {
        if(animate == true)
        {
            if(countdown < 0)
            {
                // Any sprite other than sprite1, including the one the Image starts with, is
                // replaced by sprite1.
                if(img.sprite == sprite1)
                {
                    img.sprite = sprite2;
                }
                else
                {
                    img.sprite = sprite1;
                }

                // For example, with length 1 and a flip at countdown -0.03, the next flip still
                // waits a full second.
                countdown = length;
            }

            countdown -= Time.deltaTime;
        }
	}
}
