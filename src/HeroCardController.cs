/*
 * Lets number keys spend stat points on the hero tab: keys 0, 1 and 2 add magic, attack and
 * defense through HeroCardModel, whose addStat saves the data and refreshes the view.
 */
using UnityEngine;

public class HeroCardController : Controller
{
    private HeroCardModel heroCardModel;

    private void OnEnable()
    {
        // On each enable the model and view are set up, then the model is initialized and cached
        // for the key handlers.
        this.setupModelAndView();

        this.model.initialize();
 
        heroCardModel = (HeroCardModel)model;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            Debug.Log("Wcisnieto 0");
            Debug.LogError("Wcisnieto 0");
            magicPlus();
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Debug.Log("Wcisnieto 1");
            Debug.LogError("Wcisnieto 1");
            attackPlus();
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Debug.Log("Wcisnieto 2");
            Debug.LogError("Wcisnieto 2");
            defensePlus();
        }




    }

    private void magicPlus()
    {
        heroCardModel.addStat(HeroCardModel.MageStat.MAGIC);
    }

    private void attackPlus()
    {
        heroCardModel.addStat(HeroCardModel.MageStat.ATTACK);

    }

    private void defensePlus()
    {
        heroCardModel.addStat(HeroCardModel.MageStat.DEFENSE);
    }

    private void resetStatPoints()
    {
        heroCardModel.resetStatPoints();
    }
}
