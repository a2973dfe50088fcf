/*
 * Mirrors six on/off options of an IPv4AddressGenerator in check boxes. The constructor copies
 * each option into its box. From then on, each box's CheckedChanged handler writes the box's state
 * straight into the generator and calls OnModified. OnModified passes the table and column given
 * by ConfigureFieldAndTable to the host's Modified callback. The panel keeps no settings of its
 * own, so the generator holds the only copy.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RedGate.SQLDataGenerator.Engine.Generators;

namespace IPAddress
{
	/// <summary>
	/// Options panel: one check box per address class option, each change written to the generator
	/// and reported to the host.
	/// </summary>
	public class IPv4AddressGeneratorUI : UserControl, IGeneratorSimpleUI
	{
		#region Fields - Draw
		private CheckBox m_ClassA;
		private CheckBox m_ClassB;
		private CheckBox m_ClassC;
		private CheckBox m_Local;
		private CheckBox m_Loopback;
		private CheckBox m_Multicast;
		/// <summary>
		/// Shared with the generator's owner; the handlers change its properties in place, so no
		/// separate apply step is needed.
		/// </summary>
		private readonly IPv4AddressGenerator m_Generator;
		private readonly GeneratorParameters m_GeneratorParameters;
		private IContainer components = null;

		#endregion

		#region Constructor

		public IPv4AddressGeneratorUI(IPv4AddressGenerator generator, GeneratorParameters generatorParameters)
		{
			m_Generator = generator;
			m_GeneratorParameters = generatorParameters;
			InitializeComponent();

			// Each box shows the generator's current value; no handler is attached yet, so nothing
			// is reported.
			m_ClassA.Checked = m_Generator.IncludeRemoteClassAAddresses;
			// The CheckedChanged handlers are already attached by InitializeComponent, so a box
			// whose value changes here writes that same value back into the generator.
			m_ClassB.Checked = m_Generator.IncludeRemoteClassBAddresses;
			m_ClassC.Checked = m_Generator.IncludeRemoteClassCAddresses;
			m_Local.Checked = m_Generator.LocalAddresses;
			m_Loopback.Checked = m_Generator.IncludeLoopbackAddresses;
			m_Multicast.Checked = m_Generator.IncludeMulticastAddresses;
		}

		#endregion

		#region IGeneratorSimpleUI Members

		/// <summary>
		/// Null until the host sets Modified; changes made before then still reach the generator
		/// but are not reported.
		/// </summary>
		private ModifiedGeneratorDataEventHandler m_Modified;

		/// <summary>
		/// Both stay null until ConfigureFieldAndTable runs, and they are only passed back in each
		/// report.
		/// </summary>
		private RedGate.SQLDataGenerator.Engine.Project.MIROVIATable m_Table;
		private RedGate.SQLDataGenerator.Engine.Project.MIROVIAField m_Field;

		public void ConfigureFieldAndTable(RedGate.SQLDataGenerator.Engine.Project.MIROVIATable table, RedGate.SQLDataGenerator.Engine.Project.MIROVIAField field)
		{
			m_Table = table;
			m_Field = field;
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

		private void m_ClassA_CheckedChanged(object sender, EventArgs e)
		{
			// The generator is updated before OnModified so that a host which regenerates in its
			// callback sees the new value.
			m_Generator.IncludeRemoteClassAAddresses = m_ClassA.Checked;
			OnModified();
		}

		private void m_ClassB_CheckedChanged(object sender, EventArgs e)
		{
			m_Generator.IncludeRemoteClassBAddresses = m_ClassB.Checked;
			OnModified();
		}

		private void m_ClassC_CheckedChanged(object sender, EventArgs e)
		{
			m_Generator.IncludeRemoteClassCAddresses = m_ClassC.Checked;
			OnModified();
		}

		private void m_Local_CheckedChanged(object sender, EventArgs e)
		{
			m_Generator.LocalAddresses = m_Local.Checked;
			OnModified();
		}

		private void m_Loopback_CheckedChanged(object sender, EventArgs e)
		{
			m_Generator.IncludeLoopbackAddresses = m_Loopback.Checked;
			OnModified();
		}

		private void m_Multicast_CheckedChanged(object sender, EventArgs e)
		{
			m_Generator.IncludeMulticastAddresses = m_Multicast.Checked;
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
			this.m_ClassA = new System.Windows.Forms.CheckBox();
			this.m_ClassB = new System.Windows.Forms.CheckBox();
			this.m_ClassC = new System.Windows.Forms.CheckBox();
			this.m_Local = new System.Windows.Forms.CheckBox();
			this.m_Loopback = new System.Windows.Forms.CheckBox();
			this.m_Multicast = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// m_ClassA
			// 
			this.m_ClassA.AutoSize = true;
			this.m_ClassA.Location = new System.Drawing.Point(8, 8);
			this.m_ClassA.Name = "m_ClassA";
			this.m_ClassA.Size = new System.Drawing.Size(220, 17);
			this.m_ClassA.TabIndex = 0;
			this.m_ClassA.Text = "Class A addresses";
			this.m_ClassA.UseVisualStyleBackColor = true;
			this.m_ClassA.CheckedChanged += new System.EventHandler(this.m_ClassA_CheckedChanged);
			// 
			// m_ClassB
			// 
			this.m_ClassB.AutoSize = true;
			this.m_ClassB.Location = new System.Drawing.Point(8, 32);
			this.m_ClassB.Name = "m_ClassB";
			this.m_ClassB.Size = new System.Drawing.Size(220, 17);
			this.m_ClassB.TabIndex = 1;
			this.m_ClassB.Text = "Class B addresses";
			this.m_ClassB.UseVisualStyleBackColor = true;
			this.m_ClassB.CheckedChanged += new System.EventHandler(this.m_ClassB_CheckedChanged);
			// 
			// m_ClassC
			// 
			this.m_ClassC.AutoSize = true;
			this.m_ClassC.Location = new System.Drawing.Point(8, 56);
			this.m_ClassC.Name = "m_ClassC";
			this.m_ClassC.Size = new System.Drawing.Size(220, 17);
			this.m_ClassC.TabIndex = 2;
			this.m_ClassC.Text = "Class C addresses";
			this.m_ClassC.UseVisualStyleBackColor = true;
			this.m_ClassC.CheckedChanged += new System.EventHandler(this.m_ClassC_CheckedChanged);
			// 
			// m_Local
			// 
			this.m_Local.AutoSize = true;
			this.m_Local.Location = new System.Drawing.Point(8, 80);
			this.m_Local.Name = "m_Local";
			this.m_Local.Size = new System.Drawing.Size(220, 17);
			this.m_Local.TabIndex = 3;
			this.m_Local.Text = "Local (private) addresses only";
			this.m_Local.UseVisualStyleBackColor = true;
			this.m_Local.CheckedChanged += new System.EventHandler(this.m_Local_CheckedChanged);
			// 
			// m_Loopback
			// 
			this.m_Loopback.AutoSize = true;
			this.m_Loopback.Location = new System.Drawing.Point(8, 104);
			this.m_Loopback.Name = "m_Loopback";
			this.m_Loopback.Size = new System.Drawing.Size(220, 17);
			this.m_Loopback.TabIndex = 4;
			this.m_Loopback.Text = "Loopback addresses";
			this.m_Loopback.UseVisualStyleBackColor = true;
			this.m_Loopback.CheckedChanged += new System.EventHandler(this.m_Loopback_CheckedChanged);
			// 
			// m_Multicast
			// 
			this.m_Multicast.AutoSize = true;
			this.m_Multicast.Location = new System.Drawing.Point(8, 128);
			this.m_Multicast.Name = "m_Multicast";
			this.m_Multicast.Size = new System.Drawing.Size(220, 17);
			this.m_Multicast.TabIndex = 5;
			this.m_Multicast.Text = "Multicast addresses";
			this.m_Multicast.UseVisualStyleBackColor = true;
			this.m_Multicast.CheckedChanged += new System.EventHandler(this.m_Multicast_CheckedChanged);
			// 
			// IPv4AddressGeneratorUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_ClassA);
			this.Controls.Add(this.m_ClassB);
			this.Controls.Add(this.m_ClassC);
			this.Controls.Add(this.m_Local);
			this.Controls.Add(this.m_Loopback);
			this.Controls.Add(this.m_Multicast);
			this.Name = "IPv4AddressGeneratorUI";
			this.Size = new System.Drawing.Size(260, 156);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
