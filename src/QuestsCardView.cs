/*
 * Quests tab view that adds nothing to the base View class.
 */
using UnityEngine;

public class QuestsCardView : View
{
}
