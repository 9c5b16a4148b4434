/*
 * Draws colored outlines around units. It swaps the shader of the first SkinnedMeshRenderer under
 * a root object for an outline shader, then sets the material's _Outline width and _OutlineColor.
 * AssignOutlineShader prepares a unit with an invisible outline, the MarkAs methods show the
 * outline in a color, and ClearMark hides it again. BackupShader and RestoreShader keep the
 * previous shader and light probe anchor for each renderer in two dictionaries, so a shader swap
 * can be undone.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleMarkSettings : MonoBehaviour
{
    public static BattleMarkSettings Instance
    {
        get
        {
            return _instance;
        }
    }

    private static BattleMarkSettings _instance;

    public Shader unitShaderWithOutline;
    public Shader transparentUnitShaderWithOutline;

    public float outlineWidth = 0.04f;

    public Color AllyColor = Color.green;
    public Color FoeColor = Color.red;
    public Color SpecialColor = new Color(1.0f, 0, 1.0f);

    /// <summary>
    /// Fully transparent black, used together with width 0 so that a cleared outline draws nothing.
    /// </summary>
    private Color _noColor = new Color(0, 0, 0, 0);


	Dictionary<SkinnedMeshRenderer, Shader> shaderBackup = new Dictionary<SkinnedMeshRenderer, Shader>();
	Dictionary<SkinnedMeshRenderer, Transform> anchorBackup = new Dictionary<SkinnedMeshRenderer, Transform>();


    /// <summary>
    /// rootObject must contain a SkinnedMeshRenderer, because unlike ClearMark this method does no
    /// null check.
    /// </summary>
    public void AssignOutlineShader(GameObject rootObject)
    {
        SkinnedMeshRenderer skinnedMesh = SkinnedMeshRenderer(rootObject);
		// 3000 is Unity's Transparent render queue, so units already drawn as transparent get the
		// transparent outline variant.
		if(skinnedMesh.renderer.material.shader.renderQueue == 3000)
		skinnedMesh.renderer.material.shader = Instance.transparentUnitShaderWithOutline;
        else
		skinnedMesh.renderer.material.shader = Instance.unitShaderWithOutline;
        // Starts with zero width and no color, so the unit looks unmarked until one of the MarkAs
        // calls.
        skinnedMesh.renderer.material.SetFloat("_Outline", 0);
        SkinnedMeshRenderer(rootObject).material.SetColor("_OutlineColor", _noColor);
    }

    public void MarkAsFoe(GameObject rootObject)
    {
        SkinnedMeshRenderer(rootObject).material.SetFloat("_Outline", outlineWidth);
        SkinnedMeshRenderer(rootObject).material.SetColor("_OutlineColor", FoeColor);
    }

    public void MarkAsAlly(GameObject rootObject)
    {
        SkinnedMeshRenderer(rootObject).material.SetFloat("_Outline", outlineWidth);
        SkinnedMeshRenderer(rootObject).material.SetColor("_OutlineColor", AllyColor);
    }

    public void MarkAsSpecial(GameObject rootObject)
    {
        SkinnedMeshRenderer(rootObject).material.SetFloat("_Outline", outlineWidth);
        SkinnedMeshRenderer(rootObject).material.SetColor("_OutlineColor", SpecialColor);
    }

    public void ClearMark(GameObject rootObject)
    {
        SkinnedMeshRenderer renderer = SkinnedMeshRenderer(rootObject);

        if (renderer != null && renderer.material != null)
        {
            renderer.material.SetFloat("_Outline", 0);
            renderer.material.SetColor("_OutlineColor", _noColor);
        }
    }

    public void BackupShader(GameObject rootObject)
    {
        SkinnedMeshRenderer renderer = SkinnedMeshRenderer(rootObject);

        // Add throws if the renderer is already backed up and not yet restored, so each
        // BackupShader must be followed by RestoreShader before the same renderer is backed up
        // again.
        shaderBackup.Add(renderer, renderer.material.shader);
        anchorBackup[renderer] = renderer.lightProbeAnchor;

        
    }

    public void RestoreShader(GameObject rootObject)
    {
        SkinnedMeshRenderer renderer = SkinnedMeshRenderer(rootObject);

        // Without a shader backup nothing is restored, and the anchor is only restored together
        // with a shader.
        if (shaderBackup.ContainsKey(renderer))
        {
            renderer.material.shader = shaderBackup[renderer];
            shaderBackup.Remove(renderer);
            Transform anchor;
            if (anchorBackup.TryGetValue(renderer, out anchor))
            {
                renderer.lightProbeAnchor = anchor;
                anchorBackup.Remove(renderer);
            }
        }
    }

    void Awake()
    {
        _instance = this;
    }   

    SkinnedMeshRenderer SkinnedMeshRenderer(GameObject rootObject)
    {
        // The true argument includes inactive children. Only the first renderer found is used, so
        // any other renderers in the hierarchy keep their shader.
        var arr = rootObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        if (arr.Length > 0)
            return arr[0];
        else
            return null;
    }
}
