using UnityEngine;

/// <summary>
/// Base of the GUI controllers: joins the Model and View found on its object (or under it) and
/// shows or hides its GUI by activating its object.
/// </summary>
public abstract class Controller : MonoBehaviour, IController
{
	protected Model model;
	protected View view;

	#region IController implementation
	public void setView(View _view)
	{
		view = _view;
	}

	public void setModel(Model _model)
	{
		model = _model;
	}

	public virtual void initialize()
	{
		setupModelAndView();
		model.initialize();
	}

	public virtual void enable()
	{
		gameObject.SetActive(true);
	}

	public virtual void disable()
	{
		gameObject.SetActive(false);
	}
	#endregion

	/// <summary>
	/// Finds the parts again on every call, so callers may run it on each OnEnable.
	/// </summary>
	public void setupModelAndView()
	{
		setModel(findPart<Model>());
		setView(findPart<View>());
		model.setView(view);
		view.setModel(model);
	}

	/// <summary>
	/// The part on this object, else the first one under it, inactive children included.
	/// </summary>
	private T findPart<T>() where T : Component
	{
		T part = GetComponent<T>();
		if (part == null)
		{
			part = gameObject.GetComponentsInChildren<T>(true)[0];
		}
		return part;
	}
}
