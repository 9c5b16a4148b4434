/*
 * Treasure chest trigger: entering plays the opening clip and sound. When the clip finishes, the
 * chest is saved as used, held open, and loses its outline and collider; then its popup is shown,
 * its outcome applied and player data saved. setAsUsed also sets up the already-opened look.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TreasureTrigger : PreservedTrigger
{
    private string outlinePropertyName = "_Outline";

    private List<Material> materialsList = new List<Material>();

    protected override void setAsUsed()
    {
        // Stopping first clears other clip states, then the opening clip is held 0.01 seconds
        // before its end so the chest appears fully open without playing.
        animation.Stop();
        animation["Opening"].enabled = true;
        animation["Opening"].weight = 1.0f;
        animation["Opening"].time = animation["Opening"].length - 0.01f;
        RemoveOutline();
        collider.enabled = false;
    }

    private void Awake()
    {
        // Materials are gathered once; renderer.material gives each renderer its own instance, so
        // outline changes affect only this chest.
        FindChestMaterials();
    }

    protected override void playerEntered(GameObject _player)
    {
        animation.Play("Opening");
        MasterAudio.PlaySound(SoundsSettings.Instance.ChestOpenSound);
        StartCoroutine(showPopup());
    }

    private IEnumerator showPopup()
    {
        // Waits for the same point in the clip that setAsUsed jumps to.
        yield return new WaitForSeconds(animation["Opening"].length - 0.01f);
        saveAsUsed();
        setAsUsed();
        PopupElement popupElement = GetComponent<PopupElement>();
        popupElement.setAndActivatePopup();
        popupElement.processOutcome();
        PlayerData.Instance.saveData();
    }

    private void RemoveOutline()
    {
        foreach (Material selectedMaterial in materialsList)
        {
            // Only collected materials that have the outline property get it set to 0.
            if (selectedMaterial.HasProperty(outlinePropertyName))
            {
                selectedMaterial.SetFloat(outlinePropertyName, 0.0f);
            }
        }
    }

    private void FindChestMaterials()
    {
        MeshRenderer[] chestRenderers = GetComponentsInChildren<MeshRenderer>();
        if (null != chestRenderers)
        {
            foreach (MeshRenderer selectedRenderer in chestRenderers)
            {
                Material material = selectedRenderer.material;
                if (material != null && material.HasProperty(outlinePropertyName))
                {
                    materialsList.Add(material);
                }
            }
        }
    }
}
