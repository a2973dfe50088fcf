/*
 * Tests a generator that compiles C# source, here one whose Values.Generate(Random) yields values
 * without end, and hands out what it yields. Equal seeds must give equal values, source that fails
 * to compile must throw with the compiler's message, and the panel must both edit Source and
 * compile it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using NUnit.Framework;
using RedGate.SQLCompare.Engine;
using RedGate.SQLDataGenerator.Engine.Generators;
using RedGate.SQLDataGenerator.Engine.Project;

namespace MIROVIA.Tests
{
	[TestFixture]
	public class CodeGeneratorTests
	{
		/// <summary>
		/// The i-th value is i*10 plus 0 to 9. For example, i = 3 lies in 30–39, so value / 10
		/// gives back the index whatever the seed, while the random digit lets runs with different
		/// seeds differ.
		/// </summary>
		private const string Counter = "public class Values { public static System.Collections.IEnumerable Generate(System.Random random) { for (int i = 0; ; i++) yield return i * 10 + random.Next(10); } }";

		private static CodeGenerator.CodeGenerator NewGenerator(int seed, string source)
		{
			MIROVIAField field = new MIROVIAField("Value", SqlType.SqlVarChar);
			CodeGenerator.CodeGenerator generator = new CodeGenerator.CodeGenerator(new GeneratorParameters(new MIROVIATable("Items", new[] { field }), field));
			generator.Seed = seed;
			generator.Source = source;
			return generator;
		}

		private static List<object> Generate(CodeGenerator.CodeGenerator generator, int count)
		{
			List<object> values = new List<object>();
			IEnumerator enumerator = generator.GetNonNullEnumerator(new GenerationSession(null));
			// The source's loop never ends, so count alone stops the draw.
			while (values.Count < count && enumerator.MoveNext())
				values.Add(enumerator.Current);
			return values;
		}

		[Test]
		public void Source_YieldsItsValuesAndSameSeedSameValues()
		{
			List<object> values = Generate(NewGenerator(7, Counter), 20);

			for (int i = 0; i < values.Count; i++)
				Assert.AreEqual(i, (int)values[i] / 10);
			CollectionAssert.AreEqual(values, Generate(NewGenerator(7, Counter), 20));
		}

		[Test]
		public void BrokenSource_ThrowsWithTheCompilersMessage()
		{
			InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => NewGenerator(1, "public class Values {").Compile());
			StringAssert.Contains("error CS", e.Message);
		}

		[Test]
		public void Panel_TypingSetsSourceAndRaisesModified_CompileButtonCompiles()
		{
			CodeGenerator.CodeGenerator generator = NewGenerator(1, Counter);
			int modified = 0;
			generator.IGeneratorSimpleUI.Modified = delegate { modified++; };
			Control panel = generator.UserControl;

			panel.Controls["m_SourceTextBox"].Text = "public class";

			Assert.AreEqual("public class", generator.Source);
			Assert.AreEqual(1, modified);
			// The button sits inside panel1, so it is looked up through that panel. Clicking it
			// with the unfinished "public class" just typed must throw.
			Button compile = (Button)panel.Controls["panel1"].Controls["m_Compile"];
			Assert.Throws<InvalidOperationException>(compile.PerformClick);
		}
	}
}
