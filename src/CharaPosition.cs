/*
 * Sends a character's position and shadow settings to all shaders as global properties and
 * keywords, once per frame while the component is enabled. It also switches the global night-mode
 * keyword from NightMode. TargetChara is chosen in Awake or reset by ResetDefault, and Update
 * reads it every frame.
 */
using UnityEngine;

public class CharaPosition : MonoBehaviour
{
    public float ShadowEdgeSoft = 5;
    public float ShadowMaxDistance = 20;
    public Color ShadowColor = new Color(0.1f, 0.1f, 0.1f, 1);
    public Vector4 CharaPos = new Vector4();
    public Transform TargetChara;
    public bool NightMode;

    private void Awake()
    {
        // While CharaPos is still all zero, TargetChara falls back to this object's transform;
        // otherwise the assigned TargetChara is kept.
        if (CharaPos == Vector4.zero)
        {
            TargetChara = this.transform;
        }
    }

    /// <summary>
    /// 还原默认
    /// </summary>
    public void ResetDefault()
    {
        NightMode = false;
        TargetChara = this.transform;
    }

    private void Update()
    {
        if (NightMode)
        {
            Shader.EnableKeyword("_NIGHT_MODE");
        }
        else
        {
            Shader.DisableKeyword("_NIGHT_MODE");
        }

        // Both values are clamped before upload, so a negative setting reaches the shaders as 0.
        ShadowEdgeSoft = Mathf.Max(0, ShadowEdgeSoft);
        ShadowMaxDistance = Mathf.Max(0, ShadowMaxDistance);
        
        // The w component carries ShadowEdgeSoft, so one vector holds both the position and the
        // softness.
        CharaPos = new Vector4(TargetChara.position.x, TargetChara.position.y, TargetChara.position.z, ShadowEdgeSoft);
        Shader.EnableKeyword("CHARA_SHADOW_ON");

        Shader.SetGlobalFloat("_ShadowMaxDistance", ShadowMaxDistance);
        Shader.SetGlobalColor("_ShadowColor", ShadowColor);
        Shader.SetGlobalVector("_CharaPosition", CharaPos);
    }
}
