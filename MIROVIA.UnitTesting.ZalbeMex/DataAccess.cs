/*
 * Loads rows from the Customers and Employees tables of the database named by the
 * "NorthwindConnection" connection string into new DataTables. Each method builds its own
 * connection, command and adapter, so calls share no state and need no order. The ID lookups
 * filter with a query parameter.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace MIROVIA.UnitTesting.ZalbeMex
{
    public static class DataAccess
    {
        public static DataTable GetAllCustomers()
        {
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["NorthwindConnection"].ConnectionString);

            SqlCommand cmd = new SqlCommand("SELECT * FROM Customers", con);

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            DataTable customers = new DataTable();

            // Fill opens the closed connection, loads every row with all columns into the table,
            // then closes it again.
            da.Fill(customers);

            return customers;
        }

        public static DataTable GetCustomerByID(string customerID)
        {
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["NorthwindConnection"].ConnectionString);

            SqlCommand cmd = new SqlCommand("SELECT * FROM Customers WHERE CustomerID = @customerID", con);

            // The ID goes in as a parameter value, not as SQL text, so any quotes in it are
            // matched literally.
            cmd.Parameters.Add("@customerID", SqlDbType.NVarChar).Value = customerID;

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            DataTable customers = new DataTable();

            // An unmatched ID leaves the table with its columns but zero rows.
            da.Fill(customers);

            return customers;
        }

        public static DataTable GetAllEmployees()
        {
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["NorthwindConnection"].ConnectionString);

            SqlCommand cmd = new SqlCommand("SELECT * FROM Employees", con);

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            DataTable employees = new DataTable();

            da.Fill(employees);

            return employees;
        }

        public static DataTable GetEmployeeByID(int employeeID)
        {
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["NorthwindConnection"].ConnectionString);

            SqlCommand cmd = new SqlCommand("SELECT * FROM Employees WHERE EmployeeID = @employeeID", con);

            cmd.Parameters.Add("@employeeID", SqlDbType.NVarChar).Value = employeeID;

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            DataTable employees = new DataTable();

            da.Fill(employees);

            return employees;
        }
    }
}
