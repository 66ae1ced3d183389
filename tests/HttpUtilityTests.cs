using Brarira.Web;
using Xunit;

namespace Brarira.Tests
{
	public class HttpUtilityTests
	{
		[Fact]
		public void UrlEncodeEscapesUtf8BytesAsLowercaseHex()
		{
			// Each UTF-8 byte is escaped in lowercase hex: ü becomes %c3%bc.
			Assert.Equal("Gr%c3%bc%c3%9fe%20a%2fb", HttpUtility.UrlEncode("Grüße a/b"));
		}
	}
}
