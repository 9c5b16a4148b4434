/*
 * Runs the BoardHelper tests when the object awakes and reports the results to the Unity console.
 */
using UnityEngine;
using SharpUnit;

public class Unity3D_TestRunner : MonoBehaviour
{
    void Awake()
    {
        TestSuite suite = new TestSuite();
        suite.AddAll(new Test_BoardHelper());
        
        TestResult result = suite.Run(null);
        
        Unity3D_TestReporter reporter = new Unity3D_TestReporter();
        reporter.LogResults(result);
    }
}
