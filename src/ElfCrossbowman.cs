/*
 * Adds a crossbowman that differs only by its ElfCrossbowmanSpecialAttack special.
 */
using UnityEngine;

public class ElfCrossbowman : Crossbowman {

  protected override bool CreateSpecialAttack() {
    special = new ElfCrossbowmanSpecialAttack();
    return true;
  }
}
