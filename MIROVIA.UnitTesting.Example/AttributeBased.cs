/*
 * Two NUnit tests each load a whole SampleDatabase table from the local SQL Server and check its
 * row count and first row's Name, Email and DOB. Each test names its own .sqlgen file through
 * MIROVIAExecute.
 */
using NUnit.Framework;
using MIROVIA.UnitTesting.Remoting;
using System.Data;
using System.Data.SqlClient;

namespace MIROVIA.UnitTesting.Example
{
  [TestFixture]
  [MIROVIA]
  public class AttributeBased : MIROVIAContext
  {
    [MIROVIAExecute("Database\\SampleDatabase_TestTable.sqlgen")]
    [Test]
    public void TestTable_FirstCustomerCorrect()
    {
      using (var conn = new SqlConnection("Server=.;Database=SampleDatabase;;Integrated Security=True"))
      using (var cmd = new SqlCommand("SELECT * FROM TestTable", conn))
      using (var ad = new SqlDataAdapter(cmd))
      {
        DataTable tbl = new DataTable();
        // Fill opens the closed connection itself and closes it again afterwards, so no explicit
        // Open is needed.
        ad.Fill(tbl);

        Assert.AreEqual(1000, tbl.Rows.Count);

        Assert.AreEqual("Stefanie476", tbl.Rows[0]["Name"]);
        Assert.AreEqual("kezch.fataanj@gtcci.sxuqyb.net", tbl.Rows[0]["Email"]);
        // DOB is compared as ToString text, so this expected value holds only under a culture that
        // formats dates day/month/year with a 24-hour time.
        Assert.AreEqual("21/02/1969 22:05:24", tbl.Rows[0]["DOB"].ToString());
      }
    }

    [MIROVIAExecute("Database\\SampleDatabase_TestTable2.sqlgen")]
    [Test]
    public void TestTable2_FirstCustomerCorrect()
    {
      using (var conn = new SqlConnection("Server=.;Database=SampleDatabase;;Integrated Security=True"))
      using (var cmd = new SqlCommand("SELECT * FROM TestTable2", conn))
      using (var ad = new SqlDataAdapter(cmd))
      {
        DataTable tbl = new DataTable();
        ad.Fill(tbl);

        Assert.AreEqual(1000, tbl.Rows.Count);

        Assert.AreEqual("Nicole2", tbl.Rows[0]["Name"]);
        Assert.AreEqual("wyole.xpemygdud@pdoklgl.jyjzsw.net", tbl.Rows[0]["Email"]);
        Assert.AreEqual("20/02/1967 04:21:13", tbl.Rows[0]["DOB"].ToString());
      }
    } 
  }
}
