/*
 * Provides SqlScript, a helper that looks up a named connection string in the application config
 * and runs one non-query command on it. Tests check that the Northwind connection string points at
 * the local server. They also exercise the helper: a table is created directly, dropped through
 * SqlScript, and confirmed gone.
 */
using System;
using NUnit.Framework;
using MIROVIA.UnitTesting;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace MIROVIA.UnitTesting.ZalbeMex.Tests
{
  public static class SqlScript
  {

    public static string GetConnectionString(string name)
    {
      // An unknown name makes the indexer return null, so reading ConnectionString then throws
      // NullReferenceException.
      return ConfigurationManager.ConnectionStrings[name].ConnectionString;
    }

    public static void ExecuteNonQuery(string connectionName, string sql)
    {
      SqlConnection conn = new SqlConnection(GetConnectionString(connectionName));
      SqlCommand cmd = new SqlCommand(sql, conn);
      try
      {
        conn.Open();
        cmd.ExecuteNonQuery();
      }
      finally
      {
        // The finally block closes the connection even if the command throws; it checks State
        // first because Open itself may have failed.
        if (conn.State == ConnectionState.Open) conn.Close();
      }
    }

  }

  [TestFixture]
  //Note: Requires App.config to have a connection string called "NorthwindConnection" in your test project
  public class SqlScriptTests
  {

    [Test]
    public void GetConnectionString_ValidName_ConnectionToNorthwind()
    {
      string result = SqlScript.GetConnectionString("NorthwindConnection");
      Assert.IsTrue(result.Contains(@"Server=(local)"),"Does not contain server");
      Assert.IsTrue(result.Contains(@"Database=Northwind"),"Does not contain database");
    }

    [Test]
    public void ExecuteTests()
    {
      SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["NorthwindConnection"].ConnectionString);
      // The table is created on a separate connection so that the later check passes only if the
      // DROP sent through SqlScript actually ran.
      SqlCommand cmd = new SqlCommand("CREATE TABLE TestTable (ID INT)", connection);
      connection.Open();
      try
      {
        cmd.ExecuteNonQuery();
      }
      finally
      {
        connection.Close();
      }

      SqlScript.ExecuteNonQuery("NorthwindConnection", "DROP TABLE TestTable");
      SqlConnection connection2 = new SqlConnection(ConfigurationManager.ConnectionStrings["NorthwindConnection"].ConnectionString);
      SqlCommand cmd2 = new SqlCommand("SELECT OBJECT_ID('TestTable')" , connection2);
      connection2.Open();
      object result = cmd2.ExecuteScalar();
      connection2.Close();
      // OBJECT_ID yields NULL for a missing table, which ExecuteScalar returns as DBNull.Value
      // rather than null.
      Assert.AreEqual(System.DBNull.Value, result);
    }

  }

}
