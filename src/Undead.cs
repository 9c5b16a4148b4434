/*
 * Undead board entity that swaps between a regular model and a separate death model. On death it
 * clears effects, forces HP to 0, shows the death model and plays its animation. On resurrection
 * it restores the regular model and forces the Rise transition.
 */
using UnityEngine;

public class Undead : BoardEntity
{
    #region members

    [SerializeField]
    private GameObject deathModel;

    [SerializeField]
    private GameObject regularModel;

    #endregion

    [SerializeField]
    private Renderer regularModelMesh;

    [SerializeField]
    private Renderer[] deathModelPieces = new Renderer[0];

    public Undead()
    {
    }

    public override void performDeath()
    {
        effects.removeAllEffects();
        // A negative change of the full amount brings HP to exactly 0.
        if (properties.HP > 0)
            properties.changeHP(-properties.HP);

        this.alive = false;
        // The models are swapped only when both are assigned; Disable runs either way.
        if(this.deathModel != null && this.regularModel != null)
        {
            showDeadMesh();
        }
        Disable(false);
    }

    protected virtual void Awake()
    {
        base.Awake();
    }

    protected override void initialize()
    {
        base.initialize();
        // Renderers are cached here, including inactive children, because the death model is
        // normally inactive. The regular renderer is taken from the root or, failing that, from
        // its first child that has one.
        deathModelPieces = deathModel.GetComponentsInChildren<Renderer>(true);
        regularModelMesh = regularModel.GetComponent<Renderer>();
        if(null == regularModelMesh)
        {
            regularModelMesh = regularModel.GetComponentInChildren<Renderer>();
        }
    }

    protected override bool CreateSpecialAttack()
    {
        special = new SkeletonSpecialAttack();
        return true;
    }

    public override void Resurect(int hp, int maxStack)
    {
        base.Resurect(hp, maxStack); 
        animationController.resetAnimationToDefault();
        
        // The swap back happens only while the death model is showing; otherwise only the
        // animation reset applies.
        if(!regularModel.activeSelf)
        {
            // Before switching models set the probe anchor to the same as the regular model
            foreach(var rend in deathModelPieces)
            {
                rend.lightProbeAnchor = regularModelMesh.lightProbeAnchor;
            }
            deathModel.SetActive(false);
            regularModel.SetActive(true);
            animationController.ForceTransition("Rise");
        }        
    }

    private void showDeadMesh()
    {
        // Before switching models set the probe anchor to the same as the regular model
        foreach(var rend in deathModelPieces)
        {
            rend.lightProbeAnchor = regularModelMesh.lightProbeAnchor;
        }
        regularModel.SetActive(false); 
        this.deathModel.SetActive(true);
        deathModel.animation.Play();
    }
    
    private void OnEnable()
    {
    }
}
