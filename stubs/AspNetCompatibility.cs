// Stand-in for WCF's ASP.NET compatibility mode, which Mono's WCF lacks: inside an operation
// HttpContext.Current is null there. This endpoint behavior, named in Web.config, sets it to the
// request's HttpContext, which Mono's request context holds, before the operation runs.
using System;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Web;

namespace Claim_Digitization
{
    public class AspNetCompatibilityInspector : IDispatchMessageInspector
    {
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            object requestContext = OperationContext.Current.RequestContext;
            object contextInfo = requestContext.GetType().GetProperty("Context", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(requestContext, null);
            // Unlike compatibility mode in .NET's WCF, which runs the request through the ASP.NET
            // pipeline, this sets only HttpContext.Current. It reaches it by reflection into
            // Mono's internal request context types.
            HttpContext.Current = (HttpContext)contextInfo.GetType().GetProperty("Source").GetValue(contextInfo, null);
            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }
    }

    public class AspNetCompatibilityBehavior : BehaviorExtensionElement, IEndpointBehavior
    {
        public override Type BehaviorType
        {
            get { return typeof(AspNetCompatibilityBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new AspNetCompatibilityBehavior();
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new AspNetCompatibilityInspector());
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
