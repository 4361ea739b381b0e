/*
 * Exercises the client message codec: a request and an ack come back equal after encode and
 * decode. Decode throws ProtoException for a frame with an unknown message id or a refused total
 * length.
 */
using System;
using Ice.LibClient;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.Protocol;
using Xunit;

namespace ProjectM.Tests
{
    public class ProtocolTests
    {
        private readonly LibClientProtoProvider _provider = new LibClientProtoProvider();

        /// <summary>
        /// Encodes msg into a frame, copies its bytes into a fresh MessageBlock sized to the
        /// largest package, and decodes from that block.
        /// </summary>
        private object RoundTrip(object msg)
        {
            var frame = ProtoHelper.EncodeMessage(msg, _provider);
            var cache = new MessageBlock(ProtoConst.MAX_PACKAGE_LENGTH);
            cache.Write(frame.ToArray(), frame.Count);
            return ProtoHelper.DecodeMessage(cache, _provider);
        }

        /// <summary>
        /// Builds a header-only frame. The total length goes in bytes 0–3 and the message id in
        /// bytes 4–7, both in BitConverter's machine byte order, with no body after them.
        /// </summary>
        private static MessageBlock Frame(int totalLength, int messageId)
        {
            var cache = new MessageBlock(ProtoConst.MAX_PACKAGE_LENGTH);
            var header = new byte[8];
            BitConverter.GetBytes(totalLength).CopyTo(header, 0);
            BitConverter.GetBytes(messageId).CopyTo(header, 4);
            cache.Write(header, header.Length);
            return cache;
        }

        [Fact]
        public void RequestAndAckComeBackEqual()
        {
            var req = new CardSellReq();
            req.CardInstanceId.Add(7);
            req.CardInstanceId.Add(9);
            var reqBack = Assert.IsType<CardSellReq>(RoundTrip(req));
            Assert.Equal(req.CardInstanceId, reqBack.CardInstanceId);

            var ack = new PlayerInfoAck { Result = 0, Name = "Bj", Level = 12, SelectOneInThreeFlag = true, ServerCurrentTime = 638000000000000000 };
            var ackBack = Assert.IsType<PlayerInfoAck>(RoundTrip(ack));
            Assert.Equal(("Bj", 12, true, 638000000000000000L), (ackBack.Name, ackBack.Level, ackBack.SelectOneInThreeFlag, ackBack.ServerCurrentTime));
        }

        [Fact]
        public void UnknownIdIsRefused()
        {
            // A total of 8 covers just the header, and id 5 is not one the provider maps to a
            // message.
            Assert.Throws<ProtoException>(() => ProtoHelper.DecodeMessage(Frame(8, 5), _provider));
        }

        [Theory]
        [InlineData(4)]
        [InlineData(ProtoConst.MAX_PACKAGE_LENGTH)]
        public void BadLengthIsRefused(int totalLength)
        {
            // The id is a known one, so only the length can cause the refusal: 4 is shorter than
            // the 8-byte header, and MAX_PACKAGE_LENGTH is refused as well.
            Assert.Throws<ProtoException>(() => ProtoHelper.DecodeMessage(Frame(totalLength, LibClientProtoProvider.MsgId_PlayerInfoReq), _provider));
        }
    }
}
