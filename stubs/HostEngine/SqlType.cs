// Stand-in for the data-generation host's engine (not the real host): the SQL column types that
// the plug-ins name.
namespace RedGate.SQLCompare.Engine
{
	public enum SqlType
	{
		SqlBinary,
		SqlChar,
		SqlImage,
		SqlNChar,
		SqlNText,
		SqlNVarChar,
		SqlText,
		SqlTimestamp,
		SqlVarBinary,
		SqlVarChar
	}
}
