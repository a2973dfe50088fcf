// Stand-in for MbUnit 2 (not the real framework): the attributes of its XML data fixtures, and a
// runner that calls each [ForEachTest] method of each [DataFixture] class once per node that the
// method's xpath selects under the nodes that the fixture's [XmlDataProvider] selects.
//   MbUnit.Framework.exe TESTS.dll
// It prints each failure by fixture, method and node, ends with "N passed, N failed", and exits
// non-zero on a failure.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace MbUnit.Framework
{
	[AttributeUsage(AttributeTargets.Class)]
	public class DataFixtureAttribute : Attribute
	{
	}

	/// <summary>
	/// The XML file, relative to the test assembly's folder, and the xpath of the nodes whose
	/// children the fixture's tests take.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class XmlDataProviderAttribute : Attribute
	{
		public XmlDataProviderAttribute(string resourcePath, string xpath)
		{
			ResourcePath = resourcePath;
			XPath = xpath;
		}

		public string ResourcePath { get; private set; }
		public string XPath { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ForEachTestAttribute : Attribute
	{
		public ForEachTestAttribute(string xpath)
		{
			XPath = xpath;
		}

		public string XPath { get; private set; }
	}

	static class Runner
	{
		static int Main(string[] args)
		{
			Assembly tests = Assembly.LoadFrom(args[0]);
			int passed = 0, failed = 0;
			foreach (Type fixture in tests.GetTypes().Where(t => t.IsDefined(typeof(DataFixtureAttribute), false)))
			{
				XmlDataProviderAttribute provider = (XmlDataProviderAttribute)fixture.GetCustomAttributes(typeof(XmlDataProviderAttribute), false).Single();
				XmlDocument data = new XmlDocument();
				data.Load(Path.Combine(Path.GetDirectoryName(tests.Location), provider.ResourcePath.Replace('\\', Path.DirectorySeparatorChar)));
				foreach (MethodInfo method in fixture.GetMethods().Where(m => m.IsDefined(typeof(ForEachTestAttribute), false)))
				{
					string xpath = ((ForEachTestAttribute)method.GetCustomAttributes(typeof(ForEachTestAttribute), false)[0]).XPath;
					foreach (XmlNode node in data.SelectNodes(provider.XPath).Cast<XmlNode>().SelectMany(n => n.SelectNodes(xpath).Cast<XmlNode>()))
					{
						try
						{
							method.Invoke(Activator.CreateInstance(fixture), new object[] { node });
							passed++;
						}
						catch (TargetInvocationException e)
						{
							failed++;
							Console.WriteLine("Failed: {0}.{1} {2}: {3}", fixture.FullName, method.Name, node.OuterXml, e.InnerException.Message.Trim());
						}
					}
				}
			}
			Console.WriteLine("{0} passed, {1} failed", passed, failed);
			return failed == 0 ? 0 : 1;
		}
	}
}
