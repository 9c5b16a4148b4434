/*
 * Fills the hero tab from HeroCardModel and PlayerData: the portrait and localized name of the
 * player's class, a row of point nodes for each of attack, defence and magic, and numeric labels.
 * Each refreshView rebuilds the node arrays by looking up children named with a two-digit suffix,
 * then shows one node per point spent. When stat points remain, it moves the matching plus button
 * onto the first empty node.
 */
using UnityEngine;

public class HeroCardView : View
{
    [SerializeField]
    private UILabel levelLabel;

    [SerializeField]
    private UILabel xpLabel;

    [SerializeField]
    private UILabel healthLabel;

    [SerializeField]
    private UILabel leadershipLabel;

    [SerializeField]
    private GameObject attackPoints;

    /// <summary>
    /// Rebuilt on every refresh with one entry per possible point; entries whose child is missing
    /// stay null.
    /// </summary>
    private GameObject[] attackPointNodes;

    [SerializeField]
    private GameObject defencePoints;

    private GameObject[] defencePointNodes;

    [SerializeField]
    private GameObject magicPoints;

    private GameObject[] magicPointNodes;


    [SerializeField]
    private UILabel defenseLabel;

    [SerializeField]
    private UILabel magicLabel;

    [SerializeField]
    private UILabel statPointsLabel;

    [SerializeField]
    private UISprite statPointsSprite;

    [SerializeField]
    private UILabel hpLabel;

    [SerializeField]
    private UILabel manaLabel;

    [SerializeField]
    private UILabel goldLabel;

    [SerializeField]
    private GameObject magicPlusObject;

    [SerializeField]
    private GameObject attackPlusObject;

    [SerializeField]
    private GameObject defensePlusObject;

    [SerializeField]
    private GameObject statPointsObject;


    [SerializeField]
    private UISprite [] heroPortrait;

    [SerializeField]
    private UILabel heroNameLabel;

    [SerializeField]
    private string [] heroNames;
	

    private HeroCardModel heroModel;

    public override void initializeView()
    {
        heroModel = (HeroCardModel)this.model;
         refreshView();
    }

    public override void refreshView()
    {
	    PlayerMage mage = GameMaster.Instance.Player.GetComponent<PlayerMage>();
	    // Portrait index 1 is the fallback; a PlayerPaladin uses 0 and a PlayerElfMage uses 2, and
	    // the same index picks the hero name key.
	    int portraitNumber = 1;
	    if(mage is PlayerPaladin)
		    portraitNumber = 0;
	    else if(mage is PlayerElfMage)
		    portraitNumber = 2;
	    // Exactly the portrait at that index is active; every other one is switched off.
	    for(int i=0; i < heroPortrait.Length; i++)
	    {
		    if(i == portraitNumber)
			    heroPortrait[i].gameObject.SetActive(true);
		    else
			    heroPortrait[i].gameObject.SetActive(false);
	    }

	    string newHeroName = heroNames[portraitNumber];
	    // The name entry holds a key that LanguageManager turns into the shown text.
	    heroNameLabel.text = LanguageManager.Instance.getValue(newHeroName);

        // attack slots
        attackPointNodes = new GameObject[LevelUpSettings.Instance.MaxAttackPoints];
        // The plus button is hidden first, so it stays off when every slot is filled and no empty
        // slot moves it.
        attackPlusObject.SetActive(false);
        string nodeName = string.Empty;
        for (int i = 1; i <= attackPointNodes.Length; i++)
        {
            // Children are named attackPoint_01, attackPoint_02 and so on, since {1:00} pads the
            // counter to two digits.
            nodeName = string.Format("{0}{1:00}", "attackPoint_", i);
            Transform node = attackPoints.transform.FindChild(nodeName);
            if (null != node)
            {
                attackPointNodes[i - 1] = node.gameObject;

                bool attackPointObject = (i <= heroModel.Attack);
                node.gameObject.SetActive(attackPointObject);
                // Only the first empty node, where i equals Attack + 1, receives the plus button.
                // With Attack 3, nodes 1 to 3 show and nodes 4 onward hide, and the button sits on
                // node 4 if StatPoints is above zero.
                if (!attackPointObject && i <= heroModel.Attack + 1)
                {
                    bool statActive = (heroModel.StatPoints > 0);
                    attackPlusObject.SetActive(statActive);
                    attackPlusObject.transform.position = node.transform.position;
                }
            
            }
            else
            {
                Debug.Log("Upss");
            }
        }

        // defence slots
        defencePointNodes = new GameObject[LevelUpSettings.Instance.MaxDefencePoints];
        defensePlusObject.SetActive(false);
        nodeName = string.Empty;
        // Unlike the attack loop, this one also stops when no defence container is assigned.
        for (int i = 1; i <= defencePointNodes.Length && null != defencePoints; i++)
        {
           
            nodeName = string.Format("{0}{1:00}", "defencePoint_", i);
            Transform node = defencePoints.transform.FindChild(nodeName);
            if (null != node)
            {
                defencePointNodes[i - 1] = node.gameObject;

                // Same rule as attack: a node shows when i is at most Defense, and the plus button
                // goes on node Defense + 1.
                bool attackPointObject = (i <= heroModel.Defense);
                node.gameObject.SetActive(attackPointObject);
                if (!attackPointObject && i <= heroModel.Defense + 1)
                {
                    bool statActive = (heroModel.StatPoints > 0);
                    defensePlusObject.SetActive(statActive);
                    defensePlusObject.transform.position = node.transform.position;
                }
            }
            else
            {
                Debug.Log("Upss");
            }

        }

        // magic slots
        magicPointNodes = new GameObject[LevelUpSettings.Instance.MaxMagicPoints];
        magicPlusObject.SetActive(false);
        nodeName = string.Empty;
        for (int i = 1; i <= magicPointNodes.Length && null != magicPoints; i++)
        {

            
            nodeName = string.Format("{0}{1:00}", "magicPoint_", i);
            Transform node = magicPoints.transform.FindChild(nodeName);
            if (null != node)
            {
                magicPointNodes[i - 1] = node.gameObject;

                bool attackPointObject = (i <= heroModel.Magic);
                node.gameObject.SetActive(attackPointObject);

                // Magic follows the same rule, with the plus button on node Magic + 1.
                if (!attackPointObject && i <= heroModel.Magic + 1)
                {
                    bool statActive = (heroModel.StatPoints > 0);
                    magicPlusObject.SetActive(statActive);
                    magicPlusObject.transform.position = node.transform.position;
                }
            }
            else
            {
                Debug.Log("Upss");
            }

        }


        // label & sprites
        RefreshLabels();
    }

    private void RefreshLabels()
    {
        // Each label reads PlayerData directly rather than going through the model's properties.
        RefreshHPLabel();
        
        RefreshManaLabel();
        RefreshXPLabel();
        RefreshStatPointsLabel();
        
        RefreshLevelLabel();
    }
   
    private void RefreshHPLabel()
    {
        hpLabel.text = LevelUpSettings.Instance.getHP(PlayerData.Instance.Stats.HealthLevel).ToString();
    }

    private void RefreshManaLabel()
    {
        manaLabel.text = LevelUpSettings.Instance.getMP(PlayerData.Instance.Stats.MagicLevel).ToString();
    }

    private void RefreshXPLabel()
    {
        // Below the level cap the label shows current over next-level XP, such as 120/300; at the
        // cap it shows only the XP figure for MaxLevel.
        if (PlayerData.Instance.Stats.Level < PlayerData.Instance.MaxLevel)
        {
            xpLabel.text = PlayerData.Instance.Stats.XP.ToString() + "/" +  LevelUpSettings.Instance.getNextLevelXP(PlayerData.Instance.Stats.Level + 1);
        }
        else
        {
            xpLabel.text = LevelUpSettings.Instance.getNextLevelXP(PlayerData.Instance.MaxLevel).ToString();
        }
    }

    private void RefreshStatPointsLabel()
    {
        statPointsLabel.text = PlayerData.Instance.Stats.CurrentStatPoints.ToString();
    }

    private void RefreshLevelLabel()
    {
        levelLabel.text = PlayerData.Instance.Stats.Level.ToString();
    }

	
}
