/*
 * Quests tab model whose only state is a serialized template GameObject.
 */
using UnityEngine;

public class QuestsCardModel : Model
{
	[SerializeField]
	private GameObject exampleQuestObject;
}
