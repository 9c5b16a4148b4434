using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Model for the unlock popup. Type tells the view what kind of content it announces.
/// </summary>
public class UnlockedPopupModel : Model
{
    public enum Type
    {
        Default,
        Card,
        Spell,
        SpecialAttack

    }

    public event System.Action OnAllPopupsClosed;

    private Queue<System.Action> popups = new Queue<System.Action>();

    /// <summary>
    /// Shows the popup at once when none is queued, otherwise after those before it are closed.
    /// </summary>
    public void addPopup(System.Action _showPopup)
    {
        popups.Enqueue(_showPopup);
        if (popups.Count == 1)
            _showPopup();
    }

    /// <summary>
    /// The close button: shows the next queued popup, or hides the popup and tells the listeners,
    /// which are then dropped, so each subscription hears one emptying.
    /// </summary>
    public void close()
    {
        if (popups.Count > 0)
            popups.Dequeue();
        if (popups.Count > 0)
        {
            popups.Peek()();
            return;
        }
        ((UnlockedPopupView)view).hide();
        System.Action listeners = OnAllPopupsClosed;
        OnAllPopupsClosed = null;
        if (listeners != null)
            listeners();
    }
}
