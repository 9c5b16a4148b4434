/*
 * Base component for entity attributes. Awake finds the Entity on the same GameObject, and
 * subclasses override the empty activate and deactivate hooks.
 */
using UnityEngine;

public abstract class Attribute : MonoBehaviour, IAttribute
{
    protected Entity owner;

    protected Attribute()
    {

    }

    protected virtual void Awake()
    {
        // Subclasses that override Awake must call base.Awake, or owner stays null unless it is
        // set through Owner.
        owner = gameObject.GetComponent<Entity>();
    }

    public virtual void activate() { }
    public virtual void deactivate() { }

    public Entity Owner
    {
        set { owner = value; }
        get { return owner; }
    }
}
