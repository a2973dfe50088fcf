/*
 * A MIROVIAConsoleWrapper runs a .sqlgen file once before any test here, and one test then counts
 * the rows of both tables. The class also holds a reversible integer encoding, XOR with a fixed
 * mask then a swap of 16-bit halves, and a test that prints both forms of Int32.MaxValue.
 */
using NUnit.Framework;
using MIROVIA;
using System;
using System.Data;
using System.Data.SqlClient;

namespace MIROVIA.UnitTesting.Example
{
  [TestFixture]
  public class TestMethods_Setup
  {
    [TestFixtureSetUp]
    public void Setup()
    {
      MIROVIAConsoleWrapper wrapper = new MIROVIAConsoleWrapper("Database\\SampleDatabase.sqlgen");
      wrapper.Execute();
    }

    [Test]
    public void Test_TablesPopulated()
    {
      using (var conn = new SqlConnection("Server=.;Database=SampleDatabase;;Integrated Security=True"))
      using (var cmd = new SqlCommand("SELECT Count(*) FROM TestTable", conn))
      using (var cmd2 = new SqlCommand("SELECT Count(*) FROM TestTable2", conn))
      {
        try
        {
          conn.Open();
          // COUNT(*) comes back as a boxed int, so the direct cast holds.
          int count = (int)cmd.ExecuteScalar();
          int count2 = (int)cmd2.ExecuteScalar();

          Assert.AreEqual(1000, count);
          Assert.AreEqual(1000, count2);
        }
        finally
        {
          if (conn.State == ConnectionState.Open)
            conn.Close();
        }
      }
    }

    const int XorMask = 934295116;
    /// <summary>
    /// Encode XORs the number with XorMask, then swaps its 16-bit halves. Decode swaps the halves
    /// back, then XORs again, so Decode(Encode(n)) == n for every int.
    /// </summary>
    public static int Encode(int number)
    {
      int tmp = number ^ XorMask;
      // The L suffix makes the mask a long, so only bits 16 to 31 of the sign-extended int survive
      // the shift; the final cast drops the widened upper bits. Example: 0x12345678 becomes
      // 0x56781234.
      return (int)(
        ((tmp & 0xFFFF0000L) >> 16) |
        ((tmp & 0x0000FFFF) << 16)
        );
    }

    public static int Decode(int number)
    {
      int tmp = (int)(
        ((number & 0xFFFF0000L) >> 16) |
        ((number & 0x0000FFFF) << 16)
        );
      return tmp ^ XorMask;
    }

    [Test]
    public void EncodeDecode_MaxValue()
    {
      int encoded = Encode(Int32.MaxValue);
      Console.WriteLine("Encoded " + encoded);
      Console.WriteLine(encoded);
      int decoded = Decode(encoded);
      Console.WriteLine("Decoded " + decoded);
    }
  }
}
