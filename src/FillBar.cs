using UnityEngine;
using UnityEngine.UI;

public class FillBar : MonoBehaviour
{
    public int value = 0; //valid range is 0-8
    public const int MAX_VALUE = 8;

    private Image img;
    /// <summary>
    /// Replaced in Awake by the loaded sprites, which must number at least nine so value 0-8 can
    /// index them.
    /// </summary>
    private Sprite[] sp = new Sprite[9];
	
    void Awake()
    {
        img = GetComponent<Image>();
        sp = Resources.LoadAll<Sprite>("UI/Fill-bar"); //loads an array of sprites
        LoadSprite();
    }

    /// <summary>
    /// Reapplies the current value each time the bar is shown.
    /// </summary>
    void OnEnable ()
    {
        LoadSprite();
    }
	
	public void SetValue (int val)
    {
        // Out-of-range values are ignored and the previous value kept.
        if(val >= 0 && val <= MAX_VALUE)
        {
            value = val;
            LoadSprite();
        }
    }

    void LoadSprite()
    {
       //set the sprite according to value
       img.sprite = sp[value];
    }
}
