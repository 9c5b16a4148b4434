/*
 * Adds a ranged unit that fires arrow objects at one or several targets and deals damage only when
 * an arrow arrives. Its damage can be scaled by HpDowngradeMultiplier. FreeArrow flies a purely
 * visual arrow in a given direction.
 */
using System.Collections;
using UnityEngine;

public class Crossbowman : BoardEntity {
  [SerializeField]
  private GameObject arrow;

  /// <summary>
  /// Passed to attackEnemy for each arrow, so 0.5 halves every arrow's damage before truncation.
  /// </summary>
  protected float hpDowngradeMultiplier = 1.0f;

  public float HpDowngradeMultiplier {
    get {
      return hpDowngradeMultiplier;
    }
    set {
      hpDowngradeMultiplier = value;
    }
  }

  /// <summary>
  /// Turns toward the first target and plays one attack animation, then fires one arrow per target.
  /// It does not check isFoeOf and raises no attack event.
  /// </summary>
  public void PerformMultipleAttack(System.Collections.Generic.List<BoardEntity> _entities) {
    if (_entities.Count > 0) {
      rotateToTile(_entities[0].Properties.BoardPosition);
    } else {
      rotateToTile(BattleSettings.Instance.size / 2.0f);
    }
    animationController.playAnimationOnce(EntityAnimation.ATTACK, 0.0f, false);
    for (int _i = 0; _i < _entities.Count; ++_i) {
      StartCoroutine(shotArrow(_entities[_i]));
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
      StartCoroutine(shotArrow(_entity));
      NotifyThatIsPerformingAttack();
    }
  }

  /// <summary>
  /// Raises the attack event although the arrow deals no damage.
  /// </summary>
  public void ShotFreeArrow(Vector3 direction, Transform lookAt) {
    StartCoroutine(FreeArrow(direction, lookAt));
    NotifyThatIsPerformingAttack();
  }

  private IEnumerator FreeArrow(Vector3 direction, Transform lookAt) {
    GameObject _arrow = (GameObject)Instantiate(arrow);
    yield return new WaitForSeconds(animationController.AnimationTimes.AttackHitTimeDelay);
    _arrow.transform.position = transform.position + Vector3.up * 1.6f;
    direction.y = 0.0f;
    float shotDistance = direction.magnitude;
    _arrow.transform.LookAt(lookAt, Vector3.up);
    _arrow.transform.Rotate(Vector3.up, 90.0f);
    // The arrow moves at five times the un-normalised direction per second, so any shot covers its
    // distance in about 0.2 seconds.
    while ((_arrow.transform.position - transform.position).magnitude < shotDistance) {
      _arrow.transform.Translate(direction * Time.deltaTime * 5.0f, Space.World);
      yield return null;
    }
    Destroy(_arrow);
  }

  private IEnumerator shotArrow(BoardEntity _entity) {
    isAttacking = true;
    GameObject _arrow = (GameObject)Instantiate(arrow);
    yield return new WaitForSeconds(animationController.AnimationTimes.AttackHitTimeDelay);
    _arrow.transform.position = transform.position + Vector3.up * 1.6f;
    Vector3 shotDirection = _entity.transform.position - transform.position;
    shotDirection.y = 0.0f;
    float shotDistance = shotDirection.magnitude;
    _arrow.transform.LookAt(_entity.transform, Vector3.up);
    _arrow.transform.Rotate(Vector3.up, 90.0f);
    while ((_arrow.transform.position - transform.position).magnitude < shotDistance) {
      _arrow.transform.Translate(shotDirection * Time.deltaTime * 5.0f, Space.World);
      yield return null;
    }

    // The arrow is attached to the target's chest before damage is dealt, so it stays visible in
    // the hit unit.
    _arrow.transform.parent = _entity.ChestTransform;
    _arrow.transform.localPosition = Vector3.zero;

    // Zero delay, because the arrow flight already served as the hit delay.
    StartCoroutine(attackEnemy(_entity,0.0f,hpDowngradeMultiplier));

    // Against a Ghost the arrow is removed at once; otherwise it stays for 3 seconds.
    if ((_entity as Ghost) == null) {
      yield return new WaitForSeconds(3.0f);
    }
    Destroy(_arrow);
    isAttacking = false;
  }

  protected override bool CreateSpecialAttack() {
    special = new CrossbowmanSpecialAttack();
    return true;
  }
}
