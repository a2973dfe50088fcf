// Stand-in for the data-generation host's engine (not the real host): the table being filled and
// its columns.
using System.Collections.Generic;
using RedGate.SQLCompare.Engine;

namespace RedGate.SQLDataGenerator.Engine.Project
{
	public class MIROVIAField
	{
		public MIROVIAField(string name, SqlType sqlType)
		{
			Name = name;
			SqlType = sqlType;
		}

		public string Name { get; private set; }
		public SqlType SqlType { get; private set; }
	}

	public class MIROVIATable
	{
		public MIROVIATable(string name, IList<MIROVIAField> fields)
		{
			Name = name;
			Fields = fields;
		}

		public string Name { get; private set; }
		public IList<MIROVIAField> Fields { get; private set; }
	}
}
