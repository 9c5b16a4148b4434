// Stand-in for SharpUnit's TestReporter (base of a reporter: logs a TestResult's summary and failures).
namespace SharpUnit
{
	public abstract class TestReporter
	{
		public TestResult Result { get; protected set; }

		public void LogResults(TestResult result)
		{
			Result = result;
			LogSummary();
			if (result == null)
				return;
			foreach (System.Exception failure in result.Failures)
				LogFailure(failure);
		}

		protected abstract void LogSummary();

		protected abstract void LogFailure(System.Exception error);
	}
}
