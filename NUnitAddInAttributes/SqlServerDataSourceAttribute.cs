/*
 * Marks a method with two settable strings, a connection string and a query, both null until
 * assigned.
 */
using System;

namespace NUnitAddInAttributes {
    /// <summary>
    /// At most one per method, and overriding methods do not inherit it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class SqlServerDataSourceAttribute : Attribute {
        public string ConnectionString { get; set; }
        public string Query { get; set; }

        public SqlServerDataSourceAttribute() {
        }
    }
}
