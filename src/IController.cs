/// <summary>
/// Connects a controller to a View and a Model, and lets it be initialized, enabled and disabled.
/// </summary>
public interface IController
{
	void setView(View _view);
	
	void setModel(Model _model);
	
	void initialize();
	void enable();
	void disable();
}
