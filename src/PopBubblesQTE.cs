/*
 * A bubble-popping challenge: Begin loads settings and starts a coroutine that spawns bubbles one
 * at a time, each with a random drift and a timed self-destruct. Update moves, grows and turns the
 * live bubbles toward the main camera and tests a touch raycast each frame; bubbles leaving view
 * are dropped through their VisibilityReporter event. Once all have spawned and the list is empty,
 * End scores popped over requested as a PercentageQTEResult; endCalled keeps End from running
 * twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopBubblesQTE : AQTE {
    internal class Bubble {
        public GameObject Go;
        public VisibilityReporter Visibilty;
        /// <summary>
        /// Per-second velocity applied in Update.
        /// </summary>
        public Vector3 Vector;
    }

    protected int bubblesPopped = 0;
    protected bool endCalled = false;
    /// <summary>
    /// Set after the last spawn; until then an empty list does not end the QTE.
    /// </summary>
    private bool bubblesStarted = false;

    protected int bubblesToPop = 5;
    protected float emitDelay = 1;
    protected float bubblesInterval = 0.5f;
    protected float xSpread = 1.5f;
    protected float zSpread = 1f;
    protected float bubbleLifeTime = 3;
    /// <summary>
    /// Only the x component caps growth in Update.
    /// </summary>
    protected Vector3 maxSize = new Vector3(1.5f, 1.5f, 1.5f);
    /// <summary>
    /// Upward speed range: x is the minimum, y the maximum.
    /// </summary>
    protected Vector2 ySpeed = new Vector2(0.5f, 2f);

    private List<Bubble> bubbles = new List<Bubble>();

    public override void Terminate() {
        CameraManager.Instance.endActionCamera();
        OnFinish = null;
        result = null;
        DestroyBubbles();
    }

    public void ForceEnd() {
        if (!endCalled) {
            End();
        }
    }

    protected override void Begin() {
        if (!CameraManager.Instance.FightCamera.IsCustomCam) {
            CameraManager.Instance.performActionCamera(gameObject);
        }
        MasterAudio.PlaySound(SoundsSettings.Instance.ChangeQTEState);
        GameGUIController.Instance.BattleGUI.hideUndo();
        bubblesToPop = SpecialsSettings.Instance.bubbleQTE.bubblesToPop;
        emitDelay = SpecialsSettings.Instance.bubbleQTE.emitDelay;
        bubblesInterval = SpecialsSettings.Instance.bubbleQTE.bubblesInterval;
        maxSize = SpecialsSettings.Instance.bubbleQTE.maxSize;
        bubbleLifeTime = SpecialsSettings.Instance.bubbleQTE.bubbleLifeTime;
        xSpread = SpecialsSettings.Instance.bubbleQTE.xSpread;
        ySpeed = SpecialsSettings.Instance.bubbleQTE.ySpeed;
        zSpread = SpecialsSettings.Instance.bubbleQTE.zSpread;
        StartCoroutine(GenerateBubbles());
    }

    protected override void End() {
        endCalled = true;
        if (!CameraManager.Instance.FightCamera.IsCustomCam) {
            CameraManager.Instance.endActionCamera();
        }
        GameGUIController.Instance.BattleGUI.showUndo();
        // E.g. 3 of 5 popped scores 0.6.
        result = new PercentageQTEResult((float)bubblesPopped / bubblesToPop);
        NotifyEnd();
        OnFinish = null;
        DestroyBubbles();
    }

    protected virtual void BubbleInitialPosition(Transform _transform) {
        _transform.localPosition = Vector3.zero;
    }

    private IEnumerator GenerateBubbles() {
        yield return new WaitForSeconds(emitDelay);

        bubbles.Clear();

        int bubblesToGenerate = bubblesToPop;
        while (bubblesToGenerate > 0) {
            Bubble _bubble = new Bubble();
            _bubble.Go = (GameObject)Instantiate(Resources.Load("Specials/BubbleQTE"));
            // Schedules removal after bubbleLifeTime whether or not the bubble is popped.
            Destroy(_bubble.Go, bubbleLifeTime);
            _bubble.Go.transform.parent = transform;
            // Virtual hook; the base places each bubble at this object's origin.
            BubbleInitialPosition(_bubble.Go.transform);
            // Starts at zero size; Update grows it.
            _bubble.Go.transform.localScale = Vector3.zero;
            _bubble.Vector = new Vector3(Random.Range(-xSpread, xSpread), Random.Range(ySpeed.x, ySpeed.y), Random.Range(0f, zSpread));
            _bubble.Visibilty = _bubble.Go.GetComponent<VisibilityReporter>();
            _bubble.Visibilty.OnVisibilityChanged += BubbleVisibilityChangedHandler;
            bubbles.Add(_bubble);
            bubblesToGenerate--;
            MasterAudio.PlaySound(SoundsSettings.Instance.ChangeQTEState);
            yield return new WaitForSeconds(bubblesInterval);
        }

        bubblesStarted = true;
    }

    private void BubbleVisibilityChangedHandler(object sender, VisibilityChangedEventArgs args) {
        if (!args.Visible) {
            DestroyBubble(args.GameObj);
        }
    }

    protected void DestroyBubbles() {
        for (int i = 0; i < bubbles.Count; i++) {
            if (bubbles[i] == null) {
                continue;
            }
            // Unsubscribing before Destroy keeps the handler from firing for bubbles being torn
            // down.
            bubbles[i].Visibilty.OnVisibilityChanged -= BubbleVisibilityChangedHandler;
            Destroy(bubbles[i].Go);
        }
        bubbles.Clear();
    }

    private void DestroyBubble(GameObject go) {
        for (int i = 0; i < bubbles.Count; i++) {
            if (bubbles[i] == null) {
                continue;
            }
            // Only the first matching bubble is removed before returning.
            if (bubbles[i].Go == go) {
                bubbles[i].Visibilty.OnVisibilityChanged -= BubbleVisibilityChangedHandler;
                Destroy(bubbles[i].Go);
                bubbles.RemoveAt(i);
                i--;
                return;
            }
        }
    }

    private void TryPop(Vector2 _screenPos) {
        Ray ray = CameraManager.Instance.MainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Only colliders on layer 15 within 10 units count, and each such hit adds one pop.
        if (Physics.Raycast(ray, out hit, 10f, 1 << 15)) {
            DestroyBubble(hit.collider.gameObject);

            bubblesPopped++;
            MasterAudio.PlaySound(SoundsSettings.Instance.UserQTEAction);
        }

    }

    private void Update() {
        if (bubbles.Count > 0) {
            Transform visibilityCheckObject = CameraManager.Instance.MainCamera.transform;
            foreach (Bubble _bubble in bubbles) {
                if (_bubble == null) {
                    continue;
                }

                _bubble.Go.transform.position = _bubble.Go.transform.position + _bubble.Vector * Time.deltaTime;
                if (_bubble.Go.transform.localScale.x < maxSize.x) {
                    // Grows 1.5 units per second on every axis until x reaches maxSize.x; e.g.
                    // maxSize 1.5 takes about a second from zero.
                    _bubble.Go.transform.localScale += Time.deltaTime * Vector3.one * 1.5f;
                }
                _bubble.Go.transform.LookAt(visibilityCheckObject, visibilityCheckObject.up);
            }
            
            if (Input.touches.Length > 0) {
                TryPop(Input.touches[0].position);
            }
        } else if (bubblesStarted && !endCalled){
            // Ends once spawning has finished and no bubbles remain in the list.
            End();
        }
    }
}
