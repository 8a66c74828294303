/*
 * Checks how clsApi.chkErrstatus maps a raw reply to a status and a text: empty or Message replies
 * give 0, Exception text gives 0 with Server Error, other JSON or a quoted string gives 1.
 */
using birthData;
using Xunit;

namespace birthData.Tests
{
    public class ClsApiTests
    {
        [Fact]
        public void ChkErrstatusReadsEachKindOfReply()
        {
            Assert.Equal(new[] { "0", "" }, clsApi.chkErrstatus(""));
            Assert.Equal(new[] { "0", "User not found" }, clsApi.chkErrstatus("{\"Message\":\"User not found\"}"));
            Assert.Equal(new[] { "1", "{\"Groups\":\"{}\"}" }, clsApi.chkErrstatus("{\"Groups\":\"{}\"}"));
            Assert.Equal(new[] { "0", "Server Error" }, clsApi.chkErrstatus("Exception Connection Failed"));
            Assert.Equal(new[] { "1", "Deleted" }, clsApi.chkErrstatus("\"Deleted\""));
        }
    }
}
