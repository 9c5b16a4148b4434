// Stand-in for SharpUnit's TestSuite (collects [UnitTest] methods and runs them).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SharpUnit
{
	public class TestSuite
	{
		private readonly List<KeyValuePair<TestCase, MethodInfo>> tests = new List<KeyValuePair<TestCase, MethodInfo>>();

		/// <summary>Adds every [UnitTest] method of the test's class, each run on a fresh instance when it can be made.</summary>
		public void AddAll(TestCase test)
		{
			if (test == null)
				return;
			System.Type type = test.GetType();
			IEnumerable<MethodInfo> methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.GetParameters().Length == 0 && m.GetCustomAttributes(typeof(UnitTest), true).Length > 0)
				.OrderBy(m => m.MetadataToken);
			bool first = true;
			foreach (MethodInfo method in methods)
			{
				TestCase instance = first ? test : CreateInstance(type, test);
				first = false;
				tests.Add(new KeyValuePair<TestCase, MethodInfo>(instance, method));
			}
		}

		public TestResult Run(TestResult result)
		{
			if (result == null)
				result = new TestResult();
			foreach (KeyValuePair<TestCase, MethodInfo> test in tests)
				test.Key.Run(test.Value, result);
			return result;
		}

		private static TestCase CreateInstance(System.Type type, TestCase fallback)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) == null)
				return fallback;
			return (TestCase)System.Activator.CreateInstance(type, true);
		}
	}
}
