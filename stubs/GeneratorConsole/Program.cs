// Stand-in for the data-generation host's console program (not the real one). It runs a project
// file: each table it names is emptied and filled with the given number of rows, each column's
// value made by its pattern from the row number, through SqlClient with parameters.
//   GeneratorConsole.exe /project:"FILE"
// The project file:
//   <project connection="Server=.;Database=...;Integrated Security=True">
//     <table name="Customers" rows="1000">
//       <column name="CustomerID" value="{0:00000}" />
//   {0} is the row number, from 1; {1} is a date, 1 January 1950 plus that many days.
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;

static class Program
{
	static int Main(string[] args)
	{
		try
		{
			XmlDocument project = new XmlDocument();
			project.Load(args.Single(a => a.StartsWith("/project:")).Substring("/project:".Length).Trim('"'));
			using (SqlConnection connection = new SqlConnection(project.DocumentElement.GetAttribute("connection")))
			{
				connection.Open();
				foreach (XmlElement table in project.SelectNodes("/project/table"))
				{
					string name = "[" + table.GetAttribute("name") + "]";
					XmlElement[] columns = table.SelectNodes("column").Cast<XmlElement>().ToArray();
					new SqlCommand("DELETE FROM " + name, connection).ExecuteNonQuery();

					SqlCommand insert = new SqlCommand(String.Format("INSERT INTO {0} ({1}) VALUES ({2})", name,
						String.Join(", ", columns.Select(c => "[" + c.GetAttribute("name") + "]").ToArray()),
						String.Join(", ", columns.Select((c, i) => "@p" + i).ToArray())), connection);
					int rows = Int32.Parse(table.GetAttribute("rows"));
					for (int row = 1; row <= rows; row++)
					{
						insert.Parameters.Clear();
						for (int i = 0; i < columns.Length; i++)
							insert.Parameters.AddWithValue("@p" + i, String.Format(columns[i].GetAttribute("value"), row, new DateTime(1950, 1, 1).AddDays(row)));
						insert.ExecuteNonQuery();
					}
					Console.WriteLine("{0}: {1} rows", name, rows);
				}
			}
			return 0;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e.Message);
			return 1;
		}
	}
}
