/*
 * Feeds each record from the invalid-order XML file into BusinessLayer.ValidateOrder and asserts
 * it returns false; attributes missing from a record are filled with defaults, so a row may leave
 * fields out.
 */
using System;
using MbUnit.Framework;
using NUnit.Framework;
using System.Xml;

namespace MIROVIA.UnitTesting.ZalbeMex.Tests
{
  [DataFixture]
  [XmlDataProvider(@"TestData\TestData_Invalid_ValidateOrder.xml", "root")]
  public class BusinessLayerTests_MbUnit_InvalidData
  {
    [ForEachTest("TestData.dbo.ValidateOrder")]
    public void ValidateOrder_InvalidData_ReturnsFalse(XmlNode node)
    {
      Order order = new Order();
      // A missing attribute becomes "-1" rather than null, since Convert.ToInt32 turns a null
      // string into 0.
      order.CustomerID = Convert.ToInt32(node.Attributes["CustomerID"] != null ? node.Attributes["CustomerID"].InnerText : "-1");
      order.OrderID = Convert.ToInt32(node.Attributes["OrderID"] != null ? node.Attributes["OrderID"].InnerText : "-1");
      order.OrderDate = Convert.ToDateTime(node.Attributes["OrderDate"] != null ? node.Attributes["OrderDate"].InnerText : "01/01/1970");

      NUnit.Framework.Assert.IsFalse(BusinessLayer.ValidateOrder(order));
    }

  }
}
