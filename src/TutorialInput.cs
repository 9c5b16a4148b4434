/*
 * Relays a single click for the tutorial: Activate adds a callback and shows the object, and a
 * click while enabled sends "Send" to ButtonMessage, runs the callbacks, then clears them and
 * hides the object.
 */
using System;
using UnityEngine;

public class TutorialInput : MonoBehaviour {
    public GameObject ButtonMessage;
    public System.Action OnItemClicked;

    void OnClick() {
        if (enabled) {
            Send();
        }
    }

    public void Activate(System.Action clickResponse) {
        // Uses += so repeated activations before a click all fire together.
        OnItemClicked += clickResponse;
        gameObject.SetActive(true);
    }

    public void Deactivate() {
        OnItemClicked = null;
        gameObject.SetActive(false);
    }

    private void Send() {
        if (ButtonMessage != null) {
            ButtonMessage.SendMessage("Send", SendMessageOptions.DontRequireReceiver);
        }
        if (OnItemClicked != null) {
            OnItemClicked();
        }
        OnItemClicked = null;
        gameObject.SetActive(false);
    }
}
