/*
 * A card that exposes its CardData and offers a call that may activate it for a Mage.
 */
using UnityEngine;

public interface ICard
{
	CardData CardData	{ get; }
	
	void activateCardIfFixed(Mage _mage);
}
