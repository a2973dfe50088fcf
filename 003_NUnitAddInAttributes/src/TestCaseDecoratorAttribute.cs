using System;

namespace NUnitAddinAttributes
{
    public enum TestSequence
    {
        Before,
        After,
        BeforeAndAfter
    }

    /// <summary>
    /// Several may stack on one method, each pairing a connection with a script.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple=true, Inherited=false)]
    public class ExecuteSqlAttribute : Attribute
    {
        public string Connection { get; set; }
        public string Script { get; set; }

        /// <summary>
        /// Defaults to Before when unset, as it is the enum's first value.
        /// </summary>
        public TestSequence ExecuteWhen { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=false)]
    public class TempFileAttribute : Attribute
    {
        public TempFileAttribute()
        {
        }
    }
}
