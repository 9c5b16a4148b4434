/*
 * Declares a BoardEntity subtype that adds no members of its own.
 */
using UnityEngine;

public class Ann : BoardEntity
{
}
