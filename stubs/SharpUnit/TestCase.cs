// Stand-in for SharpUnit's TestCase (base of a test class; its [UnitTest] methods are run by a TestSuite).
namespace SharpUnit
{
	public abstract class TestCase
	{
		/// <summary>Called before each test method.</summary>
		public virtual void SetUp()
		{
		}

		/// <summary>Called after each test method, whether it passed or not.</summary>
		public virtual void TearDown()
		{
		}

		/// <summary>Runs one test method of this case and records it in result.</summary>
		internal void Run(System.Reflection.MethodInfo method, TestResult result)
		{
			result.TestStarted();
			try
			{
				SetUp();
				try
				{
					method.Invoke(this, null);
				}
				finally
				{
					TearDown();
				}
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				result.TestFailed(e.InnerException ?? e);
			}
			catch (System.Exception e)
			{
				result.TestFailed(e);
			}
		}
	}
}
