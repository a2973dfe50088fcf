// Stand-in for the data-generation host program (not the real host). It loads one generator
// plug-in, describes a table to it, and prints the rows it generates; with --window it shows the
// generator's panel and prints a fresh preview on each change the panel reports.
//
// GeneratorHost.exe PLUGIN.dll COLUMN:SqlType [COLUMN:SqlType=v1,v2,...]... [Property=Value]...
//     [--seed N] [--rows N] [--window]
// The first column is the one generated; each other column takes its values per row from its list,
// in turn (binary columns as hex). Property=Value sets a public property of the generator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RedGate.SQLCompare.Engine;
using RedGate.SQLDataGenerator.Engine.Generators;
using RedGate.SQLDataGenerator.Engine.Project;

static class Program
{
	static GeneratorBase s_Generator;
	static MIROVIATable s_Table;
	static readonly List<string[]> s_Values = new List<string[]>();
	static int s_Rows = 10;

	[STAThread]
	static int Main(string[] args)
	{
		Type type = Assembly.LoadFrom(args[0]).GetTypes().First(t => t.IsDefined(typeof(GeneratorAttribute), false));
		List<MIROVIAField> fields = new List<MIROVIAField>();
		Dictionary<string, string> properties = new Dictionary<string, string>();
		int seed = 0;
		bool window = false;
		for (int i = 1; i < args.Length; i++)
		{
			string arg = args[i];
			int equals = arg.IndexOf('=');
			if (arg == "--seed") seed = Int32.Parse(args[++i]);
			else if (arg == "--rows") s_Rows = Int32.Parse(args[++i]);
			else if (arg == "--window") window = true;
			else if (equals > 0 && type.GetProperty(arg.Substring(0, equals)) != null)
				properties[arg.Substring(0, equals)] = arg.Substring(equals + 1);
			else
			{
				string[] column = (equals > 0 ? arg.Substring(0, equals) : arg).Split(':');
				fields.Add(new MIROVIAField(column[0], (SqlType)Enum.Parse(typeof(SqlType), column[1])));
				s_Values.Add(equals > 0 ? arg.Substring(equals + 1).Split(',') : new string[0]);
			}
		}

		s_Table = new MIROVIATable("Table", fields);
		s_Generator = (GeneratorBase)Activator.CreateInstance(type, new GeneratorParameters(s_Table, fields[0]));
		s_Generator.Seed = seed;
		foreach (KeyValuePair<string, string> property in properties)
		{
			PropertyInfo info = type.GetProperty(property.Key);
			info.SetValue(s_Generator, TypeDescriptor.GetConverter(info.PropertyType).ConvertFromInvariantString(property.Value), null);
		}

		Console.WriteLine("Generator: {0}", ((GeneratorAttribute)type.GetCustomAttributes(typeof(GeneratorAttribute), false)[0]).Name);
		try
		{
			PrintRows();
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("Generation failed: " + e.Message);
			if (!window) return 1;
		}
		if (window) ShowWindow(fields[0]);
		return 0;
	}

	static void PrintRows()
	{
		OutputRow row = new OutputRow(s_Table);
		IEnumerator values = s_Generator.GetNonNullEnumerator(new GenerationSession(row));
		Console.WriteLine(String.Join("\t", s_Table.Fields.Select(f => f.Name).ToArray()));
		for (int r = 0; r < s_Rows; r++)
		{
			// The other columns are set first, since the generator may read them for this row.
			for (int c = 1; c < s_Values.Count; c++)
			{
				string value = s_Values[c].Length == 0 ? null : s_Values[c][r % s_Values[c].Length];
				row[c] = IsBinary(s_Table.Fields[c].SqlType) ? (object)FromHex(value) : value;
			}
			if (!values.MoveNext()) break;
			row[0] = values.Current;
			Console.WriteLine(String.Join("\t", Enumerable.Range(0, s_Values.Count).Select(c => ToText(row[c])).ToArray()));
		}
	}

	static void ShowWindow(MIROVIAField field)
	{
		IGeneratorUI ui = (IGeneratorUI)s_Generator;
		Form form = new Form();
		form.Text = "Generator host stand-in";
		UserControl panel = ui.UserControl;
		ui.IGeneratorSimpleUI.ConfigureFieldAndTable(s_Table, field);
		ui.IGeneratorSimpleUI.Modified += delegate(object sender, ModifiedGeneratorDataEventArgs e)
		{
			Console.WriteLine("Modified: {0}", e.Field.Name);
			try { PrintRows(); }
			catch (Exception ex) { Console.WriteLine("Generation failed: " + ex.Message); }
		};

		IGeneratorUIStyle style = s_Generator as IGeneratorUIStyle;
		if (style != null && style.UIGeneratorStyle == UIGeneratorStyle.AdvancedOnlyButton)
		{
			// The panel stays behind the Advanced button, in a window of its own.
			Button advanced = new Button();
			advanced.Text = "Advanced...";
			advanced.AutoSize = true;
			advanced.Click += delegate
			{
				Form dialog = new Form();
				dialog.Text = "Advanced";
				dialog.ClientSize = panel.Size;
				panel.Dock = DockStyle.Fill;
				dialog.Controls.Add(panel);
				dialog.ShowDialog(form);
				dialog.Controls.Remove(panel);
			};
			form.Controls.Add(advanced);
		}
		else
		{
			form.ClientSize = panel.Size;
			panel.Dock = DockStyle.Fill;
			form.Controls.Add(panel);
		}
		Application.Run(form);
	}

	static bool IsBinary(SqlType type)
	{
		return type == SqlType.SqlBinary || type == SqlType.SqlVarBinary || type == SqlType.SqlImage;
	}

	static byte[] FromHex(string hex)
	{
		if (hex == null) return null;
		if (hex.StartsWith("0x")) hex = hex.Substring(2);
		return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
	}

	static string ToText(object value)
	{
		byte[] bytes = value as byte[];
		return bytes == null ? Convert.ToString(value) : "0x" + BitConverter.ToString(bytes).Replace("-", "");
	}
}
