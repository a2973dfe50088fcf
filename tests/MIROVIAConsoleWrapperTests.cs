/*
 * Checks that Execute throws FileNotFoundException naming whichever file is missing, the console
 * application or the project. The test assembly serves as the file that exists.
 */
using System.IO;
using MIROVIA.UnitTesting;
using NUnit.Framework;

namespace MIROVIA.Tests
{
	[TestFixture]
	public class MIROVIAConsoleWrapperTests
	{
		private static readonly string s_ExistingFile = typeof(MIROVIAConsoleWrapperTests).Assembly.Location;

		[Test]
		public void Execute_MissingConsoleApplication_FileNotFound()
		{
			FileNotFoundException e = Assert.Throws<FileNotFoundException>(new MIROVIAConsoleWrapper("missing.exe", s_ExistingFile).Execute);
			Assert.AreEqual("missing.exe", e.FileName);
		}

		[Test]
		public void Execute_MissingProjectWrittenWindowsStyle_FileNotFound()
		{
			FileNotFoundException e = Assert.Throws<FileNotFoundException>(new MIROVIAConsoleWrapper(s_ExistingFile, @"Database\missing.sqlgen").Execute);
			// The backslash in the project path comes back as this platform's separator.
			Assert.AreEqual(Path.Combine("Database", "missing.sqlgen"), e.FileName);
		}
	}
}
