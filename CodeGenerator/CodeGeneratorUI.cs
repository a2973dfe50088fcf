/*
 * Lets the user edit a code generator's source text and compile it. ConfigureFieldAndTable stores
 * the table and field and loads the generator's current source into the text box. Every edit
 * writes the text straight back to the generator, and both edits and the Compile button call the
 * Modified handler, when one is set, with the stored table and field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RedGate.SQLDataGenerator.Engine.Generators;

namespace CodeGenerator
{
	public class CodeGeneratorUI : UserControl, IGeneratorSimpleUI
	{
		#region Fields - Draw

		private TextBox m_SourceTextBox;
		private readonly CodeGenerator m_CodeGenerator;
		private readonly GeneratorParameters m_GeneratorParameters;

		#endregion

		#region Constructor

		public CodeGeneratorUI(CodeGenerator codeGenerator, GeneratorParameters generatorParameters)
		{
			m_CodeGenerator = codeGenerator;
			m_GeneratorParameters = generatorParameters;
			InitializeComponent();
		}

		#endregion

		#region IGeneratorSimpleUI Members

		private ModifiedGeneratorDataEventHandler m_Modified;

		private RedGate.SQLDataGenerator.Engine.Project.MIROVIATable m_Table;
		private RedGate.SQLDataGenerator.Engine.Project.MIROVIAField m_Field;
		private Panel panel1;
		private Button m_Compile;
		private IContainer components = null;

		public void ConfigureFieldAndTable(RedGate.SQLDataGenerator.Engine.Project.MIROVIATable table, RedGate.SQLDataGenerator.Engine.Project.MIROVIAField field)
		{
			m_Table = table;
			m_Field = field;

			// Setting Text raises TextChanged when the value differs, so loading also writes the
			// source back and calls Modified once.
			m_SourceTextBox.Text = m_CodeGenerator.Source;
		}

		public ModifiedGeneratorDataEventHandler Modified
		{
			get { return m_Modified; }
			set { m_Modified = value; }
		}

		#endregion

		private void m_SourceTextBox_TextChanged(object sender, EventArgs e)
		{
			m_CodeGenerator.Source = m_SourceTextBox.Text;
			if (m_Modified != null) m_Modified(this, new ModifiedGeneratorDataEventArgs(m_Table, m_Field, false));
		}

		private void m_Compile_Click(object sender, EventArgs e)
		{
			// If Compile throws, Modified is not called.
			m_CodeGenerator.Compile();
			if (m_Modified != null) m_Modified(this, new ModifiedGeneratorDataEventArgs(m_Table, m_Field, false));
		}

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.m_SourceTextBox = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_Compile = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_SourceTextBox
			// 
			this.m_SourceTextBox.AcceptsReturn = true;
			this.m_SourceTextBox.AcceptsTab = true;
			this.m_SourceTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_SourceTextBox.Location = new System.Drawing.Point(0, 32);
			this.m_SourceTextBox.Multiline = true;
			this.m_SourceTextBox.Name = "m_SourceTextBox";
			this.m_SourceTextBox.Size = new System.Drawing.Size(356, 221);
			this.m_SourceTextBox.TabIndex = 0;
			this.m_SourceTextBox.TextChanged += new System.EventHandler(this.m_SourceTextBox_TextChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.m_Compile);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(356, 32);
			this.panel1.TabIndex = 1;
			// 
			// m_Compile
			// 
			this.m_Compile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Compile.AutoSize = true;
			this.m_Compile.Location = new System.Drawing.Point(273, 4);
			this.m_Compile.Name = "m_Compile";
			this.m_Compile.Size = new System.Drawing.Size(78, 23);
			this.m_Compile.TabIndex = 1;
			this.m_Compile.Text = "Compile";
			this.m_Compile.UseVisualStyleBackColor = true;
			this.m_Compile.Click += new System.EventHandler(this.m_Compile_Click);
			// 
			// CodeGeneratorUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_SourceTextBox);
			this.Controls.Add(this.panel1);
			this.Name = "CodeGeneratorUI";
			this.Size = new System.Drawing.Size(356, 253);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
