/// <summary>
/// Empty model for the second tutorial; it adds nothing to Model.
/// </summary>
public class Tutorial2Model : Model {

}
