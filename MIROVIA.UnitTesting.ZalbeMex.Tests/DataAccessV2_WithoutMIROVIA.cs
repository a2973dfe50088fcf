/*
 * Checks that GetAllEmployees returns no rows once a script, run by the ExecuteSql attribute
 * before the test, has emptied the employee tables.
 */
using System;
using NUnit.Framework;
using MIROVIA.UnitTesting;
using NUnitAddinAttributes;

namespace MIROVIA.UnitTesting.ZalbeMex.Tests
{
  [TestFixture]
  public class DataAccessV2_WithoutMIROVIA
  {

    [Test]
    [ExecuteSql(ExecuteWhen = TestSequence.Before, Connection = "Server=(local);Database=Northwind;Integrated Security=True", Script = "DELETE FROM [Order Details];DELETE FROM Orders;DELETE FROM EmployeeTerritories;DELETE FROM Employees;")]
    public void GetAllEmployees_EmptyDatabase_ZeroRows()
    {
      System.Data.DataTable results = DataAccess.GetAllEmployees();
      Assert.AreEqual(0, results.Rows.Count);
    }
    
  }

}
