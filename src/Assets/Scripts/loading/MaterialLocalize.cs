/*
 * Sets this object's mesh texture for the current localization language: the position of the
 * matching entry in languages selects the texture at the same position in textures.
 */
using UnityEngine;

/// <summary>
/// Attach this script to a material to make it automatically appear in the specified language.
/// </summary>

[AddComponentMenu("Rendering/MaterialLocalize")]
[RequireComponent(typeof(MeshRenderer))]
public class MaterialLocalize : MonoBehaviour
{
    public string[] languages;
    public Texture[] textures;

    void Start()
    {
        if (textures.Length == 0)
        {
            return;
        }
        int idx = 0;
        for (idx = 0; idx < languages.Length; ++idx)
        {
            if (languages[idx].Equals(Localization.instance.currentLanguage))
            {
                break;
            }
        }

        // With no match, idx equals languages.Length, so a texture at that index, if present,
        // serves as a fallback; otherwise the material is left unchanged.
        if (idx < textures.Length)
        {
            MeshRenderer myMeshRenderer = GetComponent<MeshRenderer>();
            if (myMeshRenderer != null && myMeshRenderer.material != null)
            {
                myMeshRenderer.material.mainTexture = textures[idx];
            }
        }
    }
}
