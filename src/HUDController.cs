using UnityEngine;
using System.Collections;

/// <summary>
/// The world map HUD: opens the character card from its button and the shop for shop triggers,
/// hiding itself meanwhile (the card and the shop bring it back when they close).
/// </summary>
public class HUDController : Controller
{
	[SerializeField]
	private ShopController shop;

	/// <summary>
	/// The shop opens a frame later, so the trigger can push the player out of its zone first.
	/// </summary>
	public void OpenShopAfterFrame(ShopDefinitions _definition)
	{
		StartCoroutine(openShop(_definition));
	}

	/// <summary>
	/// The shop object is activated before its definition is set, because ShopController joins its
	/// model in Awake; the items are drawn later, once the opening tween ends.
	/// </summary>
	private IEnumerator openShop(ShopDefinitions _definition)
	{
		yield return null;
		GameMaster.Instance.DisablePlayerController(false);
		shop.gameObject.SetActive(true);
		shop.SetDefinition(_definition);
		disable();
	}

	private void characterCard()
	{
		disable();
		GameGUIController.Instance.CharacterCardGUI.enable();
	}
}
