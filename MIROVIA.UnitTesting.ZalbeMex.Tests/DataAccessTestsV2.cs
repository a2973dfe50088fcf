/*
 * Tests DataAccess employee queries after a .sqlgen project is run once for the whole fixture
 * through MIROVIAConsoleWrapper, so both tests read the same generated data.
 */
using System;
using NUnit.Framework;
using MIROVIA.UnitTesting;
using NUnitAddinAttributes;

namespace MIROVIA.UnitTesting.ZalbeMex.Tests
{
  [TestFixture]
  public class DataAccessTestsV2
  {

    [TestFixtureSetUp]
    public void TestFixtureSetup()
    {
      //This code will run once before the first test in the fixture
      MIROVIAConsoleWrapper wrapper = new MIROVIAConsoleWrapper(@"Database\NorthwindEmployees_Orders.sqlgen");
      // Because this runs once in TestFixtureSetUp rather than before each test, a test that
      // changed the data would affect the tests after it.
      wrapper.Execute();
    }

    
    [Test]
    public void GetAllEmployees_MIROVIAProject_1000Rows()
    {
      System.Data.DataTable results = DataAccess.GetAllEmployees();
      Assert.AreEqual(1000, results.Rows.Count);
    }

    [Test]
    public void GetEmployeeByID_MIROVIAProject_1RowReturned()
    {
      System.Data.DataTable results = DataAccess.GetEmployeeByID(1);
      Assert.AreEqual(1, results.Rows.Count);
    }
  }
  
}
