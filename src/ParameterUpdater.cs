/*
 * Each frame while enabled, it copies up to four float fields into Animator parameters. Entry i of
 * floatParameters names the parameter for float{i}Parameter.
 */
using UnityEngine;

public class ParameterUpdater : MonoBehaviour
{
    public Animator anim;
    public string[] floatParameters;
    public float float0Parameter;
    public float float1Parameter;
    public float float2Parameter;
    public float float3Parameter;

    /// <summary>
    /// Toggling enabled is what starts and stops the per-frame Update below.
    /// </summary>
    void StartUpdate()
    {
        enabled = true;
    }

    void StopUpdate()
    {
        enabled = false;
    }

	void Update()
    {
        for(int i = 0; i < floatParameters.Length; i++)
        {
            // Empty or null names are skipped, so a slot can be left unused.
            if(string.IsNullOrEmpty(floatParameters[i]))
            {
                continue;
            }

            // Entries at index 4 or beyond match no case and are ignored.
            switch(i)
            {
            case 0:
                anim.SetFloat(floatParameters[i], float0Parameter);
                break;
            case 1:
                anim.SetFloat(floatParameters[i], float1Parameter);
                break;
            case 2:
                anim.SetFloat(floatParameters[i], float2Parameter);
                break;
            case 3:
                anim.SetFloat(floatParameters[i], float3Parameter);
                break;
            }
        }
	}
}
