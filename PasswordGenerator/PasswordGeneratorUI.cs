/*
 * Edits five settings of a PasswordGenerator through drop-down lists. The constructor fills the
 * algorithm, salt order and encoding lists from their enum values and selects the generator's
 * current ones. ConfigureFieldAndTable later fills the two column lists from the table and selects
 * the generator's column names. Each SelectedIndexChanged handler writes the chosen item into the
 * generator and then calls OnModified, which sends the table and field to the host's Modified
 * callback. The column lists stay empty until ConfigureFieldAndTable is called, so the host must
 * call it before a salt or text column can be picked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RedGate.SQLDataGenerator.Engine.Generators;
using RedGate.SQLDataGenerator.Engine.Project;

namespace PasswordGenerator
{
	/// <summary>
	/// Options panel: the salt and text columns, chosen among the table's other columns, and the
	/// algorithm, salt order and text encoding; each change is written to the generator and reported
	/// to the host.
	/// </summary>
	public class PasswordGeneratorUI : UserControl, IGeneratorSimpleUI
	{
		#region Fields - Draw

		private Label m_SaltColumnLabel;
		private ComboBox m_SaltColumn;
		private Label m_PasswordTextColumnLabel;
		private ComboBox m_PasswordTextColumn;
		private Label m_EncryptionTypeLabel;
		private ComboBox m_EncryptionType;
		private Label m_SaltCombiningMethodLabel;
		private ComboBox m_SaltCombiningMethod;
		private Label m_PasswordTextEncodingLabel;
		private ComboBox m_PasswordTextEncoding;
		/// <summary>
		/// The handlers set this generator's properties in place; the panel keeps no copy of its
		/// own.
		/// </summary>
		private readonly PasswordGenerator m_Generator;
		private readonly GeneratorParameters m_GeneratorParameters;
		private IContainer components = null;

		#endregion

		#region Constructor

		public PasswordGeneratorUI(PasswordGenerator generator, GeneratorParameters generatorParameters)
		{
			m_Generator = generator;
			m_GeneratorParameters = generatorParameters;
			InitializeComponent();

			// No handler is attached yet, so showing the generator's values reports nothing.
			foreach (object value in Enum.GetValues(typeof(EncryptionType))) m_EncryptionType.Items.Add(value);
			// The items are the boxed values from Enum.GetValues, so the generator's current value
			// compares equal to one of them and is found.
			m_EncryptionType.SelectedItem = m_Generator.EncryptionType;
			foreach (object value in Enum.GetValues(typeof(SaltCombiningMethod))) m_SaltCombiningMethod.Items.Add(value);
			m_SaltCombiningMethod.SelectedItem = m_Generator.SaltCombiningMethod;
			foreach (object value in Enum.GetValues(typeof(PasswordTextEncoding))) m_PasswordTextEncoding.Items.Add(value);
			m_PasswordTextEncoding.SelectedItem = m_Generator.PasswordTextEncoding;
		}

		#endregion

		#region IGeneratorSimpleUI Members

		/// <summary>
		/// Null until the host sets Modified; selections made before then update the generator but
		/// are not reported.
		/// </summary>
		private ModifiedGeneratorDataEventHandler m_Modified;

		private MIROVIATable m_Table;
		private MIROVIAField m_Field;

		public void ConfigureFieldAndTable(MIROVIATable table, MIROVIAField field)
		{
			m_Table = table;
			m_Field = field;

			// The salt and text come from the row's other columns; an empty choice means none.
			// Selecting the current values raises SelectedIndexChanged, which reports Modified.
			foreach (ComboBox columns in new ComboBox[] { m_SaltColumn, m_PasswordTextColumn })
			{
				// Clearing first lets a repeat call for another table replace the names rather
				// than add to them.
				columns.Items.Clear();
				columns.Items.Add(String.Empty);
				foreach (MIROVIAField other in table.Fields)
				{
					// Compared by reference, so the column being generated is never offered as its
					// own salt or text source.
					if (other != field) columns.Items.Add(other.Name);
				}
			}
			m_SaltColumn.SelectedItem = m_Generator.SaltColumn;
			m_PasswordTextColumn.SelectedItem = m_Generator.PasswordTextColumn;
		}

		public ModifiedGeneratorDataEventHandler Modified
		{
			get { return m_Modified; }
			set { m_Modified = value; }
		}

		#endregion

		private void OnModified()
		{
			if (m_Modified != null) m_Modified(this, new ModifiedGeneratorDataEventArgs(m_Table, m_Field, false));
		}

		private void m_SaltColumn_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Picking the empty first item stores String.Empty, not null.
			m_Generator.SaltColumn = (string)m_SaltColumn.SelectedItem;
			OnModified();
		}

		private void m_PasswordTextColumn_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_Generator.PasswordTextColumn = (string)m_PasswordTextColumn.SelectedItem;
			OnModified();
		}

		private void m_EncryptionType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The cast unboxes the enum value that the constructor placed in the list.
			m_Generator.EncryptionType = (EncryptionType)m_EncryptionType.SelectedItem;
			OnModified();
		}

		private void m_SaltCombiningMethod_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_Generator.SaltCombiningMethod = (SaltCombiningMethod)m_SaltCombiningMethod.SelectedItem;
			OnModified();
		}

		private void m_PasswordTextEncoding_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_Generator.PasswordTextEncoding = (PasswordTextEncoding)m_PasswordTextEncoding.SelectedItem;
			OnModified();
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
			this.m_SaltColumnLabel = new System.Windows.Forms.Label();
			this.m_SaltColumn = new System.Windows.Forms.ComboBox();
			this.m_PasswordTextColumnLabel = new System.Windows.Forms.Label();
			this.m_PasswordTextColumn = new System.Windows.Forms.ComboBox();
			this.m_EncryptionTypeLabel = new System.Windows.Forms.Label();
			this.m_EncryptionType = new System.Windows.Forms.ComboBox();
			this.m_SaltCombiningMethodLabel = new System.Windows.Forms.Label();
			this.m_SaltCombiningMethod = new System.Windows.Forms.ComboBox();
			this.m_PasswordTextEncodingLabel = new System.Windows.Forms.Label();
			this.m_PasswordTextEncoding = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// m_SaltColumnLabel
			// 
			this.m_SaltColumnLabel.AutoSize = true;
			this.m_SaltColumnLabel.Location = new System.Drawing.Point(8, 11);
			this.m_SaltColumnLabel.Name = "m_SaltColumnLabel";
			this.m_SaltColumnLabel.TabIndex = 0;
			this.m_SaltColumnLabel.Text = "Salt column";
			// 
			// m_SaltColumn
			// 
			this.m_SaltColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_SaltColumn.Location = new System.Drawing.Point(130, 8);
			this.m_SaltColumn.Name = "m_SaltColumn";
			this.m_SaltColumn.Size = new System.Drawing.Size(160, 21);
			this.m_SaltColumn.TabIndex = 1;
			this.m_SaltColumn.SelectedIndexChanged += new System.EventHandler(this.m_SaltColumn_SelectedIndexChanged);
			// 
			// m_PasswordTextColumnLabel
			// 
			this.m_PasswordTextColumnLabel.AutoSize = true;
			this.m_PasswordTextColumnLabel.Location = new System.Drawing.Point(8, 39);
			this.m_PasswordTextColumnLabel.Name = "m_PasswordTextColumnLabel";
			this.m_PasswordTextColumnLabel.TabIndex = 2;
			this.m_PasswordTextColumnLabel.Text = "Password text column";
			// 
			// m_PasswordTextColumn
			// 
			this.m_PasswordTextColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_PasswordTextColumn.Location = new System.Drawing.Point(130, 36);
			this.m_PasswordTextColumn.Name = "m_PasswordTextColumn";
			this.m_PasswordTextColumn.Size = new System.Drawing.Size(160, 21);
			this.m_PasswordTextColumn.TabIndex = 3;
			this.m_PasswordTextColumn.SelectedIndexChanged += new System.EventHandler(this.m_PasswordTextColumn_SelectedIndexChanged);
			// 
			// m_EncryptionTypeLabel
			// 
			this.m_EncryptionTypeLabel.AutoSize = true;
			this.m_EncryptionTypeLabel.Location = new System.Drawing.Point(8, 67);
			this.m_EncryptionTypeLabel.Name = "m_EncryptionTypeLabel";
			this.m_EncryptionTypeLabel.TabIndex = 4;
			this.m_EncryptionTypeLabel.Text = "Algorithm";
			// 
			// m_EncryptionType
			// 
			this.m_EncryptionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_EncryptionType.Location = new System.Drawing.Point(130, 64);
			this.m_EncryptionType.Name = "m_EncryptionType";
			this.m_EncryptionType.Size = new System.Drawing.Size(160, 21);
			this.m_EncryptionType.TabIndex = 5;
			this.m_EncryptionType.SelectedIndexChanged += new System.EventHandler(this.m_EncryptionType_SelectedIndexChanged);
			// 
			// m_SaltCombiningMethodLabel
			// 
			this.m_SaltCombiningMethodLabel.AutoSize = true;
			this.m_SaltCombiningMethodLabel.Location = new System.Drawing.Point(8, 95);
			this.m_SaltCombiningMethodLabel.Name = "m_SaltCombiningMethodLabel";
			this.m_SaltCombiningMethodLabel.TabIndex = 6;
			this.m_SaltCombiningMethodLabel.Text = "Salt order";
			// 
			// m_SaltCombiningMethod
			// 
			this.m_SaltCombiningMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_SaltCombiningMethod.Location = new System.Drawing.Point(130, 92);
			this.m_SaltCombiningMethod.Name = "m_SaltCombiningMethod";
			this.m_SaltCombiningMethod.Size = new System.Drawing.Size(160, 21);
			this.m_SaltCombiningMethod.TabIndex = 7;
			this.m_SaltCombiningMethod.SelectedIndexChanged += new System.EventHandler(this.m_SaltCombiningMethod_SelectedIndexChanged);
			// 
			// m_PasswordTextEncodingLabel
			// 
			this.m_PasswordTextEncodingLabel.AutoSize = true;
			this.m_PasswordTextEncodingLabel.Location = new System.Drawing.Point(8, 123);
			this.m_PasswordTextEncodingLabel.Name = "m_PasswordTextEncodingLabel";
			this.m_PasswordTextEncodingLabel.TabIndex = 8;
			this.m_PasswordTextEncodingLabel.Text = "Text encoding";
			// 
			// m_PasswordTextEncoding
			// 
			this.m_PasswordTextEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_PasswordTextEncoding.Location = new System.Drawing.Point(130, 120);
			this.m_PasswordTextEncoding.Name = "m_PasswordTextEncoding";
			this.m_PasswordTextEncoding.Size = new System.Drawing.Size(160, 21);
			this.m_PasswordTextEncoding.TabIndex = 9;
			this.m_PasswordTextEncoding.SelectedIndexChanged += new System.EventHandler(this.m_PasswordTextEncoding_SelectedIndexChanged);
			// 
			// PasswordGeneratorUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_SaltColumnLabel);
			this.Controls.Add(this.m_SaltColumn);
			this.Controls.Add(this.m_PasswordTextColumnLabel);
			this.Controls.Add(this.m_PasswordTextColumn);
			this.Controls.Add(this.m_EncryptionTypeLabel);
			this.Controls.Add(this.m_EncryptionType);
			this.Controls.Add(this.m_SaltCombiningMethodLabel);
			this.Controls.Add(this.m_SaltCombiningMethod);
			this.Controls.Add(this.m_PasswordTextEncodingLabel);
			this.Controls.Add(this.m_PasswordTextEncoding);
			this.Name = "PasswordGeneratorUI";
			this.Size = new System.Drawing.Size(300, 148);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
