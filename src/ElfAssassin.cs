/*
 * Adds a melee-range thrower that throws a dagger object, hides the dagger in its hand during the
 * throw, and deals damage on arrival. It reports hiding through its ElfAssassinSpecialAttack
 * special. FadeOut and FadeIn run their callbacks at once without any visual fade.
 */
using System;
using System.Collections;
using UnityEngine;

public class ElfAssassin : BoardEntity {
  [SerializeField]
  private GameObject dagger;
  [SerializeField]
  private GameObject daggerInHand;

  /// <summary>
  /// Assumes any special is an ElfAssassinSpecialAttack, which CreateSpecialAttack guarantees here.
  /// </summary>
  public override bool IsHidding() {
    if (null == special) {
      return false;
    }
    return (special as ElfAssassinSpecialAttack).IsHidding();
  }

  public void FadeOut(System.Action OnFinish) {
    if (OnFinish != null) {
      OnFinish();
    }
  }

  public void FadeIn(System.Action OnFinish) {
    if (OnFinish != null) {
      OnFinish();
    }
  }

  public override void performAttack(BoardEntity _entity) {
    if (_entity != null) {
      rotateToTile(_entity.Properties.BoardPosition);
    } else {
      rotateToTile(BattleSettings.Instance.size / 2.0f);
    }
    animationController.playAnimationOnce(EntityAnimation.ATTACK, 0.0f, false);
    if (_entity != null && isFoeOf(_entity)) {
      StartCoroutine(throwDagger(_entity));
      NotifyThatIsPerformingAttack();
    }
  }

  private IEnumerator throwDagger(BoardEntity _entity) {
    isAttacking = true;
    GameObject _arrow = (GameObject)Instantiate(dagger);
    yield return new WaitForSeconds(animationController.AnimationTimes.AttackHitTimeDelay);
    // The hand dagger is hidden while the thrown copy flies and is shown again after cleanup.
    daggerInHand.SetActive(false);
    _arrow.transform.position = transform.position + Vector3.up * 1.6f;
    Vector3 shotDirection = _entity.transform.position - transform.position;
    shotDirection.y = 0.0f;
    float shotDistance = shotDirection.magnitude;
    _arrow.transform.LookAt(_entity.transform, Vector3.up);
    _arrow.transform.Rotate(Vector3.up, 90.0f);
    // Travel takes about 0.2 seconds whatever the distance, because speed is five times the
    // unscaled offset.
    while ((_arrow.transform.position - transform.position).magnitude < shotDistance) {
      _arrow.transform.Translate(shotDirection * Time.deltaTime * 5.0f, Space.World);
      yield return null;
    }

    _arrow.transform.parent = _entity.ChestTransform;
    _arrow.transform.localPosition = Vector3.zero;

    StartCoroutine(attackEnemy(_entity,0));

    // The thrown dagger is destroyed at once on a Ghost; otherwise it stays in the chest for 3
    // seconds.
    if ((_entity as Ghost) == null) {
      yield return new WaitForSeconds(3.0f);
    }
    daggerInHand.SetActive(true);
    Destroy(_arrow);
    isAttacking = false;
  }

  protected override bool CreateSpecialAttack() {
    special = new ElfAssassinSpecialAttack();
    return true;
  }
}
