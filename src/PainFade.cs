using UnityEngine;
using System.Collections;

/// <summary>
/// Creates a blood spatters effect when player is hit
/// </summary>
public class PainFade : MonoBehaviour
{
    // The main object for fading control
    [HideInInspector]
    public GameObject painFadeObj;

    // Creates an object and shows blood spatter effect
    public void FadeIn (Color color, Texture2D fadeTexture, float fadeLength)
    {       
        // Fills the texture with the color
        fadeTexture.SetPixel (0, 0, color);
        // Apply uploads the pixel change to the GPU; without it the texture keeps its previous
        // color.
        fadeTexture.Apply();
 
        // Sets the layer of object
        painFadeObj.layer = 14;
        
        // A trick to reduce lag in GUI.DrawTexture on each frame
        painFadeObj.AddComponent<GUITexture>();
        // GUITexture reads x and y as viewport fractions, so 0.5,0.5 centers it; the large z draws
        // it in front of other GUI elements.
        painFadeObj.transform.position = new Vector3(0.5f,0.5f,1000.0f);
        painFadeObj.GetComponent<GUITexture>().texture = fadeTexture;
        
        // Starts coroutine to fade the texture out
        StartCoroutine (DoFade (fadeLength, true, color.a));       
    }

    /// <summary>
    /// Reads the GUITexture on this object, not painFadeObj, so FadeIn must run on the object that
    /// owns the texture.
    /// </summary>
    private IEnumerator DoFade (float fadeLength, bool destroyTexture, float alpha)
    {       
        // A color to use
        Color tempColor = GetComponent<GUITexture>().color;
        tempColor.a = 0;
        GetComponent<GUITexture>().color = tempColor;

        // Checks alpha
        alpha = Mathf.Clamp01(alpha);
       
        // Fading
        float time = 0; 
        while (time < fadeLength)
            {   
                time += Time.deltaTime;
                // InverseLerp from fadeLength down to 0 makes alpha start at the clamped value and
                // reach zero at the end, e.g. halfway through a 2 second fade with alpha 0.8 gives
                // 0.4.
                tempColor.a = Mathf.InverseLerp (fadeLength, 0.0f, time) * alpha;
                GetComponent<GUITexture>().color = tempColor;
                yield return 0;
            }
       
        // Destroys object with texture
        Destroy(gameObject);
    }   
}
