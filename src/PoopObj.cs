using UnityEngine;

public class PoopObj : MonoBehaviour
{
    public Sprite[] poopSprites;
    SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Stage 0 shows nothing. Stage n shows poopSprites[n-1], so the array needs MAX_POOP_STAGE
        // entries.
        if(Mother.poopStage == 0)
        {
            sr.sprite = null;
        }
        if(Mother.poopStage > 0)
        {
            sr.sprite = poopSprites[Mother.poopStage - 1];
        }
    }
}
