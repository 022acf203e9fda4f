// Stand-in for WebOperationContext.CreateTextResponse, which .NET's WCF has and Mono's lacks.
// Built against Mono's assemblies, Service1's call binds to this extension method. Mono's web
// encoder writes a body as it is only for its internal RawMessage, so the reply is one of those.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Text;

namespace Claim_Digitization
{
    public static class WebOperationContextExtensions
    {
        public static Message CreateTextResponse(this WebOperationContext context, string text, string contentType, Encoding encoding)
        {
            Type rawMessageType = typeof(WebOperationContext).Assembly.GetType("System.ServiceModel.Dispatcher.WebMessageFormatter+RawMessage");
            Stream body = new MemoryStream(encoding.GetBytes(text));
            Message message = (Message)Activator.CreateInstance(rawMessageType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { body }, null);
            message.Properties[WebBodyFormatMessageProperty.Name] = new WebBodyFormatMessageProperty(WebContentFormat.Raw);
            HttpResponseMessageProperty httpResponse = new HttpResponseMessageProperty();
            httpResponse.Headers[HttpResponseHeader.ContentType] = contentType;
            message.Properties[HttpResponseMessageProperty.Name] = httpResponse;
            return message;
        }
    }
}
