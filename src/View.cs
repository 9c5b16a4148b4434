/*
 * Abstract base for views: it stores the model given to setModel, and its three hooks are empty
 * and meant to be overridden.
 */
using UnityEngine;

public abstract class View: MonoBehaviour, IView
{
    protected Model model;
    #region IView implementation

    public void setModel(Model _model)
    {
        this.model = _model;
    }
    public virtual void refreshView()
    {
    }
    
    public virtual void initializeView()
    {
    }
    public virtual void disableView()
    {
    }
    #endregion
}
