/*
 * Checks the JSON messages passed between the client and an embedded workflow form. Message parses
 * an incoming string into an outer type and reference id, plus an EventMessage with type, name,
 * metadata and data. Type strings map to enums, with Unknown for anything unrecognised or missing.
 * Outgoing messages built from enums serialize back to their JSON strings. EventMessageFactory
 * builds outgoing event messages, and a response it builds carries the request id of the request
 * it answers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obsalin.NETClient.Workflows;
using Obsalin.NETClient.Workflows.Communication;
using Xunit;

namespace Obsalin.Tests.Workflows
{
    // The JSON messages between the client and an embedded workflow form.
    public class WfMessageTests
    {
        [Fact]
        public void ReceivedMessageParsesIntoItsModel()
        {
            // Nested "meta.requestId" and "appInfo" are expected to surface as MetaData.RequestId
            // and MetaData.ApplicationInfo.
            var message = new Message(@"{""type"":""message"",""referenceId"":""wf"",""msg"":{""type"":""RESPONSE"",""name"":""GETGUID"",
                ""meta"":{""requestId"":3,""appInfo"":{""application"":{""name"":""Forms"",""version"":""2.1""},""page"":{""name"":""Invoice""}}},
                ""data"":{""guid"":""(A1)""}}}");

            Assert.Equal(MessageType.Message, message.Type);
            Assert.Equal("wf", message.ReferenceId);
            Assert.Equal(EventMessageType.Response, message.EventMessage.Type);
            Assert.Equal("GETGUID", message.EventMessage.Name);
            Assert.Equal(3, message.EventMessage.MetaData.RequestId);
            Assert.Equal("Forms", message.EventMessage.MetaData.ApplicationInfo.Application.Name);
            Assert.Equal("Invoice", message.EventMessage.MetaData.ApplicationInfo.Page.Name);
            Assert.Equal("(A1)", (string)message.EventMessage.Data["guid"]);
        }

        [Fact]
        public void HandshakeAndUnknownTypesAreTold()
        {
            Assert.Equal(MessageType.HandshakeSuccess, new Message(@"{""type"":""handshake-success""}").Type);
            Assert.Equal(MessageType.Unknown, new Message(@"{""type"":""other""}").Type);
            // With no "type" field at all, the outer type is also Unknown.
            Assert.Equal(MessageType.Unknown, new Message(@"{""referenceId"":""wf""}").Type);
            Assert.Equal(EventMessageType.CustomMessage, new Message(@"{""type"":""message"",""msg"":{""type"":""CUSTOMMESSAGE"",""name"":""X""}}").EventMessage.Type);
            // The inner type is matched in upper case, so lowercase "message", though valid as an
            // outer type, is Unknown here.
            Assert.Equal(EventMessageType.Unknown, new Message(@"{""type"":""message"",""msg"":{""type"":""message"",""name"":""X""}}").EventMessage.Type);
        }

        [Fact]
        public void SentMessageWritesTypesAsTheirJsonStrings()
        {
            var json = JsonConvert.SerializeObject(new Message(MessageType.Message, EventMessageFactory.Instance.CreateGotoFunction("(B2)")));

            var token = JObject.Parse(json);
            Assert.Equal("message", (string)token["type"]);
            // No reference id is passed to the constructor, yet the serialized message carries
            // "DMS_DESKTOP".
            Assert.Equal("DMS_DESKTOP", (string)token["referenceId"]);
            Assert.Equal("MESSAGE", (string)token["msg"]["type"]);
            Assert.Equal("GOTO", (string)token["msg"]["name"]);
            Assert.Equal("(B2)", (string)token["msg"]["data"]["guid"]);

            // A message with a null event message still writes its outer type string.
            Assert.Equal("handshake-frameparent", (string)JObject.Parse(JsonConvert.SerializeObject(new Message(MessageType.HandshakeFrameparent, null)))["type"]);
        }

        [Fact]
        public void ResponseKeepsTheRequestIdOfTheRequest()
        {
            // The request has type MESSAGE and request id 7.
            var request = new Message(@"{""type"":""message"",""msg"":{""type"":""MESSAGE"",""name"":""GETGUID"",""meta"":{""requestId"":7},""data"":{""text"":""Pick""}}}").EventMessage;

            var response = JObject.Parse(JsonConvert.SerializeObject(EventMessageFactory.Instance.CreateGetGuidResponse(request, "Invoice", "(C3)")));

            // The response is typed RESPONSE whatever the request type was. Its data holds the
            // name and guid given to the factory.
            Assert.Equal("RESPONSE", (string)response["type"]);
            Assert.Equal(7, (int)response["meta"]["requestId"]);
            Assert.Equal("(C3)", (string)response["data"]["guid"]);
            Assert.Equal("Invoice", (string)response["data"]["name"]);
        }
    }
}
