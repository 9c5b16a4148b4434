/*
 * A tap-timing challenge: Begin loads tuning from settings, spawns a circle prefab under this
 * object and frames it with the action camera. Update pulses the circle's scale on a sine wave and
 * ends on the first touch in the central screen area. End scores how near the pulse was to its
 * centre size as a PercentageQTEResult; Terminate tears down without a result.
 */
using UnityEngine;

public class BouncyCircleQTE : AQTE {
    private GameObject circleObject;
    private float sizeDelta = 4;
    private float centerSize;
    private float timeMultiplier = 3;
    private float timer;
    private Rect screenRectBounded;

    public override void Terminate() {
        CameraManager.Instance.endActionCamera(true);
        OnFinish = null;
        result = null;
        Destroy(gameObject);
    }

    protected override void Begin() {
        CameraManager.Instance.performActionCamera(gameObject);
        centerSize = SpecialsSettings.Instance.circleQTE.CenterSize;
        sizeDelta = SpecialsSettings.Instance.circleQTE.SizeDelta;
        timeMultiplier = SpecialsSettings.Instance.circleQTE.TimeMultiplier;
        timer = 0;
        circleObject = (GameObject)Instantiate(Resources.Load("Specials/TapCircleQTE"));
        circleObject.transform.parent = transform;
        circleObject.transform.localPosition = Vector3.zero;
        MasterAudio.PlaySound(SoundsSettings.Instance.ChangeQTEState);
        GameGUIController.Instance.BattleGUI.hideUndo();
        // The touch area covers the middle 60% of the width and 50% of the height; Unity screen
        // coordinates start at the bottom-left.
        screenRectBounded = new Rect(Screen.width / 5f, Screen.height / 4f, Screen.width * 3f / 5f, Screen.height * 0.5f);
    }

    protected override void End() {
        CameraManager.Instance.endActionCamera();
        GameGUIController.Instance.BattleGUI.showUndo();
        // Scale minus centre, over delta, recovers the sine value in -1..1, so the score is 1 at
        // centre size and 0 at either extreme; e.g. centre 2, delta 4, scale 4 gives 0.5.
        float value = (circleObject.transform.localScale.x - centerSize) / sizeDelta;
        result = new PercentageQTEResult(1 - Mathf.Abs(value));
        NotifyEnd();
        OnFinish = null;
        Destroy(gameObject);
    }

    private void Update() {
        if (circleObject != null) {
            timer += Time.deltaTime;
            float value = centerSize + Mathf.Sin(timer * timeMultiplier) * sizeDelta;
            circleObject.transform.localScale = new Vector3(value, value, circleObject.transform.localScale.z);

            if (Input.touches.Length > 0 && screenRectBounded.Contains(Input.touches[0].position)) {
                MasterAudio.PlaySound(SoundsSettings.Instance.UserQTEAction);
                End();
            }
            
        }
    }
}
