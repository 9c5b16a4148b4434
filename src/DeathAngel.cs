/*
 * Adds a unit whose only addition is the DeathAngelSpecialAttack special.
 */
using UnityEngine;

public class DeathAngel : BoardEntity {

  protected override bool CreateSpecialAttack() {
    special = new DeathAngelSpecialAttack();
    return true;
  }
}
