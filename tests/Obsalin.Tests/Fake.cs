using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Obsalin.Tests
{
    // A test double for an interface that the host program hands in (business layer, database, services):
    // members answer what the test sets; any other member throws.
    public sealed class Fake<T> : RealProxy where T : class
    {
        readonly Dictionary<string, Func<object[], object>> members = new Dictionary<string, Func<object[], object>>();

        public Fake() : base(typeof(T)) { }

        public T Object => (T)GetTransparentProxy();

        // A property by its name, or a method by its name taking its arguments.
        public Fake<T> With(string member, object value) { members[member] = _ => value; return this; }
        public Fake<T> With(string member, Func<object[], object> body) { members[member] = body; return this; }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var name = call.MethodName.StartsWith("get_") ? call.MethodName.Substring(4) : call.MethodName;
            if (!members.TryGetValue(name, out var body))
                return new ReturnMessage(new NotSupportedException(typeof(T).Name + "." + call.MethodName), call);
            return new ReturnMessage(body(call.Args), null, 0, call.LogicalCallContext, call);
        }
    }
}
