/*
 * Generates salted password hashes as column data: each value hashes password text combined with
 * salt bytes, and is returned as raw bytes for binary columns or as a Base64 string for character
 * columns. The properties hold the column names, hash choice, salt order and text encoding.
 * GetNonNullEnumerator resolves the named columns once and builds one hash object. It then loops
 * without end, reading salt and text through GetBytes from the session's output row. With no
 * resolved text column, the text comes from a Random seeded with m_Seed, so the same seed gives
 * the same sequence.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using RedGate.SQLDataGenerator.Engine.Generators;
using RedGate.SQLCompare.Engine;
using System.Security.Cryptography;
using System.Data.SqlTypes;

namespace PasswordGenerator
{
	/// <summary>
	/// Picks the hash algorithm that GetNonNullEnumerator builds; output sizes are 16, 20, 32, 48
	/// and 64 bytes in order.
	/// </summary>
	public enum EncryptionType
    {
		MD5,
		SHA1,
		SHA256,
		SHA384,
		SHA512
    }

	/// <summary>
	/// Picks how GetBytes turns a text column's string into bytes; binary column values bypass it.
	/// </summary>
	public enum PasswordTextEncoding
    {
		UTF7,
		UTF8,
		UNICODE,
		BigEndianUnicode,
		UTF32,
		ASCII
    }

	/// <summary>
	/// AppendText puts the text bytes first and the salt after them; PrependText puts the salt
	/// first.
	/// </summary>
	public enum SaltCombiningMethod
    {
		AppendText,
		PrependText
    }

	[Generator(typeof(byte[]), "Business", "Password generator", "generates passwords")]
	[SupportSqlType(SqlType.SqlBinary)]
	[SupportSqlType(SqlType.SqlChar)]
	[SupportSqlType(SqlType.SqlImage)]
	[SupportSqlType(SqlType.SqlNChar)]
	[SupportSqlType(SqlType.SqlNText)]
	[SupportSqlType(SqlType.SqlNVarChar)]
	[SupportSqlType(SqlType.SqlText)]
	[SupportSqlType(SqlType.SqlTimestamp)]
	[SupportSqlType(SqlType.SqlVarBinary)]
	[SupportSqlType(SqlType.SqlVarChar)]
	public class PasswordGenerator : GeneratorBase, IGeneratorUIStyle, IGeneratorUI
	{
		/// <summary>
		/// Built on first read of UserControl and dropped by either UI setter.
		/// </summary>
		private PasswordGeneratorUI m_UI;

		#region Public Properties
		public string SaltColumn
        {
			get
			{
				return m_SaltColumn;
			}
			set
			{
				m_SaltColumn = value;
			}
		}
		public string PasswordTextColumn
		{
			get
			{
				return m_PasswordTextColumn;
			}
			set
			{
				m_PasswordTextColumn = value;
			}
		}
		public EncryptionType EncryptionType
		{
			get
			{
				return m_EncryptionType;
			}
			set
			{
				m_EncryptionType = value;
			}
		}
		public SaltCombiningMethod SaltCombiningMethod
		{
			get
			{
				return m_SaltCombiningMethod;
			}
			set
			{
				m_SaltCombiningMethod = value;
			}
		}
		public PasswordTextEncoding PasswordTextEncoding
		{
			get
			{
				return m_PasswordTextEncoding;
			}
			set
			{
				m_PasswordTextEncoding = value;
			}
		}
		#endregion Public Properties

		#region Private Class Variables
		/// <summary>
		/// Empty names leave the column unresolved, so salt is empty and text is random.
		/// </summary>
		private string m_SaltColumn = String.Empty;
		private string m_PasswordTextColumn = String.Empty;
		private EncryptionType m_EncryptionType = EncryptionType.SHA512;
		private SaltCombiningMethod m_SaltCombiningMethod = SaltCombiningMethod.AppendText;
		private PasswordTextEncoding m_PasswordTextEncoding = PasswordTextEncoding.UNICODE;

		#endregion Private Class Variables

		public PasswordGenerator(GeneratorParameters parameters)
			: base(parameters)
		{
		}

		public RedGate.SQLDataGenerator.Engine.Generators.UIGeneratorStyle UIGeneratorStyle
		{
			get { return RedGate.SQLDataGenerator.Engine.Generators.UIGeneratorStyle.AdvancedOnlyButton; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UserControl UserControl
		{
			get
			{
				// Created lazily so the editor exists only once it is asked for, and is then
				// reused.
				if (m_UI == null)
					m_UI = new PasswordGeneratorUI(this, m_Parameters);
				return m_UI;
			}
			// Any assigned value is ignored; clearing the field makes the next read build a fresh
			// control.
			set { m_UI = null; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGeneratorSimpleUI IGeneratorSimpleUI
		{
			// Returns null if the control does not implement IGeneratorSimpleUI.
			get { return UserControl as IGeneratorSimpleUI; }
			set { m_UI = null; }
		}

		private byte[] GetBytes(GenerationSession session, int columnIndex)
        {
			SqlType columnType = m_Parameters.Table.Fields[columnIndex].SqlType;
			// Binary columns yield their raw bytes when the value is SqlBinary, SqlBytes or
			// byte[]; any other value falls through to the string encoding below.
			if (columnType == SqlType.SqlBinary || columnType == SqlType.SqlImage || columnType == SqlType.SqlVarBinary)
			{
				Object columnValue = session.OutputRow[columnIndex];
				if (columnValue is SqlBinary)
					return ((SqlBinary)columnValue).Value;
				else if (columnValue is SqlBytes)
					return ((SqlBytes)columnValue).Value;
				else if (columnValue is byte[])
					return (byte[])columnValue;
			}

			switch (m_PasswordTextEncoding)
			{
				case PasswordTextEncoding.UTF7:
					return Encoding.UTF7.GetBytes(session.OutputRow.GetString(columnIndex));
				case PasswordTextEncoding.UTF8:
					return Encoding.UTF8.GetBytes(session.OutputRow.GetString(columnIndex));
				case PasswordTextEncoding.UNICODE:
					// For example, "ab" becomes 4 bytes here, against 2 with UTF8.
					return Encoding.Unicode.GetBytes(session.OutputRow.GetString(columnIndex));
				case PasswordTextEncoding.BigEndianUnicode:
					return Encoding.BigEndianUnicode.GetBytes(session.OutputRow.GetString(columnIndex));
				case PasswordTextEncoding.UTF32:
					return Encoding.UTF32.GetBytes(session.OutputRow.GetString(columnIndex));
				case PasswordTextEncoding.ASCII:
					return Encoding.ASCII.GetBytes(session.OutputRow.GetString(columnIndex));
				default:
					return Encoding.Unicode.GetBytes(session.OutputRow.GetString(columnIndex));
			}
        }

		public override IEnumerator GetNonNullEnumerator(GenerationSession session)
		{
			bool bReturnAsBase64String = false;

			SqlType columnType = m_Parameters.GetSqlType();
			// Character columns cannot hold raw hash bytes, so these types get the hash as Base64
			// text instead.
			if (columnType == SqlType.SqlChar || columnType == SqlType.SqlNChar || columnType == SqlType.SqlNVarChar
				|| columnType == SqlType.SqlNText || columnType == SqlType.SqlText || columnType == SqlType.SqlVarChar)
					bReturnAsBase64String = true;

			int nSaltOrdinal = -1;
			try
            {
				if (m_SaltColumn != null && m_SaltColumn.Length > 0)
					nSaltOrdinal = session.OutputRow.GetOrdinal(m_SaltColumn);
			}
			catch
            {
				nSaltOrdinal = -1;
			}

			int nPasswordTextOrdinal = -1;
			try
			{
				if (m_PasswordTextColumn != null && m_PasswordTextColumn.Length > 0)
					nPasswordTextOrdinal = session.OutputRow.GetOrdinal(m_PasswordTextColumn);
			}
			catch
			{
				nPasswordTextOrdinal = -1;
			}

			Random random = new Random(m_Seed);
			HashAlgorithm hash;
			switch (m_EncryptionType)
            {
				case EncryptionType.MD5:
					hash = new MD5CryptoServiceProvider();
					break;
				case EncryptionType.SHA1:
					hash = new SHA1Managed();
					break;
				case EncryptionType.SHA256:
					hash = new SHA256Managed();
					break;
				case EncryptionType.SHA384:
					hash = new SHA384Managed();
					break;
				case EncryptionType.SHA512:
					hash = new SHA512Managed();
					break;
				default:
					throw new ArgumentException("Unrecognized EncryptionType");
			}


			// The enumerator never ends, so the consumer stops pulling once it has enough values.
			// Salt and text are read from the output row at each step.
			while (true)
			{
				byte[] saltBytes;
				if (nSaltOrdinal >= 0)
					saltBytes = GetBytes(session, nSaltOrdinal);
				else
					saltBytes = new byte[0];

				byte[] textBytes;
				if (nPasswordTextOrdinal >= 0)
					textBytes = GetBytes(session, nPasswordTextOrdinal);
				else
					textBytes = Encoding.Unicode.GetBytes(random.Next().ToString());

				byte[] credentialBytes;
				if (saltBytes.Length >= 0)
				{
					// For example, 10 text bytes and 4 salt bytes give 14 bytes; with AppendText
					// the salt starts at offset 10.
					credentialBytes = new byte[textBytes.Length + saltBytes.Length];
					switch (m_SaltCombiningMethod)
                    {
						case SaltCombiningMethod.AppendText:
							Array.Copy(textBytes, 0, credentialBytes, 0, textBytes.Length);
							Array.Copy(saltBytes, 0, credentialBytes, textBytes.Length, saltBytes.Length);
							break;
						case SaltCombiningMethod.PrependText:
							Array.Copy(saltBytes, 0, credentialBytes, 0, saltBytes.Length);
							Array.Copy(textBytes, 0, credentialBytes, saltBytes.Length, textBytes.Length);
							break;
						default:
							throw new ArgumentException("Invalid SaltCombiningMethod");
                    }
				}
				else
					credentialBytes = textBytes;

				// The same hash object serves every value. For example, SHA512 gives 64 bytes,
				// which become 88 Base64 characters, while MD5's 16 bytes become 24.
				byte[] generatedPassword = hash.ComputeHash(credentialBytes);

				if (bReturnAsBase64String)
					yield return Convert.ToBase64String(generatedPassword);
				else
					yield return generatedPassword;
			}
		}
	}
}
