using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.CSharp;

using RedGate.SQLDataGenerator.Engine.Generators;

namespace CodeGenerator
{
	/// <summary>
	/// Produces the values that C# code typed by the user yields. The code holds a public class with
	/// a public static IEnumerable Generate(Random random); random is seeded from the generator's
	/// seed, so the same seed gives the same values.
	/// </summary>
	[Generator(typeof(object), "Business", "C# code", "Generates the values that C# code yields")]
	public class CodeGenerator : GeneratorBase, IGeneratorUIStyle, IGeneratorUI
	{
		private CodeGeneratorUI m_UI;

		private string m_Source =
@"using System;
using System.Collections;

public class Values
{
	// Each value this method yields fills one row.
	public static IEnumerable Generate(Random random)
	{
		while (true)
			yield return ""Item"" + random.Next(1000);
	}
}
";
		private string m_CompiledSource;
		private MethodInfo m_Generate;

		public string Source
		{
			get { return m_Source; }
			set { m_Source = value; }
		}

		public CodeGenerator(GeneratorParameters parameters)
			: base(parameters)
		{
		}

		#region IGeneratorUIStyle Members

		public UIGeneratorStyle UIGeneratorStyle
		{
			get { return UIGeneratorStyle.SQLDataGenerator; }
		}

		#endregion

		#region IGeneratorUI Members

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UserControl UserControl
		{
			get
			{
				// Built lazily; either setter discards it, so the next read builds a fresh one.
				if (m_UI == null) m_UI = new CodeGeneratorUI(this, m_Parameters);
				return m_UI;
			}
			set { m_UI = null; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGeneratorSimpleUI IGeneratorSimpleUI
		{
			get { return UserControl as IGeneratorSimpleUI; }
			set { m_UI = null; }
		}

		#endregion

		/// <summary>
		/// Compiles Source into an assembly in memory.
		/// </summary>
		/// <exception cref="InvalidOperationException">The compiler's errors, or no Generate method.</exception>
		public void Compile()
		{
			CompilerParameters options = new CompilerParameters(new string[] { "System.dll", "System.Core.dll" });
			options.GenerateInMemory = true;
			CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, m_Source);
			if (results.Errors.HasErrors)
				throw new InvalidOperationException(String.Join(Environment.NewLine,
					results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString()).ToArray()));

			m_Generate = results.CompiledAssembly.GetExportedTypes()
				.Select(t => t.GetMethod("Generate", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(Random) }, null))
				.FirstOrDefault(m => m != null && typeof(IEnumerable).IsAssignableFrom(m.ReturnType));
			if (m_Generate == null)
				throw new InvalidOperationException("The code has no public class with a public static IEnumerable Generate(Random random).");
			m_CompiledSource = m_Source;
		}

		public override IEnumerator GetNonNullEnumerator(GenerationSession session)
		{
			if (m_CompiledSource != m_Source) Compile();
			return ((IEnumerable)m_Generate.Invoke(null, new object[] { new Random(m_Seed) })).GetEnumerator();
		}
	}
}
