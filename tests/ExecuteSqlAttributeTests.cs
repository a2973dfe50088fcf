using System.Data.SqlClient;
using NUnit.Framework;
using NUnitAddinAttributes;

namespace MIROVIA.Tests
{
	[TestFixture]
	public class ExecuteSqlAttributeTests
	{
		private const string Northwind = "Server=(local);Database=Northwind;Integrated Security=True";

		private static bool TableExists()
		{
			using (SqlConnection connection = new SqlConnection(Northwind))
			using (SqlCommand command = new SqlCommand("SELECT OBJECT_ID('ExecuteSqlAfter')", connection))
			{
				connection.Open();
				return command.ExecuteScalar() != System.DBNull.Value;
			}
		}

		/// <summary>
		/// The script has not run while the test runs. NUnit 2.6 runs a fixture's tests in name
		/// order, so the next test finds what the script made after this one.
		/// </summary>
		[Test]
		[ExecuteSql(ExecuteWhen = TestSequence.After, Connection = Northwind, Script = "CREATE TABLE ExecuteSqlAfter (ID INT)")]
		public void ExecuteWhenAfter_1_ScriptRunsAfterTheTest()
		{
			Assert.IsFalse(TableExists());
		}

		[Test]
		[ExecuteSql(ExecuteWhen = TestSequence.After, Connection = Northwind, Script = "DROP TABLE ExecuteSqlAfter")]
		public void ExecuteWhenAfter_2_TableMadeByThePreviousTest()
		{
			Assert.IsTrue(TableExists());
		}
	}
}
