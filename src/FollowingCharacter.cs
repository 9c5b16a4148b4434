/*
 * Adds a board entity that uses only the base BoardEntity behaviour.
 */
using UnityEngine;

public class FollowingCharacter : BoardEntity {

}
