/*
 * A two-circle timing challenge: Begin hides the board field, frames this object with the action
 * camera, loads both circles' tuning from settings and spawns two circle prefabs at its centre.
 * Update grows and shrinks each circle on its own sine wave and ends on the first touch in the
 * central screen area. End scores how closely the two scales match as a PercentageQTEResult
 * lasting two turns; Terminate discards without a result.
 */
using UnityEngine;

public class DoubleCircleQTE : AQTE {
    private GameObject circleObjectFirst;
    private GameObject circleObjectSecond;
    private float sizeDeltaOne = 4;
    private float sizeDeltaTwo = 3;
    private float centerSizeOne;
    private float centerSizeTwo = 2;
    private float timeMultiplierOne = 3;
    private float timeMultiplierTwo = 2;
    private float timerOne;
    private float timerTwo;
    private Rect screenRectBounded;

    public override void Terminate() {
        CameraManager.Instance.endActionCamera(true);
        OnFinish = null;
        result = null;
        Destroy(gameObject);
    }

    protected override void Begin() {
        BoardField.Instance.HideWholeField();
        CameraManager.Instance.performActionCamera(gameObject);
        centerSizeOne = SpecialsSettings.Instance.doubleCircleQTE.CenterSizeOne;
        sizeDeltaOne = SpecialsSettings.Instance.doubleCircleQTE.SizeDeltaOne;
        timeMultiplierOne = SpecialsSettings.Instance.doubleCircleQTE.TimeMultiplierOne;
        centerSizeTwo = SpecialsSettings.Instance.doubleCircleQTE.CenterSizeTwo;
        sizeDeltaTwo = SpecialsSettings.Instance.doubleCircleQTE.SizeDeltaTwo;
        timeMultiplierTwo = SpecialsSettings.Instance.doubleCircleQTE.TimeMultiplierTwo;
        circleObjectFirst = (GameObject)Instantiate(Resources.Load("Specials/TapCircleQTE"));
        circleObjectFirst.transform.parent = transform;
        circleObjectFirst.transform.localPosition = Vector3.zero;
        circleObjectSecond = (GameObject)Instantiate(Resources.Load("Specials/TapCircleQTE"));
        circleObjectSecond.transform.parent = transform;
        circleObjectSecond.transform.localPosition = Vector3.zero;
        timerOne = 0;
        // Starting the second timer at 0.5 rad puts the two waves out of step from the first
        // frame.
        timerTwo = 0.5f;
        MasterAudio.PlaySound(SoundsSettings.Instance.ChangeQTEState);
        GameGUIController.Instance.BattleGUI.hideUndo();
        screenRectBounded = new Rect(Screen.width / 5f, Screen.height / 4f, Screen.width * 3f / 5f, Screen.height * 0.5f);
    }

    protected override void End() {
        CameraManager.Instance.endActionCamera();
        // The divisor is the widest gap possible, the second circle's peak (centreTwo + deltaTwo)
        // minus the first's trough (centreOne - deltaOne); e.g. centres 2 and 2, deltas 4 and 3
        // give 7, and scales 4 and 1 give 3/7, scoring about 0.57.
        float value = Mathf.Abs(circleObjectFirst.transform.localScale.x - circleObjectSecond.transform.localScale.x) / (centerSizeTwo - centerSizeOne + sizeDeltaOne + sizeDeltaTwo);
        result = new PercentageQTEResult(1 - Mathf.Abs(value), 2);
        NotifyEnd();
        GameGUIController.Instance.BattleGUI.showUndo();
        OnFinish = null;
        Destroy(gameObject);
    }

    private void Update() {
        if (circleObjectFirst != null && circleObjectSecond != null) {
            // Here the speed multiplier scales how fast each timer grows rather than the sine
            // argument, which changes the wave's speed the same way.
            timerOne += Time.deltaTime * timeMultiplierOne;
            timerTwo += Time.deltaTime * timeMultiplierTwo;
            float value = centerSizeOne + Mathf.Sin(timerOne) * sizeDeltaOne;
            circleObjectFirst.transform.localScale = new Vector3(value, value, circleObjectFirst.transform.localScale.z);
            value = centerSizeTwo + Mathf.Sin(timerTwo) * sizeDeltaTwo;
            circleObjectSecond.transform.localScale = new Vector3(value, value, circleObjectSecond.transform.localScale.z);

            if (Input.touches.Length > 0 && screenRectBounded.Contains(Input.touches[0].position)) {
                MasterAudio.PlaySound(SoundsSettings.Instance.UserQTEAction);
                End();
            }
            
        }
    }
}
