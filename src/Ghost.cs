/*
 * Adds a unit that fades its material in and out to hide, reports hiding through its
 * GhostSpecialAttack, and fades out after dying. Arrows and daggers hitting it are removed at once
 * by the ranged attackers.
 */
using System;
using System.Collections;
using UnityEngine;

public class Ghost : BoardEntity {

  public override bool IsHidding() {
    if (null == special) {
      return false;
    }
    return (special as GhostSpecialAttack).IsHidding();
  }

  protected override bool CreateSpecialAttack() {
    special = new GhostSpecialAttack();
    return true;
  }

  /// <summary>
  /// Holds one callback for both fades, so starting a new fade replaces the callback of one still
  /// running.
  /// </summary>
  System.Action OnFinishFading;

  public void FadeOut(System.Action OnFinish) {
    OnFinishFading = OnFinish;
    StartCoroutine(Fade(1.0f, 0.0f));
  }

  public void FadeIn(System.Action OnFinish) {
    OnFinishFading = OnFinish;
    StartCoroutine(Fade(0.0f, 1.0f));
  }

  public override void performDeath() {
    base.performDeath();
    FadeOut(null);
  }

  /// <summary>
  /// Lerps the "_Multiplier" value of the first skinned mesh's material over about one second. It
  /// returns at once when the material already holds the target value.
  /// </summary>
  private IEnumerator Fade(float _from, float _to) {
    float _timer = 0.0f;
    Material _material = transform.GetComponentInChildren<SkinnedMeshRenderer>().material;
    if (_material.GetFloat("_Multiplier") == _to) {
      yield break;
    }

    while (_timer <= 1.0f) {
      _timer += Time.deltaTime;
      _material.SetFloat("_Multiplier", Mathf.Lerp(_from, _to, _timer));
      yield return null;
    }

    if (OnFinishFading != null) {
      OnFinishFading();
    }
    OnFinishFading = null;
  }
}
