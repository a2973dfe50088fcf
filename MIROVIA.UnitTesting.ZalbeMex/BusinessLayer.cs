using System;

namespace MIROVIA.UnitTesting.ZalbeMex
{
    public static class BusinessLayer
    {
        /// <summary>
        /// Business rules will be checked in this method.
        /// </summary>
        /// <param name="o">Order to be validated.</param>
        /// <returns>If order is valid, then returns true; otherwise returns false.</returns>
        public static bool ValidateOrder(Order o)
        {
            // Zero IDs fail. The date is compared to the current local time including time of day,
            // so an order dated today at 00:00 is rejected at 09:00.
            if (o.CustomerID > 0 && o.OrderID > 0 && o.OrderDate >= DateTime.Now)
                return true;
            else
                return false;
        }
    }
}
