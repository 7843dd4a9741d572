/*
 * Checks that a SerializeAs value placed on an enum field is returned unchanged when read back by
 * reflection.
 */
using System.Reflection;
using Xunit;

namespace DorveDor.Dnn.JQuery.Tests
{
	public class SerializeAsAttributeTests
	{
		private enum Theme
		{
			[SerializeAs("ui-lightness")]
			Light
		}

		[Fact]
		public void ValueIsReadBackFromFieldByReflection()
		{
			var attribute = typeof (Theme).GetField("Light").GetCustomAttribute<SerializeAsAttribute>();

			Assert.Equal("ui-lightness", attribute.Value);
		}
	}
}
