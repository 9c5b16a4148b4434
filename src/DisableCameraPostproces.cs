using UnityEngine;
using System.Collections.Generic;

public class DisableCameraPostproces : MonoBehaviour
{
    [SerializeField] List<string> componentNameToDisable = new List<string>()
    {
        "AntialiasingAsPostEffect",
        "ContrastStretchEffect",
        "GlowEffect"
    };

	void Awake()
    {
        // Nothing is removed when no QualityProfiler exists or quality is not Low_Quality. Otherwise
        // each listed component found on this object is destroyed by its type name. Names with no
        // matching component are ignored.
        if(QualityProfiler.Instance == null || QualityProfiler.Instance.CurrentQuality != QualityProfiler.QualityLevel.Low_Quality)
        {
            return;
        }

        foreach(string componentName in componentNameToDisable)
        {
            Component component = gameObject.GetComponent(componentName);
            if(component != null)
            {
                Destroy(component);
            }
        }
	}
}
