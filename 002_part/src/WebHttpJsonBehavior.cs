using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Transactions;
using System.Web;

// The services' endpoint behavior (Web.config <webHttpJson/>): <webHttp/> as on .NET, for what Mono's lacks.
// Mono reads one parameter of a wrapped JSON request (this reads each by name), fails writing the empty answer
// of a void operation (this sends none), and turns an operation's exception into a fault whose writing ends
// the host process (this answers 500 and logs it). Opening a service leaves a transaction of Mono's on the thread
// that opened it, which the thread's later database connections would join: this drops it. Mono runs an
// operation on a thread of its own: this gives it the request's HttpContext (and session), as .NET does. Mono's
// host also dies when the site restarts (Web.config changed) with a service open: CloseAll closes them first.
public class WebHttpJsonBehavior : WebHttpBehavior, IOperationBehavior
{
    static readonly List<ServiceHostBase> Hosts = new List<ServiceHostBase>();

    public override void ApplyDispatchBehavior(ServiceEndpoint ep, EndpointDispatcher ed)
    {
        base.ApplyDispatchBehavior(ep, ed);
        lock (Hosts) Hosts.Add(ed.ChannelDispatcher.Host);
        ed.ChannelDispatcher.Host.Opened += delegate { Transaction.Current = null; };
    }

    // Called by Application_End, before the site's domain unloads.
    public static void CloseAll()
    {
        lock (Hosts) foreach (var host in Hosts) try { host.Close(TimeSpan.FromSeconds(10)); } catch { host.Abort(); }
    }

    protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription od, ServiceEndpoint ep)
    {
        return new Formatter { Od = od };
    }

    protected override IDispatchMessageFormatter GetReplyDispatchFormatter(OperationDescription od, ServiceEndpoint ep)
    {
        return new Formatter { Od = od, Reply = base.GetReplyDispatchFormatter(od, ep) };
    }

    public override void AddBindingParameters(ServiceEndpoint ep, BindingParameterCollection bp)
    {
        foreach (var od in ep.Contract.Operations) if (!od.Behaviors.Contains(GetType())) od.Behaviors.Add(this);
    }

    void IOperationBehavior.ApplyDispatchBehavior(OperationDescription od, DispatchOperation op) { op.Invoker = new Invoker { Inner = op.Invoker, Type = od.SyncMethod.ReturnType }; }
    void IOperationBehavior.AddBindingParameters(OperationDescription od, BindingParameterCollection bp) { }
    void IOperationBehavior.ApplyClientBehavior(OperationDescription od, ClientOperation op) { }
    void IOperationBehavior.Validate(OperationDescription od) { }

    class Formatter : IDispatchMessageFormatter
    {
        public OperationDescription Od;
        public IDispatchMessageFormatter Reply;

        public void DeserializeRequest(Message message, object[] parameters)
        {
            OperationContext.Current.Extensions.Add(new WebOperationContext(OperationContext.Current));
            if (message.IsEmpty) return;
            var parts = Od.Messages[0].Body.Parts;
            var r = message.GetReaderAtBodyContents();
            r.ReadStartElement("root");
            while (r.IsStartElement())
            {
                int i = parts.Count - 1;
                while (i >= 0 && parts[i].Name != r.LocalName) i--;
                if (i < 0) r.Skip();
                else parameters[i] = new DataContractJsonSerializer(parts[i].Type, parts[i].Name).ReadObject(r, false);
            }
        }

        public Message SerializeReply(MessageVersion version, object[] parameters, object result)
        {
            bool none = Od.SyncMethod.ReturnType == typeof(void);
            var m = Reply.SerializeReply(version, parameters, result);
            if (none) ((HttpResponseMessageProperty)m.Properties[HttpResponseMessageProperty.Name]).SuppressEntityBody = true;
            return m;
        }

        public Message SerializeRequest(MessageVersion version, object[] parameters) { throw new NotSupportedException(); }
    }

    class Invoker : IOperationInvoker
    {
        public IOperationInvoker Inner;
        public Type Type;
        public bool IsSynchronous { get { return true; } }
        public object[] AllocateInputs() { return Inner.AllocateInputs(); }

        public object Invoke(object instance, object[] inputs, out object[] outputs)
        {
            var before = HttpContext.Current;
            try
            {
                object rc = OperationContext.Current.RequestContext, info = rc.GetType().GetProperty("Context").GetValue(rc);
                HttpContext.Current = (HttpContext)info.GetType().GetProperty("Source").GetValue(info);
                return Inner.Invoke(instance, inputs, out outputs);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                outputs = new object[0];
                return Type.IsValueType && Type != typeof(void) ? Activator.CreateInstance(Type) : null;
            }
            finally { HttpContext.Current = before; }
        }

        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state) { throw new NotSupportedException(); }
        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result) { throw new NotSupportedException(); }
    }
}

public class WebHttpJsonElement : BehaviorExtensionElement
{
    public override Type BehaviorType { get { return typeof(WebHttpJsonBehavior); } }
    protected override object CreateBehavior() { return new WebHttpJsonBehavior(); }
}

// Web.config's handler of *.svc: Mono's, with the request's session state, as .NET gives a service in ASP.NET
// compatibility mode (the code keeps settings and the log id in the session).
public class SvcSessionHandlerFactory : IHttpHandlerFactory
{
    readonly IHttpHandlerFactory mono = (IHttpHandlerFactory)Activator.CreateInstance(Type.GetType(
        "System.ServiceModel.Channels.SvcHttpHandlerFactory, System.ServiceModel, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"), true);

    public IHttpHandler GetHandler(HttpContext context, string verb, string url, string path)
    {
        return new Handler { Inner = mono.GetHandler(context, verb, url, path) };
    }

    public void ReleaseHandler(IHttpHandler handler) { mono.ReleaseHandler(((Handler)handler).Inner); }

    class Handler : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public IHttpHandler Inner;
        public bool IsReusable { get { return false; } }
        public void ProcessRequest(HttpContext context) { Inner.ProcessRequest(context); }
    }
}
