/*
 * An extension method that switches a Standard-shader material between opaque and alpha-blended
 * fade by setting its blend factors, depth writing, the alpha-blend keyword and its render queue.
 */
using UnityEngine;

public static class StandardShaderUtils
{
    public enum BlendMode
    {
        Opaque,
        Fade
    }

    public static void ChangeRenderMode(this Material standardShaderMaterial, BlendMode blendMode)
    {
        bool fade = blendMode == BlendMode.Fade;
        standardShaderMaterial.SetInt("_SrcBlend", (int)(fade ? UnityEngine.Rendering.BlendMode.SrcAlpha : UnityEngine.Rendering.BlendMode.One));
        standardShaderMaterial.SetInt("_DstBlend", (int)(fade ? UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha : UnityEngine.Rendering.BlendMode.Zero));
        // Fade turns depth writing off so that surfaces behind a faded one still draw.
        standardShaderMaterial.SetInt("_ZWrite", fade ? 0 : 1);
        if (fade)
            standardShaderMaterial.EnableKeyword("_ALPHABLEND_ON");
        else
            standardShaderMaterial.DisableKeyword("_ALPHABLEND_ON");
        // 3000 is Unity's Transparent queue, so faded materials draw after opaque ones. A value of
        // -1 returns the material to the shader's own queue.
        standardShaderMaterial.renderQueue = fade ? 3000 : -1;
    }
}
