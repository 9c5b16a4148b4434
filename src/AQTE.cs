using System;

using UnityEngine;

/**
 * AQTE class.
 * Parent class for every QTE (Quick Time Event) used in the game.
 */
public abstract class AQTE : MonoBehaviour {
    ////////////////////////////////
    /// P U B L I C  V A R I A B L E S

    /// Event sent when QTE controller is finished.
    public Action<IQTEResult> OnFinish;

    /// Result of current QTE.
    public IQTEResult result;


    ////////////////////////////////
    /// P U B L I C  M E T H O D S

    /**
     * Terminates current QTE.
     */
    public virtual void Terminate() {
    }


    ////////////////////////////////
    /// P R O T E C T E D  M E T H O D S

    /**
     * Begin() is called at the first frame update and
     * should contain everything related to QTE creation and settings.
     */
    protected virtual void Begin() {
    }


    /**
     * End() should contain every action conected with freeing things up and 
     * game cleanup. 
     */
    protected virtual void End() {
    }


    /**
     * Sends an event to whom it may concern that this QTE has been finished.
     */
    protected void NotifyEnd() {
        // With no subscriber the result is dropped silently.
        if (this.OnFinish != null) {
            this.OnFinish(this.result);
        }
    }


    ////////////////////////////////
    /// U N I T Y  M E T H O D S

    /**
     * Called on QTE object creation.
     */
    private void Start() {
        // Begin runs on Unity's first frame for this object, not in AddComponent. Handlers
        // attached right after AddComponent are therefore in place before the QTE starts.
        this.Begin();
    }

}
