// Stand-in for the data-generation host's engine (not the real host): what a generator plug-in
// derives from, implements and is handed while the host fills a table.
using System;
using System.Collections;
using System.Windows.Forms;
using RedGate.SQLCompare.Engine;
using RedGate.SQLDataGenerator.Engine.Project;

namespace RedGate.SQLDataGenerator.Engine.Generators
{
	/// <summary>
	/// Marks the class the host loads from a plug-in assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class GeneratorAttribute : Attribute
	{
		public GeneratorAttribute(Type valueType, string category, string name, string description)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class SupportSqlTypeAttribute : Attribute
	{
		public SupportSqlTypeAttribute(SqlType sqlType)
		{
		}
	}

	/// <summary>
	/// The table being filled and the column the generator fills.
	/// </summary>
	public class GeneratorParameters
	{
		private readonly MIROVIAField m_Field;

		public GeneratorParameters(MIROVIATable table, MIROVIAField field)
		{
			Table = table;
			m_Field = field;
		}

		public MIROVIATable Table { get; private set; }

		public SqlType GetSqlType()
		{
			return m_Field.SqlType;
		}
	}

	/// <summary>
	/// The row being made: the values of the table's columns, by ordinal.
	/// </summary>
	public class OutputRow
	{
		private readonly MIROVIATable m_Table;
		private readonly object[] m_Values;

		public OutputRow(MIROVIATable table)
		{
			m_Table = table;
			m_Values = new object[table.Fields.Count];
		}

		public object this[int ordinal]
		{
			get { return m_Values[ordinal]; }
			set { m_Values[ordinal] = value; }
		}

		public string GetString(int ordinal)
		{
			return (string)m_Values[ordinal];
		}

		/// <exception cref="IndexOutOfRangeException">The table has no column of that name.</exception>
		public int GetOrdinal(string name)
		{
			for (int i = 0; i < m_Table.Fields.Count; i++)
			{
				if (String.Equals(m_Table.Fields[i].Name, name, StringComparison.OrdinalIgnoreCase))
					return i;
			}
			throw new IndexOutOfRangeException(name);
		}
	}

	public class GenerationSession
	{
		public GenerationSession(OutputRow outputRow)
		{
			OutputRow = outputRow;
		}

		public OutputRow OutputRow { get; private set; }
	}

	/// <summary>
	/// A plug-in's generator: the host sets its seed and reads one value per row from its
	/// enumerator.
	/// </summary>
	public abstract class GeneratorBase
	{
		protected GeneratorParameters m_Parameters;
		protected int m_Seed;

		protected GeneratorBase(GeneratorParameters parameters)
		{
			m_Parameters = parameters;
		}

		public int Seed
		{
			get { return m_Seed; }
			set { m_Seed = value; }
		}

		public abstract IEnumerator GetNonNullEnumerator(GenerationSession session);
	}

	/// <summary>
	/// How the host shows a generator's panel: in place, or behind an advanced button.
	/// </summary>
	public enum UIGeneratorStyle
	{
		SQLDataGenerator,
		AdvancedOnlyButton
	}

	public interface IGeneratorUIStyle
	{
		UIGeneratorStyle UIGeneratorStyle { get; }
	}

	public interface IGeneratorUI
	{
		UserControl UserControl { get; set; }
		IGeneratorSimpleUI IGeneratorSimpleUI { get; set; }
	}

	public class ModifiedGeneratorDataEventArgs : EventArgs
	{
		public ModifiedGeneratorDataEventArgs(MIROVIATable table, MIROVIAField field, bool reload)
		{
			Field = field;
		}

		public MIROVIAField Field { get; private set; }
	}

	public delegate void ModifiedGeneratorDataEventHandler(object sender, ModifiedGeneratorDataEventArgs e);

	/// <summary>
	/// A generator's panel: the host tells it the table and column, and it reports each change.
	/// </summary>
	public interface IGeneratorSimpleUI
	{
		void ConfigureFieldAndTable(MIROVIATable table, MIROVIAField field);
		ModifiedGeneratorDataEventHandler Modified { get; set; }
	}
}
