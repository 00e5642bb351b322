/*
 * Applies one full-screen shader pass to the camera image and picks one of three materials based
 * on the selected effect. The effect and brightness are stored in PlayerPrefs under
 * "PostProcessingEffect" and "Brightness" and are read back in Start. Every frame the brightness
 * is passed to all three materials before the blit. The static setters work through the static
 * instance, so they must not be called before Start has assigned it.
 */
using UnityEngine;

public class CameraPostProcessing : MonoBehaviour
{
    public enum PostProcessingEffect { None, FluxMode, NightMode };
    /// <summary>
    /// Assigned in Start. SetEffect and SetBrightness use it directly, so they throw until then.
    /// </summary>
    public static CameraPostProcessing instance;
    [System.NonSerialized]
    public PostProcessingEffect activeEffect;
    Material nightShaderMat;
    Material fluxShaderMat;
    Material normalShaderMat;

    [System.NonSerialized]
    public float brightness = 1;

    void Start ()
    {
        instance = this;
        normalShaderMat = new Material(Shader.Find("PostProcessing/NormalMode"));
        nightShaderMat = new Material(Shader.Find("PostProcessing/NightMode"));
        fluxShaderMat = new Material(Shader.Find("PostProcessing/FluxMode"));
        // The flux tint is given as 0–255 channel values divided by 255, which gives Unity's 0–1
        // colour range.
        fluxShaderMat.SetColor("_FluxColor", new Color(249/255f,211/255f,171/255f,1));

        // SetEffect also writes the effect's name back to PlayerPrefs, so an unrecognised stored
        // string is saved again as "none".
        SetEffect(GetActiveEffect());
        brightness = GetBrightness();
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // All three materials get the brightness, so after a switch of effect the new material
        // already has the current value.
        fluxShaderMat.SetFloat("_Brightness", brightness);
        nightShaderMat.SetFloat("_Brightness", brightness);
        normalShaderMat.SetFloat("_Brightness", brightness);
        switch(activeEffect)
        {
            case PostProcessingEffect.FluxMode:
                Graphics.Blit(source, destination, fluxShaderMat);
                break;
            case PostProcessingEffect.NightMode:
                Graphics.Blit(source, destination, nightShaderMat);
                break;
            // None, and any other enum value, still blits through the normal material, so the
            // image always passes through one shader.
            default:
                Graphics.Blit(source, destination, normalShaderMat);
                break;
        }

    }

    public static PostProcessingEffect GetActiveEffect()
    {
        // When the key is missing the default is "none". Any string other than "night" or "flux"
        // also maps to None.
        string p = PlayerPrefs.GetString("PostProcessingEffect", "none");
        switch(p)
        {
            case "night":
                return PostProcessingEffect.NightMode;
            case "flux":
                return PostProcessingEffect.FluxMode;
            default:
                return PostProcessingEffect.None;
        }
    }

    public static void SetEffect(PostProcessingEffect effect)
    {
        PlayerPrefs.SetString("PostProcessingEffect", GetNameOfEffect(effect));
        instance.activeEffect = effect;
    }

    public static void SetBrightness(float brightness)
    {
        PlayerPrefs.SetFloat("Brightness", brightness);
        instance.brightness = brightness;
    }

    static float GetBrightness()
    {
        return PlayerPrefs.GetFloat("Brightness", 1);
    }

    /// <summary>
    /// Reverse of GetActiveEffect. For example, NightMode gives "night", which GetActiveEffect
    /// turns back into NightMode.
    /// </summary>
    static string GetNameOfEffect(PostProcessingEffect effect)
    {
        if (effect == PostProcessingEffect.NightMode)
            return "night";
        else if (effect == PostProcessingEffect.FluxMode)
            return "flux";
        else
            return "none";
    }
}
