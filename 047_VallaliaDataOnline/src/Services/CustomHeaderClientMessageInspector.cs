/*
 * Attaches the current online session id as an HTTP header to each outgoing service request. It
 * creates the HTTP request property when the message lacks one, and otherwise overwrites the
 * header on the existing property; replies pass through unchanged.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Vallalia.Data.Online.Services {
    sealed class CustomHeaderClientMessageInspector : IClientMessageInspector {
        public Object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel) {
            // When GetInstance returns null, the null-conditional operator makes the header value
            // null.
            var stringValue = OnlineSession.GetInstance()?.SessionId.ToString();
            object property = HttpRequestMessageProperty.Name;
            if (!request.Properties.ContainsKey((string)property) || request.Properties.Count == 0) {
                var requestProperty = new HttpRequestMessageProperty();
                requestProperty.Headers.Add("HMDSESSIONID", stringValue);
                request.Properties.Add((string)property, requestProperty);
            } else {
                ((HttpRequestMessageProperty)request.Properties[(string)property]).Headers["HMDSESSIONID"] = stringValue;
            }
            // No correlation state is needed, so AfterReceiveReply receives null.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState) {
        }
    }
}
