/*
 * Checks BusinessLayer.ValidateOrder with three hand-built orders, each dated after the current
 * time and each expected to be accepted.
 */
using System;
using NUnit.Framework;

namespace MIROVIA.UnitTesting.ZalbeMex.Tests
{
  [TestFixture]
  public class BusinessLayerTests_NUnit
  {

    [Test]
    public void ValidateOrder_ValidOrder_ReturnsTrue()
    {
      Order order = new Order();
      order.CustomerID = 1;
      order.OrderID = 1;
      // The date is DateTime.Now plus one minute, so it is still ahead of the clock when the order
      // is validated.
      order.OrderDate = System.DateTime.Now.Add(new TimeSpan(0, 1, 0));

      Assert.IsTrue(BusinessLayer.ValidateOrder(order));
    }

    [Test]
    public void ValidateOrder_ValidOrder_ReturnsTrue2()
    {
      Order order = new Order();
      order.CustomerID = 2;
      order.OrderID = 2;
      order.OrderDate = System.DateTime.Now.Add(new TimeSpan(1, 1, 0));

      Assert.IsTrue(BusinessLayer.ValidateOrder(order));
    }

    [Test]
    public void ValidateOrder_ValidOrder_ReturnsTrue3()
    {
      Order order = new Order();
      order.CustomerID = 1400;
      order.OrderID = 1400;
      // TimeSpan(10, 1, 10) is ten hours, one minute and ten seconds ahead; the three tests differ
      // only in IDs and in how far ahead the date lies.
      order.OrderDate = System.DateTime.Now.Add(new TimeSpan(10, 1, 10));

      Assert.IsTrue(BusinessLayer.ValidateOrder(order));
    }

  }
}
