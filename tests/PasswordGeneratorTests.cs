/*
 * Tests the password generator, which hashes the Password column's text combined with the Salt
 * column's value from the same row. A text hash column gets Base64, a binary one gets the raw
 * digest, a salt column absent from the table means no salt, and the panel's algorithm box sets
 * EncryptionType.
 */
using System.Collections;
using System.Windows.Forms;
using NUnit.Framework;
using PasswordGenerator;
using RedGate.SQLCompare.Engine;
using RedGate.SQLDataGenerator.Engine.Generators;
using RedGate.SQLDataGenerator.Engine.Project;

namespace MIROVIA.Tests
{
	[TestFixture]
	public class PasswordGeneratorTests
	{
		private MIROVIATable m_Table;
		private PasswordGenerator.PasswordGenerator m_Generator;

		/// <summary>
		/// A table of the hash column, a Salt column and a Password column, as the host describes it.
		/// </summary>
		private void NewGenerator(SqlType hashType)
		{
			MIROVIAField hash = new MIROVIAField("Hash", hashType);
			m_Table = new MIROVIATable("Users", new[] { hash, new MIROVIAField("Salt", SqlType.SqlVarChar), new MIROVIAField("Password", SqlType.SqlNVarChar) });
			m_Generator = new PasswordGenerator.PasswordGenerator(new GeneratorParameters(m_Table, hash));
			m_Generator.SaltColumn = "Salt";
			m_Generator.PasswordTextColumn = "Password";
			m_Generator.EncryptionType = EncryptionType.SHA1;
			m_Generator.PasswordTextEncoding = PasswordTextEncoding.UTF8;
		}

		/// <summary>
		/// The value generated for a row whose Salt and Password columns hold salt and text.
		/// </summary>
		private object Generate(string salt, string text)
		{
			OutputRow row = new OutputRow(m_Table);
			IEnumerator values = m_Generator.GetNonNullEnumerator(new GenerationSession(row));
			// The cells are set after the enumerator is made but before MoveNext, when the value
			// is taken. Indexes 1 and 2 are Salt and Password in the order NewGenerator gave them.
			row[1] = salt;
			row[2] = text;
			values.MoveNext();
			return values.Current;
		}

		[Test]
		public void TextColumn_Base64OfHashWithSaltAppendedOrPrepended()
		{
			NewGenerator(SqlType.SqlVarChar);
			// By default the salt follows the text, so "ab" and "c" hash as "abc"; PrependText
			// below gives "cab".
			Assert.AreEqual("qZk+NkcGgWq6PiVxeFDCbJzQ2J0=", Generate("c", "ab"), "SHA1 of abc");

			m_Generator.SaltCombiningMethod = SaltCombiningMethod.PrependText;
			Assert.AreEqual("CY6geqTG+vm+QoeXy3KzSrow3XE=", Generate("c", "ab"), "SHA1 of cab");
		}

		[Test]
		public void BinaryColumn_RawBytesOfTheAlgorithmsLength()
		{
			NewGenerator(SqlType.SqlVarBinary);
			m_Generator.EncryptionType = EncryptionType.SHA512;
			// SHA-512 gives 512 bits, and 512 / 8 = 64 bytes.
			Assert.AreEqual(64, ((byte[])Generate("c", "ab")).Length);
		}

		[Test]
		public void SaltColumnNotInTable_NoSalt()
		{
			NewGenerator(SqlType.SqlVarChar);
			// With no column named "Missing", the salt "c" plays no part and only "ab" is hashed.
			m_Generator.SaltColumn = "Missing";
			Assert.AreEqual("2iNhTgJGmg18e9G9q1ycR0sZBNw=", Generate("c", "ab"), "SHA1 of ab");
		}

		[Test]
		public void Panel_ChoosingAnAlgorithmSetsPropertyAndRaisesModified()
		{
			NewGenerator(SqlType.SqlVarChar);
			int modified = 0;
			m_Generator.IGeneratorSimpleUI.Modified = delegate { modified++; };

			((ComboBox)m_Generator.UserControl.Controls["m_EncryptionType"]).SelectedItem = EncryptionType.MD5;

			Assert.AreEqual(EncryptionType.MD5, m_Generator.EncryptionType);
			Assert.AreEqual(1, modified);
		}
	}
}
