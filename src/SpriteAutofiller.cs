using UnityEngine;

/// <summary>
/// attatch this script on any sprite to ensure its always animating its filledAmount
/// </summary>
[RequireComponent(typeof(UIFilledSprite))]
public class SpriteAutofiller : MonoBehaviour {
    // private references
    private UIFilledSprite sprite;

    private void Start() {
        // store the Sprite
        this.sprite = this.GetComponent<UIFilledSprite>();
    }

    /// <summary>
    /// Fill below 1 grows 0.0005 per frame until it is full, so speed follows frame rate.
    /// </summary>
    private void Update() {
        // check if the Sprites fillAmount has not yet reached its limit
        if (this.sprite.fillAmount < 1f) {
            // increase the Sprites fill amount
            this.sprite.fillAmount += 0.0005f;
        }
    }
}
