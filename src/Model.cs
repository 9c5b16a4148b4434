/*
 * Base model that holds a View reference. setView must be called before initialize; otherwise
 * initialize does nothing and the view is never set up.
 */
using UnityEngine;

public abstract class Model : MonoBehaviour, IModel
{
    #region public methods
    public virtual void viewChanged() {
    }
    public void setView(View _view) {
        view = _view;
    }
    #endregion
    
    #region protected fields
    protected View view;
    #endregion
    #region protected overridable methods
    public virtual void initialize() {
        if (view != null) {
            view.initializeView();
        }
    }
    #endregion
}
