/*
 * Keeps the effects applied to a board entity together with their visual objects, in two parallel
 * lists that share indices. Adding an effect parents its visual to the entity at its pivot.
 * Removing one detaches the visual and destroys it after a delay through a coroutine, and both
 * lists are always changed at the same index. updateEffects and postUpdateEffects pass the owner
 * and turn number to each active effect in list order. The owner is looked up in Start, so setting
 * up visuals relies on Start having run.
 */
using System;
using System.Collections.Generic;

[UnityEngine.RequireComponent(typeof(BoardEntity))]
public class EntityEffects : UnityEngine.MonoBehaviour {
    
    protected BoardEntity owner;
    /// <summary>
    /// Entry i pairs with entry i in effectVisuals, and that visual may be null.
    /// </summary>
    protected List<EntityEffect> activeEffects = new List<EntityEffect>();
    protected List<UnityEngine.GameObject> effectVisuals = new List<UnityEngine.GameObject>();
    public bool hasEffect(string _effect) {
        for (int i = 0; i < activeEffects.Count; i++) {
            if(activeEffects[i].name == _effect) {
                return true;
            }
        }
        return false;
    }
    public void addAffectingEffect(EntityEffect _effect, UnityEngine.GameObject _effectVisual) {
        activeEffects.Add(_effect);
        effectVisuals.Add(_effectVisual);
        
        setupVisualAndEnable(_effectVisual);
    }
    
    /// <summary>
    /// The visual is not stored in the lists, so no remove call reaches it; it is destroyed after
    /// delay seconds, 5 by default.
    /// </summary>
    public void addVisualEffectOnly(UnityEngine.GameObject _effectVisual, int delay = 5) {
        setupVisualAndEnable(_effectVisual);

        StartCoroutine(destroyVisualDelayed(_effectVisual, delay));
    }

    public void removeAffectingEffect(string _effect) {
        for (int i = 0; i < activeEffects.Count; i++) {
            if(activeEffects[i].name == _effect) {
                // Removes every effect with this name; i-- makes the loop revisit the slot that
                // the next element shifts into.
                removeEffectAt(i--);
            }
        }
    }

    public void removeAffectingEffect(EntityEffect _effect) {
        int i = activeEffects.IndexOf(_effect);
        if(i >= 0) {
            removeEffectAt(i);
        }
    }

    public void removeAllEffects() {
        // The i--, i++ step leaves i at 0, so each pass removes the first entry until the list is
        // empty.
        for (int i = 0; i < activeEffects.Count; i--, i++) {
            removeEffectAt(i);
        }
    }

    public void updateEffects(int curentTurn) {
        for (int i = 0; i < activeEffects.Count; i++) {
            activeEffects[i].updateEffect(owner, curentTurn);
        }
    }
    public void postUpdateEffects(int curentTurn) {
        for (int i = 0; i < activeEffects.Count; i++) {
            activeEffects[i].postUpdateEffect(owner, curentTurn);
        }
    }

    public override string ToString () {
        string s = string.Format ("_________________[{0} - EntityEffects]_____________________", owner.name);
        for (int i = 0; i < activeEffects.Count; i++) {
            s += " " + activeEffects[i].name + " , ";
        }
        return s;
    }

    void Start () {
        owner = gameObject.GetComponent<BoardEntity> (); 
    }

    void removeEffectAt(int _index) {
        activeEffects.RemoveAt(_index);
        
        var effectGO = effectVisuals[_index];
        if (effectGO != null)
        {
            // Unparenting keeps the visual in place, independent of the owner, during the 3-second
            // wait before it is destroyed.
            effectGO.transform.parent = null;
            StartCoroutine(destroyVisualDelayed(effectGO, 3));
        }

        effectVisuals.RemoveAt(_index);
    }

    private void setupVisualAndEnable(UnityEngine.GameObject _effectVisual)
    {
        if (_effectVisual != null)
        {
            _effectVisual.transform.parent = owner.transform;
            _effectVisual.transform.localPosition = owner.getPivotOffset();
            _effectVisual.SetActive(true);
        }
    }

    private System.Collections.IEnumerator destroyVisualDelayed(UnityEngine.GameObject _visual, int delay=3)
    {
        yield return new UnityEngine.WaitForSeconds(delay);        
        _visual.SetActive(false);
        UnityEngine.Object.Destroy(_visual);
    }
}
