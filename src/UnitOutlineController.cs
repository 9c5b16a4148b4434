/*
 * Turns a unit outline on or off by setting a named float on a material to outlineRange or 0;
 * every renderer using that material is affected.
 */
using UnityEngine;

[RequireComponent(typeof(BoardEntity))]
public class UnitOutlineController : MonoBehaviour
{
    private BoardEntity _this;

    public Material materialWithOutline;
    public string propertyName = "_Outline";

    public float outlineRange = 0.02f;

	// Use this for initialization
	private void Start ()
    {
        _this = GetComponent<BoardEntity>();
	}
	
    private void OutlineSwitch(bool turnOn)
    {
        // Materials without the property are left untouched.
        bool t = materialWithOutline.HasProperty(propertyName);
        if(t)
        {
            materialWithOutline.SetFloat(propertyName, turnOn ? outlineRange : 0f);
        }
    }
}
