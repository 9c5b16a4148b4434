/*
 * Makes the trace-the-dots QTE reveal anchors over time: after the base setup only the first
 * anchor stays visible, and a coroutine shows the next one after each configured delay.
 */
using UnityEngine;
using System.Collections;

public class ConnectAppearingPointsQTE : ConnectPointsQTE {
    private float timeDelayBetweenShowingNextPoint = 1.5f;
    private int backItemToDelete;

    protected override void Begin() {
        base.Begin();
        for (int i = 1; i < pointsToConnect.Count; i++) {
            pointsToConnect[i].anchor.gameObject.SetActive(false);
        }

        MasterAudio.PlaySound(SoundsSettings.Instance.ChangeQTEState);

        timeDelayBetweenShowingNextPoint = SpecialsSettings.Instance.appearingPointsQTE.TimeDelayBetweenShowingNextPoint;
        backItemToDelete = SpecialsSettings.Instance.appearingPointsQTE.BackItemToDelete;

        StartCoroutine(AppearPoints());
    }

    private IEnumerator AppearPoints() {
        int pointId = 1;
        while (true) {
            // pointId > nextPointIndex skips anchors the player has connected or CheckPointAt has
            // already revealed.
            if (pointId < pointsToConnect.Count && pointId > nextPointIndex) {
                pointsToConnect[pointId].anchor.gameObject.SetActive(true);

                MasterAudio.PlaySound(SoundsSettings.Instance.ChangeQTEState);
            }
            

            // The anchor backItemToDelete steps behind pointId is checked the first time that
            // index is valid; still visible means unconnected, so the QTE ends; e.g. with 2,
            // pointId 2 checks the first anchor. The coroutine stops either way.
            if (backItemToDelete > 0) {
                if (pointId - backItemToDelete >= 0 && pointId - backItemToDelete < pointsToConnect.Count) {
                    if (pointsToConnect[pointId - backItemToDelete].anchor.gameObject.activeSelf) {
                        End();
                        yield break;
                    } else {
                        if (pointId - backItemToDelete >= 0) {
                            yield break;
                        }
                    }
                }
            }

            pointId++;
            yield return new WaitForSeconds(timeDelayBetweenShowingNextPoint);
        }
    }
}
