/*
 * Implements a board unit's battle behaviour: allegiance tests, taking damage and healing, dying
 * and resurrection, attack timing, special-attack gating, AI strength scoring and on-board
 * placement and rotation. Outside code sets up a unit in this order: initialize adds the effects
 * component, then updateEntityProperties loads stats for the concrete type. An attack rotates the
 * unit, plays its animation and starts the attackEnemy coroutine. After the hit delay, that
 * coroutine calls the target's performHit, which updates HP, shows popups and messages, and may
 * kill the unit. Subclasses override CreateSpecialAttack and the attack or death methods to change
 * this flow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityExtentions;
using Weldedex.Achievements;

public abstract class BoardEntity : Entity {
  /// <summary>
  /// Each event is raised with this entity as the sender, through the Notify methods at the end of
  /// the class.
  /// </summary>
  public delegate void ActionEvent(object sender);
  public event ActionEvent WhenPerformingAttack;
  public event ActionEvent WhenPerformingDeath;
  public event ActionEvent WhenBeingHit;

  protected UnitProperties properties;
  protected EntityEffects effects;
  protected IEntitySpecialAttack special;

  protected AIGoal aiGoal;
  /// <summary>
  /// Set by BlockSpecial, which stops CanUseSpecial from returning true even when every other
  /// condition holds.
  /// </summary>
  protected bool blockSpecial = false;
  protected bool isMoving = false;
  protected bool isAttacking = false;
  protected bool alive = true;

  private static readonly string UnitHealedKey = "UnitHealed";
  private static readonly string UnitDamageRecivedKey = "UnitDamageRecived";
  private static readonly string EnemyKey = "Enemy";
  private static readonly string BattleMessageBaseKey = "Battle_Message_";
  private static readonly string BattleMessageHitBaseKey = "Battle_Message_Hit_";

  private static string PLAYER_UNIT = "PlayerUnit";
  private static string ENEMY_UNIT = "EnemyUnit";

  [SerializeField]
  protected EntityMark selectionMark;
  [SerializeField]
  protected Transform chestTransform;
  [SerializeField]
  private HPChangeBillboard hpBillboardSource;
  private Transform _popupPosition;
  /// <summary>
  /// Target of the most recent attackEnemy call, kept so PlayHitMessageSound can attach the sound
  /// to it.
  /// </summary>
  private BoardEntity actualEnemy;
  public IEntitySpecialAttack Special {
    get {
      return special;
    }
  }

  public UnitProperties Properties {
    get {
      return properties;
    }
  }

  public Transform ChestTransform {
    get {
      return chestTransform;
    }
  }

  public EntityEffects Effects {
    get {
      return effects;
    }
  }

  public EntityMark SelectionMark {
    get {
      return selectionMark;
    }
  }

  public AIGoal AiGoal {
    get {
      return aiGoal;
    }
    set {
      aiGoal = value;
    }
  }

  /// <summary>
  /// Falls back to the unit's own transform when setPopupPosition found no head child.
  /// </summary>
  public Transform TextPopPosition {
    get {
      if (null == _popupPosition) {
        return transform;
      }
      return _popupPosition;
    }
  }

  /// <summary>
  /// With the language lookups in place this gives text like "Name, -  attack:5, deffence:3,
  /// hp:20", using BaseHP rather than current HP.
  /// </summary>
  public string GetEntityDescription() {
    string _nameString = LanguageManager.Instance.getValue(properties.Type.ToString());
    string _attackString = LanguageManager.Instance.getValue("attack");
    string _deffString = LanguageManager.Instance.getValue("deffence");
    string _hpString = LanguageManager.Instance.getValue("hp");

    string _value = string.Format("{0}, -  {1}:{2}, {3}:{4}, {5}:{6}", _nameString, _attackString, properties.AttackPoints, _deffString, properties.DefensePoints, _hpString, properties.BaseHP);
    return _value;
  }

  /// <summary>
  /// Returns false when a special already exists; otherwise the subclass's CreateSpecialAttack
  /// decides, and the base version returns false.
  /// </summary>
  public bool UseSpecial() {
    if (special != null) {
      return false;
    }
    return CreateSpecialAttack();
  }
  /// <summary>
  /// Any QTE turn action on the properties means PerformTurnActions replaces the unit's usual turn.
  /// </summary>
  public bool IsTurnActionOverriding() {
    return properties.GetQTETurnActions().Count > 0 ? true : false;
  }

  public void PerformTurnActions() {
    List<ITurnAction> _turnActions = properties.GetQTETurnActions();
    foreach (ITurnAction _turnAction in _turnActions) {
      _turnAction.PerformTurnActions(this);
    }
  }

  public void UpdateSpecialResults() {
    properties.UpdateQTEBonuses();
  }

  public void BlockSpecial() {
    blockSpecial = true;
  }

  public void UnblockSpecial() {
    blockSpecial = false;
  }

  /// <summary>
  /// A special is allowed only when it is unblocked, none is active yet, and the attack level
  /// qualifies.
  /// </summary>
  public bool CanUseSpecial() {
    if (!blockSpecial && special == null && properties.IsAttackLevelValidForSpecial()) {
      return true;
    } else {
      return false;
    }
  }

    

  public bool IsUsingSpecial() {
    if (special != null && special.IsInSpecial()) {
      return true;
    } else {
      return false;
    }
  }

  public virtual bool IsHidding() {
    return false;
  }

  /// <summary>
  /// Stack value plus HP, plus weighted move and attack points, plus a flat bonus for flying units.
  /// For example, UnitValue 10 with 5 stacked units and HP 30 gives 80 before the AISettings terms
  /// are added.
  /// </summary>
  public virtual float getAiStrength() {
    float _val = properties.UnitValue * properties.getCurrentStackedUnits() + properties.HP;
    _val += properties.MovePoints * AISettings.Instance.unitMovePointsMultiplier;
    _val += properties.AttackPoints * AISettings.Instance.unitAttackPointsMultiplier * properties.getCurrentStackedUnits();

    if (properties.MovementProperties.MovementType == EntityMovementType.FLYING) {
      _val += AISettings.Instance.flyingUnitBonus;
    }
    return _val;
  }
    
  public Mage GetMageOfEntity() {
    if (isPlayerUnit()) {
      return BattleMaster.Instance.UnitsController.getPlayerMage();
    } else if (isEnemyUnit()) {
      return BattleMaster.Instance.UnitsController.getEnemyMage();
    } else {
      return null;
    }
  }

  /// <summary>
  /// The tag check or the player flag is enough, so the player's own entity counts as player side
  /// without the PlayerUnit tag.
  /// </summary>
  public bool isPlayerSide() {
    if (this.gameObject.tag == PLAYER_UNIT || player) {
      return true;
    }
    return false;
  }
    
  /// <summary>
  /// An EnemyMage counts as enemy side even without the EnemyUnit tag.
  /// </summary>
  public bool isEnemySide() {
    if (this.gameObject.tag == ENEMY_UNIT || (this as EnemyMage) != null) {
      return true;
    }
    return false;
  }

  public bool isPlayerUnit() {
    if (this.gameObject.tag == PLAYER_UNIT) {
      return true;
    }
    return false;
  }

  public bool isEnemyUnit() {
    if (this.gameObject.tag == ENEMY_UNIT) {
      return true;
    }
    return false;
  }

  public bool isEnemyUnitMage() {
    EnemyMage _enemyMage = this as EnemyMage;
    if (_enemyMage == null) {
      return false;
    }
    return true;
  }

  /// <summary>
  /// Units on opposite sides are always foes. Units on the same side, or with no side, become foes
  /// when either one is under the puppet spell or in panic.
  /// </summary>
  public bool isFoeOf(BoardEntity _other) {
    bool _returnValue = true;
    if (_other.isPlayerSide() && isEnemySide() || isPlayerSide() && _other.isEnemySide()) {
      _returnValue = true;
    } else {
      _returnValue = false;
      if (_other.Effects.hasEffect(EffectsDatabase.PUPPET_SPELL) || Effects.hasEffect(EffectsDatabase.PUPPET_SPELL) || _other.Properties.IsUnderPanic() || Properties.IsUnderPanic()) {
        _returnValue = true;
      }
    }
    return _returnValue;
  }

  /// <summary>
  /// Each unit under puppet or panic flips the result once. Two same-side units that are both
  /// puppeted flip twice and end up allied again.
  /// </summary>
  public bool isAllyOf(BoardEntity _other) {
    bool _returnValue = true;

    if (_other.isPlayerSide() && isPlayerSide() || isEnemySide() && _other.isEnemySide()) {
      _returnValue = true;
    } else {
      _returnValue = false;
    }

    if (_other.Effects.hasEffect(EffectsDatabase.PUPPET_SPELL) || _other.properties.IsUnderPanic()) {
      _returnValue = !_returnValue;
    }
    if (Effects.hasEffect(EffectsDatabase.PUPPET_SPELL) || properties.IsUnderPanic()) {
      _returnValue = !_returnValue;
    }

    return _returnValue;
  }

  public bool isAlive() {
    return alive;
  }

  public bool IsMoving() {
    return isMoving;
  }

  public bool IsAttacking() {
    return isAttacking;
  }

  /// <summary>
  /// When HP drops to zero or below, every unit stacked before the hit counts as dead; otherwise
  /// only the drop in stack size counts. A hit of 0 shows no popup and plays no hit animation.
  /// </summary>
  public virtual void performHit(int _hitHP) {
    int _stackBeforeHit = properties.getCurrentStackedUnits();
    int _unitsDied = 0;

    properties.changeHP(-_hitHP);

    if (_hitHP != 0) {
      createHPBillboard(-_hitHP);
    }

    Debug.Log(name + " hit with " + _hitHP + " hp. Current HP: " + properties.HP);

    if (properties.HP <= 0) {
      performDeath();
      _unitsDied = _stackBeforeHit;
      NotifyThatIsPerformingDeath();

      // If the dying unit owns the current turn, the battle state machine is told to skip the
      // action after 3 seconds.
      if (BattleMaster.Instance.UnitsController.getCurrentUnit() == properties.Owner) {
        BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 3.0f);
      }
    } else if (_hitHP != 0) {
      animationController.playAnimationOnce(EntityAnimation.HIT, 0.0f, false);
      _unitsDied = _stackBeforeHit - properties.getCurrentStackedUnits();
      NotifyThatIsBeingHit();
    }

    GameGUIController.Instance.BattleGUI.setMessage(string.Format(LanguageManager.Instance.getValue(UnitDamageRecivedKey), string.Empty
                                                         , LanguageManager.Instance.getValue(properties.NameKey),
                                                         _hitHP, _unitsDied));

    // Owner is this entity, set in updateEntityProperties, so the stats grow whenever an
    // enemy-side unit is hit.
    if (properties.Owner.isEnemySide()) {
      AchievementManager.Instance.AddValueToStats(AchievementKeys.Kill_At_Least_1000_Enemy_Units, _unitsDied);
      AchievementManager.Instance.AddValueToStats(AchievementKeys.Kill_At_Least_2500_Enemy_Units, _unitsDied);
      AchievementManager.Instance.SetLargerStatsValue(AchievementKeys.Deal_Damage_More_Than_300, _hitHP);
      AchievementManager.Instance.SetLargerStatsValue(AchievementKeys.Deal_Damage_More_Than_500, _hitHP);
    }
  }

  /// <summary>
  /// The popup and message show the HP actually gained, measured before and after changeHP, not the
  /// requested _healHP.
  /// </summary>
  public virtual void performHeal(int _healHP) {
    int _hp = properties.HP;
    properties.changeHP(_healHP);
    _hp = properties.HP - _hp;
    createHPBillboard(_hp);

    GameGUIController.Instance.BattleGUI.setMessage(string.Format(LanguageManager.Instance.getValue(UnitHealedKey), string.Empty,
                                                      LanguageManager.Instance.getValue(properties.Name), _hp));
    animationController.playAnimationOnce(EntityAnimation.HEAL, 0.0f, false);
  }

  /// <summary>
  /// Effects are cleared and HP is forced to zero so that a unit killed directly ends in the same
  /// state as one killed by damage. Disable(false) then frees its board nodes.
  /// </summary>
  public virtual void performDeath() {
    effects.removeAllEffects();
    if (properties.HP > 0) {
      properties.changeHP(-properties.HP);
    }
    alive = false;
    animationController.playAnimationOnce(EntityAnimation.DEATH, 0.0f, false);
    Disable(false);
  }

  /// <summary>
  /// Without a target, the unit turns toward the board centre, size / 2. The damage coroutine waits
  /// AttackHitTimeDelay so the hit lands partway through the attack animation.
  /// </summary>
  public virtual void performAttack(BoardEntity _entity = null) {
    if (_entity != null && _entity.properties != null) {
      rotateToTile(_entity.properties.BoardPosition);
    } else {
      rotateToTile(BattleSettings.Instance.size / 2.0f);
    }
    animationController.playAnimationOnce(EntityAnimation.ATTACK, 0.0f, false);
    if (_entity != null && isFoeOf(_entity)) {
      StartCoroutine(attackEnemy(_entity, animationController.AnimationTimes.AttackHitTimeDelay));
      NotifyThatIsPerformingAttack();
    }
  }

  /// <summary>
  /// The unit is re-enabled before its HP is restored. The popup shows the HP difference, and the
  /// animation is reset so the death pose is cleared.
  /// </summary>
  public virtual void Resurect(int hp, int maxStack) {
    alive = true;
    Enable();

    int _hp = properties.HP;
    properties.restoreHpAndUnits(hp, maxStack);
    _hp = properties.HP - _hp;
    createHPBillboard(_hp);

    GameGUIController.Instance.BattleGUI.setMessage(string.Format(LanguageManager.Instance.getValue(UnitHealedKey), string.Empty,
                                                                  LanguageManager.Instance.getValue(properties.Name), _hp));
    animationController.resetAnimationToDefault();
  }

  public virtual void preUpdateTurn() { }

  public void adjustFinalRotation() {
    // Player units end facing +x and enemy units face -x.
    Vector3 _rotationForEnemyInPast = Vector3.right;
    if (isEnemyUnit()) {
      _rotationForEnemyInPast = Vector3.left;
    }
    StartCoroutine(adjustRotation(_rotationForEnemyInPast));
  }

  public override void Enable() {
    base.Enable();
    characterController.enabled = true;
    mesh.collider.enabled = true;
  }

  /// <summary>
  /// Effects are always removed. Board nodes are released and the field hidden unless
  /// leaveBoardNodesAlone is true, while the base call always receives false.
  /// </summary>
  public override void Disable(bool leaveBoardNodesAlone = false) {
    base.Disable(false);
    characterController.enabled = false;
    mesh.collider.enabled = false;
    effects.removeAllEffects();
    if (!leaveBoardNodesAlone) {
      BoardField.Instance.ReleaseNodes(properties.BoardPosition, properties.BoardSize, true);
      BoardField.Instance.HideField(properties.BoardPosition, properties.BoardSize);
    }
  }

  /// <summary>
  /// Moving the mesh to layer 0 or layer 10 is how selection is switched off or on.
  /// </summary>
  public void disableSelection() {
    mesh.layer = 0;
  }

  public void enableSelection() {
    mesh.layer = 10;
  }

  public override void Move(Vector3 _moveDelta) {
    if (!canMove) {
      return;
    }

    // Small deltas of 0.1 or less count as standing still for isMoving.
    if (_moveDelta.magnitude > 0.1f) {
      isMoving = true;
    } else {
      isMoving = false;
    }

    if (characterController != null) {
      // The delta is scaled by MaxVelocity from the movement properties set in
      // updateMovementSettings.
      characterController.Move(_moveDelta * movementProperties.MaxVelocity);
    }

    if (null != animationController) {
      animationController.setMovementVelocity(characterController.velocity.magnitude);
    } else {
      Debug.LogError(name + " nie posiada animationController-a!");
    }
    moveDelta = _moveDelta;
    updateMesh();
  }

  public void rotateToTile(Vector2 _tile) {
    if (mesh != null) {
      Vector3 _worldTilePosition = BoardHelper.GridToWorldPosition(_tile);
      StartCoroutine(adjustRotation(_worldTilePosition - mesh.transform.position));
    }
  }

  public void setTilePosition(Vector2 _tilePosition) {
    properties.updateBoardPosition(_tilePosition);
    transform.position = BoardHelper.GridToWorldPosition(_tilePosition);
  }

  /// <summary>
  /// Centres multi-tile units: BoardSize (2,2) gives (-0.5, 0, -0.5) and (3,2) gives (-1.0, 0,
  /// -0.5). One-tile units get no offset.
  /// </summary>
  public Vector3 getPivotOffset() {
    if (properties.BoardSize == Vector2.one) {
      return Vector3.zero;
    }

    Vector3 _modOffset = Vector3.zero;
    _modOffset -= new Vector3((properties.BoardSize.x * 0.5f) - 0.5f, 0.0f, (properties.BoardSize.y * 0.5f) - 0.5f);
    return _modOffset;
  }

  /// <summary>
  /// Disabling every unit also releases its board nodes, unless leaveBoardNodesAlone is passed.
  /// </summary>
  public static void AllFreezePosition(bool leaveBoardNodesAlone = false) {
    List<BoardEntity> _units = BattleMaster.Instance.UnitsController.getAllUnits();
    foreach (BoardEntity _unit in _units) {
      _unit.Disable(leaveBoardNodesAlone);
    }
  }

  public static void AllUnFreezePosition() {
    List<BoardEntity> _units = BattleMaster.Instance.UnitsController.getAllUnits();
    foreach (BoardEntity _unit in _units) {
      _unit.Enable();
    }
  }

  /// <summary>
  /// Properties are rebuilt from UnitSettings using the runtime type name. The owner is set before
  /// mage bonuses are applied, and movement settings are refreshed last so they reflect the new
  /// properties.
  /// </summary>
  public virtual void updateEntityProperties(MageProperties _mageProperties) {
    properties = new UnitProperties(UnitSettings.Instance.getUnitProperties(this.GetType().ToString()));
    properties.setOwner(this);
    updateMeshPosition();
    if (_mageProperties != null) {
      properties.applyBonusMageProperties(_mageProperties);
    }
    updateMovementSettings();
  }

  #region Protected methods

  protected virtual bool CreateSpecialAttack() {
    return false;
  }

  protected override void updateMovementSettings() {
    if (null != properties) {
      movementProperties = properties.MovementProperties;
    }
  }

  /// <summary>
  /// effects exists only after this runs, so calls to Disable, performDeath or the allegiance
  /// checks need it first.
  /// </summary>
  protected override void initialize() {
    base.initialize();
    effects = gameObject.AddComponent<EntityEffects>();
    updateMovementSettings();
    animationController.playAnimation(EntityAnimation.IDLE);
    setPopupPosition();
  }

  protected IEnumerator attackEnemy(BoardEntity _enemy, float delayTime = 0, float hpDowngradeMultiplier = 1f) {
    isAttacking = true;
    actualEnemy = _enemy;

    if (delayTime > 0.0f) {
      yield return new WaitForSeconds(delayTime);
    }
    // The hit-message handler is attached only around this one damage calculation, for units that
    // are neither the player nor an enemy mage, so it reacts to this attack alone.
    if (!IsPlayer() && !isEnemyUnitMage()) {
      BattleCalculator.onHitMessageType += ShowHitMessage;
    }
    // The cast truncates: a hit of 25 with multiplier 0.5 deals 12.
    _enemy.performHit((int)(BattleCalculator.GetHitHpForEntity(properties, _enemy.Properties) * hpDowngradeMultiplier));
    if (!IsPlayer() && !isEnemyUnitMage()) {
      BattleCalculator.onHitMessageType -= ShowHitMessage;
    }

    // Striking a same-side unit, such as under puppet or panic, lifts both conditions from the
    // target.
    if (this.isPlayerSide() == _enemy.isPlayerSide()) {
      _enemy.effects.removeAffectingEffect(EffectsDatabase.PUPPET_SPELL);
      _enemy.properties.RemovePanic();
    }
    isAttacking = false;
    yield break;
  }

  protected void ShowHitMessage(string type, Transform targetPosition) {
    // "NORMAL" and empty types show nothing. Other types look up a text key built from
    // BattleMessageHitBaseKey and the type.
    if (type != "NORMAL" && type != string.Empty) {
      string message = LanguageManager.Instance.getValue(BattleMessageHitBaseKey + type);
      TextPopperSpawner.Instance.Spawn(targetPosition, message, ColorsSettings.Instance.BoardUnits.BeingHitColor);
      PlayHitMessageSound(type);
    }
  }

  /// <summary>
  /// Depends on actualEnemy, which attackEnemy sets before the hit. Types other than CRITICAL, WEAK
  /// and MISS play no sound.
  /// </summary>
  protected void PlayHitMessageSound(string type) {
    if (type == "CRITICAL") {
      MasterAudio.PlaySound3DFollowTransform(SoundsSettings.Instance.CriticalAttackSound, actualEnemy.transform);
    } else if (type == "WEAK") {
      MasterAudio.PlaySound3DFollowTransform(SoundsSettings.Instance.WeakAttackSound, actualEnemy.transform);
    } else if (type == "MISS") {
      MasterAudio.PlaySound3DFollowTransform(SoundsSettings.Instance.MissAttackSound, actualEnemy.transform);
    }
  }

  /// <summary>
  /// Prefers a child containing "HeadNub", then one containing "Head". If neither exists, the
  /// position stays null.
  /// </summary>
  protected void setPopupPosition() {
    _popupPosition = transform.FindChildrenContaining("HeadNub");
    if (null == _popupPosition) {
      _popupPosition = transform.FindChildrenContaining("Head");
    }
  }

  #endregion

  #region Private methods
  /// <summary>
  /// Waits 2 seconds, sinks the object 1 unit per second until it is 3 units lower, then
  /// deactivates it.
  /// </summary>
  IEnumerator destroyMesh() {
    yield return new WaitForSeconds(2.0f);
    float _baseHeight = gameObject.transform.position.y;
    while (_baseHeight - gameObject.transform.position.y < 3.0f) {
      gameObject.transform.position -= Vector3.up * 1.0f * Time.deltaTime;
      yield return null;
    }
    gameObject.SetActive(false);
  }

  private void updateMeshPosition() {
    if (properties.BoardSize != Vector2.one) {
      float _dimW = properties.BoardSize.x;
      float _dimH = properties.BoardSize.y;
      mesh.transform.localPosition += new Vector3((_dimH * 0.5f) - 0.5f, 0.0f, -_dimW * 0.5f + 0.5f);
    }
  }

  /// <summary>
  /// Waits one frame, then eases the mesh toward the direction until the yaw is within 5 degrees. A
  /// zero direction exits at once.
  /// </summary>
  IEnumerator adjustRotation(Vector3 direction) {
    yield return null;
    while (direction != Vector3.zero && Mathf.Abs(Mathf.DeltaAngle(meshRotation.eulerAngles.y, Quaternion.LookRotation(direction).eulerAngles.y)) > 5.0f) {
      meshRotation = Quaternion.Lerp(meshRotation, Quaternion.LookRotation(direction), Time.deltaTime * movementProperties.RotationRate);
      mesh.transform.rotation = meshRotation;
      yield return null;
    }
  }

  /// <summary>
  /// Negative values show as "-5 HP" in the hit colour; zero or more show as "+5 HP" in the heal
  /// colour.
  /// </summary>
  private void createHPBillboard(int _hp) {
    if (_hp < 0) {
      TextPopperSpawner.Instance.Spawn(TextPopPosition, string.Format("{0} HP", _hp), ColorsSettings.Instance.BoardUnits.BeingHitColor);
    } else {
      TextPopperSpawner.Instance.Spawn(TextPopPosition, string.Format("+{0} HP", _hp), ColorsSettings.Instance.BoardUnits.BeingHealColor);
    }
  }

  /// <summary>
  /// Each Notify method invokes its event only when it has subscribers.
  /// </summary>
  protected void NotifyThatIsPerformingAttack() {
    if (WhenPerformingAttack != null) {
      WhenPerformingAttack.Invoke(this);
    }
  }

  protected void NotifyThatIsPerformingDeath() {
    if (WhenPerformingDeath != null) {
      WhenPerformingDeath.Invoke(this);
    }
  }
     
  protected void NotifyThatIsBeingHit() {
    if (WhenBeingHit != null) {
      WhenBeingHit.Invoke(this);
    }
  }
  #endregion
}
