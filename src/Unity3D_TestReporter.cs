/*
 * Sends SharpUnit results to the Unity console: the summary as a log, or a warning when there is
 * no result, and each failure as an error.
 */
using UnityEngine;
using System;
using SharpUnit;

public class Unity3D_TestReporter : TestReporter
{
	protected override void LogSummary()
	{
		if(Result == null)
		{
			Debug.LogWarning("No test results to report, did you add tests to the test suite?");
			return;
		}
		
		Debug.Log(Result.GetSummary());
	}
	
	protected override void LogFailure(Exception error)
	{
		if(error == null)
		{
			return;
		}
		
		string description = string.Empty;
		// Only an exact type match counts, so subclasses of TestException get an empty
		// description.
		if(typeof(TestException) == error.GetType())
		{
			TestException ex = error as TestException;
			description = ex.Description;
		}
		
		Debug.LogError(description + "\n" + error);
	}
}
