/*
 * When the player enters, sets every listed object active or inactive according to show, and can
 * also set their renderers to match. Then it deactivates the trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class VisualityTrigger : MapTrigger
{
    public bool manipulateRenderers;
    public bool show = true;
    public List<GameObject> objectsToManipulate = new List<GameObject>();

    protected override void playerEntered(GameObject _player)
    {
        foreach (GameObject selectedObj in objectsToManipulate)
        {
            selectedObj.SetActive(show);
            if (manipulateRenderers)
            {
                updateRenderers(selectedObj);
            }
        }
        // Deactivating runs after the whole list is processed, so one entry acts on every object.
        deactivate();
    }

    private void updateRenderers(GameObject _object)
    {
        Renderer[] currentRenderers = _object.GetComponents<Renderer>();
        foreach (Renderer selectedRenderer in currentRenderers)
        {
            selectedRenderer.enabled = show;
        }

        // GetComponentsInChildren also includes the object's own renderers, so those are set by
        // both loops.
        Renderer[] childRenderers = _object.transform.GetComponentsInChildren<Renderer>();
        foreach (Renderer selectedRenderer in childRenderers)
        {
            selectedRenderer.enabled = show;
        }
    }
}
