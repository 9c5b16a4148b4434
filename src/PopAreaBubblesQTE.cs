/*
 * A bubble-popping variant that spawns bubbles over a board area around a given centre, with area
 * settings and a time limit. Begin runs the base setup, which also starts emission, then replaces
 * the tuning fields with area values. End stops every coroutine, scores the raw popped count as a
 * ValueQTEResult and destroys the bubbles.
 */
using UnityEngine;
using System.Collections;

public class PopAreaBubblesQTE : PopBubblesQTE {
    private Vector3 centerPosition;
    private Vector2 tileSize;

    /// <summary>
    /// Must be set before the first bubble spawns, since BubbleInitialPosition reads it for each
    /// new bubble.
    /// </summary>
    public void SetCenterPosition(Vector3 _centerPosition) {
        centerPosition = _centerPosition;
    }

    protected override void Begin() {
        base.Begin();
        // bubbleLifeTime is not replaced here, so it keeps the base bubble setting.
        bubblesToPop = SpecialsSettings.Instance.areaBubblesQTE.bubblesToPop;
        emitDelay = SpecialsSettings.Instance.areaBubblesQTE.emitDelay;
        bubblesInterval = SpecialsSettings.Instance.areaBubblesQTE.bubblesInterval;
        maxSize = SpecialsSettings.Instance.areaBubblesQTE.maxSize;
        xSpread = SpecialsSettings.Instance.areaBubblesQTE.xSpread;
        ySpeed = SpecialsSettings.Instance.areaBubblesQTE.ySpeed;
        zSpread = SpecialsSettings.Instance.areaBubblesQTE.zSpread;
        tileSize = new Vector2(SpecialsSettings.Instance.areaBubblesQTE.X, SpecialsSettings.Instance.areaBubblesQTE.Y);
        MasterAudio.PlaySound(SoundsSettings.Instance.ChangeQTEState);
        // Started by name so End can stop it with the string overload.
        StartCoroutine("TimeLimitCoroutime");
    }

    protected override void End() {
        StopCoroutine("TimeLimitCoroutime");
        StopAllCoroutines();
        // Setting this first makes ForceEnd a no-op once End has run.
        endCalled = true;
        if (!CameraManager.Instance.FightCamera.IsCustomCam) {
            CameraManager.Instance.endActionCamera();
        }
        GameGUIController.Instance.BattleGUI.showUndo();
        result = new ValueQTEResult(bubblesPopped);
        NotifyEnd();
        OnFinish = null;
        DestroyBubbles();
    }

    protected override void BubbleInitialPosition(Transform _transform) {
        // Spawns at the centre's height and at a random point in the tile footprint widened by
        // 20%; e.g. X = 2 gives an x offset in -1.2..1.2.
        _transform.position = new Vector3(
            Random.Range(-tileSize.x / 2 * 1.2f, tileSize.x / 2 * 1.2f) + centerPosition.x,
            centerPosition.y, 
            Random.Range(-tileSize.y / 2 * 1.2f, tileSize.y / 2 * 1.2f) + centerPosition.z);
    }

    private IEnumerator TimeLimitCoroutime() {
        yield return new WaitForSeconds(SpecialsSettings.Instance.areaBubblesQTE.MaximumQteTime);
        ForceEnd();
    }
}
