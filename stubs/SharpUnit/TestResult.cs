// Stand-in for SharpUnit's TestResult (how many tests ran, which failed and why).
using System.Collections.Generic;

namespace SharpUnit
{
	public class TestResult
	{
		private readonly List<System.Exception> failures = new List<System.Exception>();

		public int RunCount { get; private set; }
		public int FailedCount { get { return failures.Count; } }
		public List<System.Exception> Failures { get { return failures; } }

		public void TestStarted()
		{
			RunCount++;
		}

		public void TestFailed(System.Exception error)
		{
			failures.Add(error);
		}

		public string GetSummary()
		{
			return RunCount + " tests run, " + FailedCount + " failed";
		}
	}
}
