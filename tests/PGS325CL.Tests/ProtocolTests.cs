/*
 * Checks that a PGSProtocol message survives Message and Analyze and that Reply reaches both
 * handlers, and checks Utils' hex and bit conversions.
 */
using System.Collections.Generic;
using System.Linq;
using PGS325CL;
using Xunit;

namespace PGS325CL.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void AMessageRoundTripsAndTheReplyReachesBothHandlers()
        {
            var sent = new PGSProtocol("s-1") { authtoken = "ab12 false 7", command = "state", response = "state:00 m0 1.2.3.4|state:ff m1 1.2.3.5" };
            PGSProtocol got = PGSProtocol.Analyze(sent.Message);

            Assert.Equal("s-1", got.session_id);
            // A token set without a prefix comes back as "authtoken:" plus the token. AgentServer
            // strips that prefix before it looks the token up.
            Assert.Equal("authtoken:ab12 false 7", got.authtoken);
            Assert.Equal("state", got.command);
            // The response holds '|' and spaces and must come back unchanged.
            Assert.Equal(sent.response, got.response);

            var calls = new List<string>();
            var req = new PGSProtocol { dial_method = (q, r) => calls.Add("dial " + r.command), form_method = (q, r) => calls.Add("form " + r.command) };
            req.Reply(req, got);
            // Order matters: dial_method is expected to run before form_method, each given the
            // parsed reply.
            Assert.Equal(new[] { "dial state", "form state" }, calls);
        }

        [Fact]
        public void BitsPackToBytesMostSignificantFirstAndBack()
        {
            byte[] bytes = Utils.hexString2Byte("0a1B");
            Assert.Equal(new byte[] { 0x0a, 0x1b }, bytes);
            int[] bits = Utils.getValueByBit(bytes);
            // 0x0a is 00001010, so the bits come most significant first. Two bytes give 16 bits.
            Assert.Equal(new[] { 0, 0, 0, 0, 1, 0, 1, 0 }, bits.Take(8));
            Assert.Equal(bytes, Utils.packBitsFromList(new List<int>(bits)));
        }
    }
}
