using System;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;

namespace MIROVIA.UnitTesting.Remoting
{
    /// <summary>
    /// Base class of a [MIROVIA] fixture: being context bound, its calls pass through the context's
    /// sink, which runs the project of each [MIROVIAExecute] method before the method itself.
    /// </summary>
    public abstract class MIROVIAContext : ContextBoundObject
    {
    }

    /// <summary>
    /// Puts a <see cref="MIROVIAContext"/> in a context whose sink runs [MIROVIAExecute] projects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MIROVIAAttribute : ContextAttribute, IContributeObjectSink
    {
        public MIROVIAAttribute()
            : base("MIROVIA")
        {
        }

        public IMessageSink GetObjectSink(MarshalByRefObject obj, IMessageSink nextSink)
        {
            return new MIROVIASink(nextSink);
        }
    }

    /// <summary>
    /// Names the project that is executed before each call of the method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class MIROVIAExecuteAttribute : Attribute
    {
        private string _fileName;

        /// <param name="fileName">File name of the project that will be executed.</param>
        public MIROVIAExecuteAttribute(string fileName)
        {
            _fileName = fileName;
        }

        public string FileName
        {
            get { return _fileName; }
        }
    }

    internal class MIROVIASink : IMessageSink
    {
        private IMessageSink _nextSink;

        public MIROVIASink(IMessageSink nextSink)
        {
            _nextSink = nextSink;
        }

        public IMessageSink NextSink
        {
            get { return _nextSink; }
        }

        public IMessage SyncProcessMessage(IMessage msg)
        {
            IMethodCallMessage call = msg as IMethodCallMessage;
            if (call != null)
            {
                // A project that fails to run fails the call, as the method would.
                try
                {
                    foreach (MIROVIAExecuteAttribute execute in call.MethodBase.GetCustomAttributes(typeof(MIROVIAExecuteAttribute), true))
                        new MIROVIAConsoleWrapper(execute.FileName).Execute();
                }
                catch (Exception e)
                {
                    return new ReturnMessage(e, call);
                }
            }
            return _nextSink.SyncProcessMessage(msg);
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            return _nextSink.AsyncProcessMessage(msg, replySink);
        }
    }
}
