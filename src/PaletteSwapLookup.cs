using UnityEngine;

/// <summary>
/// Holds the palette that the camera's recolouring pass reads. The pass itself is a shader, run by
/// the renderer.
/// </summary>
public class PaletteSwapLookup : MonoBehaviour
{
    public Texture LookupTexture;
}
