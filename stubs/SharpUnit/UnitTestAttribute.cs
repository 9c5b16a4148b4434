// Stand-in for SharpUnit's [UnitTest] attribute (marks a TestCase method the suite runs).
namespace SharpUnit
{
	[System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public class UnitTest : System.Attribute
	{
	}
}
