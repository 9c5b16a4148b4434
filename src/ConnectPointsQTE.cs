/*
 * A trace-the-dots challenge: Begin shows six HUD anchors at shuffled grid cells, enables spell
 * drawing and locks camera drag, and Update follows a single finger, hit-testing it against the
 * anchor due next. nextPointIndex counts connected anchors and becomes the ValueQTEResult. Lifting
 * the finger, touching another anchor, or connecting all six ends the QTE and restores the HUD and
 * camera; subclasses hide and reveal anchors through pointsToConnect and nextPointIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConnectPointsQTE : AQTE {
    private static readonly string ConnectPointsKey = "QTE_ConnectPoints";

    protected class GridPoint {
        public UIAnchor anchor;
        private Vector2 gridPosition;
        public Vector2 GridPosition {
            get { return gridPosition; }
            set {
                gridPosition = value;
                // Maps grid cells to anchor offsets: x 0..7 gives -0.30..0.19 in steps of 0.07, y
                // 0..5 gives -0.20..0.30 in steps of 0.1; e.g. cell (2,3) becomes (-0.16, 0.1).
                anchor.relativeOffset = new Vector2(value.x * 0.07f - 0.3f, value.y * 0.1f - 0.2f);
            }
        }
    }

    protected List<GridPoint> pointsToConnect = new List<GridPoint>();

    private GameObject hudPointsObject;
    /// <summary>
    /// Index of the anchor due next, which also equals how many have been connected.
    /// </summary>
    protected int nextPointIndex = 0;
    /// <summary>
    /// Set by the first single-finger frame, so the QTE waits for a touch before lifting can end
    /// it.
    /// </summary>
    private bool connectionStarted = false;
    private bool qteEnded = false;

    public override void Terminate() {
        CameraManager.Instance.endActionCamera();
        OnFinish = null;
        result = null;
        GameGUIController.Instance.ConnectPoints.SetActive(false);
        Destroy(gameObject);
    }

    public void ForceEnd() {
        End();
    }

    protected override void Begin() {
        CameraManager.Instance.disableCameraDrag();
        SpellsController.Instance.SpellRenderer.DrawingEnabled = true;

        hudPointsObject = GameGUIController.Instance.ConnectPoints;
        hudPointsObject.SetActive(true);

        GameGUIController.Instance.BattleGUI.setMessage(LanguageManager.Instance.getValue(ConnectPointsKey));

        GameGUIController.Instance.BattleGUI.hideUndo();

        for (int i = 0; i < 6; i++) {
            GridPoint point = new GridPoint();
            // Anchors are HUD children named "1" to "6", and this list order is the required
            // connection order.
            point.anchor = hudPointsObject.transform.FindChild((i + 1).ToString()).GetComponent<UIAnchor>();
            point.anchor.gameObject.SetActive(true);
            pointsToConnect.Add(point);
        }

        {
            List<int> goodX = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7};
            List<int> goodY = new List<int>() { 0, 1, 2, 3, 4, 5};

            // szybkie mieszanie
            for (int i = 6; i > 0; i--) {
                // Drawing without replacement gives each point its own column and row, so no two
                // anchors share an x or y; indices are filled from 5 down to 0.
                int value1 = Random.Range(0, goodX.Count);
                int value2 = Random.Range(0, goodY.Count);
                int v1 = goodX[value1];
                int v2 = goodY[value2];
                goodX.RemoveAt(value1);
                goodY.RemoveAt(value2);
                pointsToConnect[i - 1].GridPosition = new Vector2(v1, v2);
            }

        }

        GameGUIController.Instance.BattleGUI.dimScreen();
    }

    protected override void End() {
        GameGUIController.Instance.BattleGUI.undimScreen();
        GameGUIController.Instance.BattleGUI.showUndo();
        qteEnded = true;
        // The score is how many anchors were connected, 0..6.
        result = new ValueQTEResult(nextPointIndex);
        NotifyEnd();
        OnFinish = null;
        GameGUIController.Instance.ConnectPoints.SetActive(false);
        SpellsController.Instance.SpellRenderer.DrawingEnabled = false;
        CameraManager.Instance.enableCameraDrag();
        Destroy(gameObject);
    }

    private void CheckPointAt(Vector3 screenPosition) {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(screenPosition);
        RaycastHit hit;
        if (nextPointIndex < 6) {
            // Mask int.MinValue has only bit 31 set, so only colliders on layer 31 within 500
            // units are hit.
            if (Physics.Raycast(ray, out hit, 500, int.MinValue)) {
                GameObject go = hit.collider.gameObject;
                if (pointsToConnect[nextPointIndex].anchor.gameObject == go) {
                    pointsToConnect[nextPointIndex].anchor.gameObject.SetActive(false);
                    nextPointIndex++;
                    MasterAudio.PlaySound(SoundsSettings.Instance.UserQTEAction);
                    if (nextPointIndex == 6) {
                        End();
                    } else if (!pointsToConnect[nextPointIndex].anchor.gameObject.activeSelf) {
                        // Reveals the next anchor when a subclass has kept it hidden.
                        pointsToConnect[nextPointIndex].anchor.gameObject.SetActive(true);
                    }
                } else { // check if not already one of the connected points
                    // Connected anchors are already inactive and cannot be hit, so this ends the
                    // QTE when a later anchor is touched out of order.
                    for (int i = 0; i < 6; i++) {
                        if (i != nextPointIndex && pointsToConnect[i].anchor.gameObject == go) {
                            End();
                        }
                    }
                }
            }
        }
    }

    private void Update() {
        // qteEnded stops checks after End; a touch count other than one after the first touch ends
        // the QTE.
        if (!qteEnded) {
            if (Input.touches.Length == 1) {
                connectionStarted = true;
                CheckPointAt(Input.touches[0].position);
            } else if (connectionStarted) {
                End();
            }
        }
    }
}
