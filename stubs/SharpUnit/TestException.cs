// Stand-in for SharpUnit's TestException (a failed assertion, with its description).
namespace SharpUnit
{
	public class TestException : System.Exception
	{
		public string Description { get; private set; }

		public TestException(string description) : base(description)
		{
			Description = description;
		}
	}
}
