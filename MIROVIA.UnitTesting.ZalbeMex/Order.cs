using System;

namespace MIROVIA.UnitTesting.ZalbeMex
{
    /// <summary>
    /// An order as the business rules see it.
    /// </summary>
    public class Order
    {
        public int CustomerID { get; set; }
        public int OrderID { get; set; }
        public DateTime OrderDate { get; set; }
    }
}
