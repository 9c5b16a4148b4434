// Stand-in for SharpUnit's Assert (each failing check throws a TestException).
namespace SharpUnit
{
	public static class Assert
	{
		public static void Null(object value)
		{
			if (value != null)
				throw new TestException("Expected null, got " + value);
		}

		public static void NotNull(object value)
		{
			if (value == null)
				throw new TestException("Expected a value, got null");
		}

		public static void Equal(int expected, int actual)
		{
			if (expected != actual)
				throw new TestException("Expected " + expected + ", got " + actual);
		}

		public static void Equal(float expected, float actual)
		{
			if (expected != actual)
				throw new TestException("Expected " + expected + ", got " + actual);
		}
	}
}
