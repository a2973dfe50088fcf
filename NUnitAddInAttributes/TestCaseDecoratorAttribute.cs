/*
 * Runs SQL scripts around single tests through NUnit's action hooks. Each ExecuteSqlAttribute
 * reads ExecuteWhen to decide whether BeforeTest, AfterTest or both call Execute, and Execute
 * opens a fresh connection on every call. TempFileAttribute is an empty marker.
 */
using System;
using System.Data.SqlClient;
using NUnit.Framework;

namespace NUnitAddinAttributes
{
    public enum TestSequence
    {
        Before,
        After,
        BeforeAndAfter
    }

    /// <summary>
    /// Several may stack on one method, each pairing a connection with a script. NUnit runs the
    /// script before the test, after it, or both, as ExecuteWhen says.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple=true, Inherited=false)]
    public class ExecuteSqlAttribute : Attribute, ITestAction
    {
        public string Connection { get; set; }
        public string Script { get; set; }

        /// <summary>
        /// Left unset, this is Before, the enum's first value, so the script runs only before the
        /// test.
        /// </summary>
        public TestSequence ExecuteWhen { get; set; }

        public ActionTargets Targets
        {
            // Test scope makes NUnit call the hooks around each test, not around suites.
            get { return ActionTargets.Test; }
        }

        public void BeforeTest(TestDetails testDetails)
        {
            // Before and BeforeAndAfter both pass this check, and only After skips the run before
            // the test.
            if (ExecuteWhen != TestSequence.After)
                Execute();
        }

        public void AfterTest(TestDetails testDetails)
        {
            // After and BeforeAndAfter reach Execute here, so BeforeAndAfter runs the same script
            // twice on two separate connections.
            if (ExecuteWhen != TestSequence.Before)
                Execute();
        }

        private void Execute()
        {
            // The using blocks dispose the command and the connection even if the script throws.
            using (SqlConnection connection = new SqlConnection(Connection))
            using (SqlCommand command = new SqlCommand(Script, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=false)]
    public class TempFileAttribute : Attribute
    {
        public TempFileAttribute()
        {
        }
    }
}
