/*
 * Writes ShadowTint and ShadowClip as global shader values in Start and after every inspector edit
 * through OnValidate.
 */
using UnityEngine;

public class ShaderHelper : MonoBehaviour
{
    public Color ShadowTint;
    public float ShadowClip;

    public void UpdateShaderGlobals()
    {
        Shader.SetGlobalColor("_ShadowCol", ShadowTint);
        Shader.SetGlobalFloat("_ShadowClip", ShadowClip);
    }

    void Start()
    {
        UpdateShaderGlobals();
    }

    void OnValidate()
    {
        UpdateShaderGlobals();
    }
}
