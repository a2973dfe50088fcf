/*
 * Tests DataAccess customer queries against a local Northwind database. One test empties the
 * customer-related tables with a script that runs before it and expects no rows. The others are
 * marked with MIROVIAExecute naming a .sqlgen project, then check the total row count and the
 * fields of customer 00040.
 */
using System;
using NUnit.Framework;
using MIROVIA.UnitTesting;
using NUnitAddinAttributes;
using MIROVIA.UnitTesting.Remoting;

namespace MIROVIA.UnitTesting.ZalbeMex.Tests
{
  [MIROVIA]
  [TestFixture]
  public class DataAccessTests : MIROVIAContext
  {

    /// <summary>
    /// Order Details, Orders and CustomerCustomerDemo are deleted before Customers, so no remaining
    /// row still refers to a customer when that table is cleared.
    /// </summary>
    [Test]
    [ExecuteSql(ExecuteWhen = TestSequence.Before, Connection = "Server=(local);Database=Northwind;Integrated Security=True", Script = "DELETE FROM [Order Details]; DELETE FROM [Orders]; DELETE FROM CustomerCustomerDemo; DELETE FROM Customers")]
    public void GetAllCustomers_EmptyDatabase_ZeroRows()
    {
      System.Data.DataTable results = DataAccess.GetAllCustomers();
      Assert.AreEqual(0, results.Rows.Count);
    }

    [Test]
    [MIROVIAExecute(@"Database\NorthwindCustomers_Orders.sqlgen")]
    public void GetAllCustomers_MIROVIAProject_1000Rows()
    {
      System.Data.DataTable results = DataAccess.GetAllCustomers();
      Assert.AreEqual(1000, results.Rows.Count);
    }

    [Test]
    [MIROVIAExecute(@"Database\NorthwindCustomers_Orders.sqlgen")]
    public void GetCustomerByID_MIROVIAProject_1RowReturned()
    {
      System.Data.DataTable results = DataAccess.GetCustomerByID("00040");
      Assert.AreEqual(1, results.Rows.Count);
    }

    [Test]
    [MIROVIAExecute(@"Database\NorthwindCustomers_Orders.sqlgen")]
    public void GetCustomerByID_MIROVIAProject_CorrectCustomer()
    {
      System.Data.DataTable results = DataAccess.GetCustomerByID("00040");
      // The ID is compared as the string "00040", matching the value passed to GetCustomerByID,
      // not as a number.
      Assert.AreEqual("00040", results.Rows[0]["CustomerID"]);
      // The trailing space is part of the expected company name and must match exactly.
      Assert.AreEqual("Suppebentor Holdings ", results.Rows[0]["CompanyName"]);
      Assert.AreEqual("Bobbi Yates", results.Rows[0]["ContactName"]);
      Assert.AreEqual("Web", results.Rows[0]["ContactTitle"]);
      Assert.AreEqual("564 White Old Freeway", results.Rows[0]["Address"]);
    }

  }
}
