/*
 * Builds an Order from each record in the valid-order XML file and asserts that
 * BusinessLayer.ValidateOrder accepts it.
 */
using System;
using MbUnit.Framework;
using NUnit.Framework;
using System.Xml;

namespace MIROVIA.UnitTesting.ZalbeMex.Tests
{
  [DataFixture]
  [XmlDataProvider(@"TestData\TestData_Valid_ValidateOrder.xml", "root")]
  public class BusinessLayerTests_MbUnit_Valid
  {

    [ForEachTest("TestData.dbo.ValidateOrder")]
    public void ValidateOrder_ValidData_ReturnsTrue(XmlNode node)
    {
      Order order = new Order();
      order.CustomerID = Convert.ToInt32(node.Attributes["CustomerID"] != null ? node.Attributes["CustomerID"].InnerText : "-1");
      order.OrderID = Convert.ToInt32(node.Attributes["OrderID"] != null ? node.Attributes["OrderID"].InnerText : "-1");
      // Defaults apply only when an attribute is absent; a present but malformed value makes
      // Convert throw, so the row errors instead of failing the assertion.
      order.OrderDate = Convert.ToDateTime(node.Attributes["OrderDate"] != null ? node.Attributes["OrderDate"].InnerText : "01/01/1970");

      NUnit.Framework.Assert.IsTrue(BusinessLayer.ValidateOrder(order));
    }

  }
}
