/*
 * Spell subclass that adds no behaviour of its own.
 */
using UnityEngine;

public class PuppetSpell : Spell 
{
}
