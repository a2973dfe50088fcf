/*
 * Parses each generated address back to a number with the generator's own ParseString and checks
 * it against inclusive ranges. Default settings must give only private and loopback addresses.
 * With LocalAddresses and IncludeRemoteClassCAddresses off, only public class A and B, loopback
 * and 224–239 addresses may appear. It also checks seed repeatability, what RandomRange's Include
 * and Exclude leave to draw, and that the m_Local check box drives LocalAddresses.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IPAddress;
using NUnit.Framework;
using RedGate.SQLCompare.Engine;
using RedGate.SQLDataGenerator.Engine.Generators;
using RedGate.SQLDataGenerator.Engine.Project;

namespace MIROVIA.Tests
{
	[TestFixture]
	public class IPv4AddressGeneratorTests
	{
		private static IPv4AddressGenerator NewGenerator(int seed)
		{
			MIROVIAField field = new MIROVIAField("Address", SqlType.SqlVarChar);
			IPv4AddressGenerator generator = new IPv4AddressGenerator(new GeneratorParameters(new MIROVIATable("Hosts", new[] { field }), field));
			generator.Seed = seed;
			return generator;
		}

		/// <summary>
		/// The first count addresses, each as an unsigned number so that ranges compare plainly.
		/// </summary>
		private static List<uint> Generate(IPv4AddressGenerator generator, int count)
		{
			List<uint> addresses = new List<uint>();
			IEnumerator values = generator.GetNonNullEnumerator(new GenerationSession(null));
			while (addresses.Count < count && values.MoveNext())
				addresses.Add((uint)generator.ParseString((string)values.Current));
			return addresses;
		}

		private static bool In(uint address, string first, string last)
		{
			// Both ends count, and they pass through the same ParseString and uint cast as the
			// generated addresses, so all compare on one scale.
			return address >= (uint)Parse(first) && address <= (uint)Parse(last);
		}

		private static int Parse(string address)
		{
			return NewGenerator(0).ParseString(address);
		}

		[Test]
		public void LocalAddresses_OnlyPrivateAndLoopbackRanges()
		{
			// 5000 draws make it near certain that each range the Any checks expect turns up at
			// least once.
			List<uint> addresses = Generate(NewGenerator(1), 5000);

			Assert.IsTrue(addresses.All(a => In(a, "10.0.0.0", "10.255.255.255") || In(a, "127.0.0.0", "127.255.255.255")
				|| In(a, "172.16.0.0", "172.31.255.255") || In(a, "192.168.0.0", "192.168.255.255")));
			// Only 10/8 and 172.16/12 must turn up; 192.168/16 and loopback are allowed but not
			// required.
			Assert.IsTrue(addresses.Any(a => In(a, "10.0.0.0", "10.255.255.255")));
			Assert.IsTrue(addresses.Any(a => In(a, "172.16.0.0", "172.31.255.255")));
		}

		[Test]
		public void PublicAddressesWithLoopback_ClassesAAndBAndLoopback()
		{
			IPv4AddressGenerator generator = NewGenerator(1);
			generator.LocalAddresses = false;
			generator.IncludeRemoteClassCAddresses = false;
			List<uint> addresses = Generate(generator, 5000);

			// The allowed ranges leave out 0.x, 10/8, 172.16–172.31, all of 192–223 (class C,
			// which takes 192.168 with it) and 240 upward.
			Assert.IsTrue(addresses.All(a => In(a, "1.0.0.0", "9.255.255.255") || In(a, "11.0.0.0", "172.15.255.255")
				|| In(a, "172.32.0.0", "191.255.255.255") || In(a, "224.0.0.0", "239.255.255.255")));
			Assert.IsTrue(addresses.Any(a => In(a, "11.0.0.0", "126.255.255.255")), "class A above 10");
			Assert.IsTrue(addresses.Any(a => In(a, "127.0.0.0", "127.255.255.255")), "loopback");
			Assert.IsTrue(addresses.Any(a => In(a, "128.0.0.0", "172.15.255.255")), "class B below 172.16");
		}

		[Test]
		public void RandomRange_Exclude_DrawsOnlyWhatIsLeft()
		{
			RandomRange range = new RandomRange();
			range.Include(0, 10);
			range.Include(20, 30);
			// Trace: 0–10 and 20–30 less 5–25 leave 0–4 and 26–30. Less 0–3, they leave 4 and
			// 26–30, which shows both bounds are inclusive.
			range.Exclude(5, 25);
			range.Exclude(0, 3);
			CollectionAssert.AreEquivalent(new[] { 4, 26, 27, 28, 29, 30 }, Draw(range, 500));

			range.Exclude(26, 30);
			CollectionAssert.AreEquivalent(new[] { 4 }, Draw(range, 10));
		}

		/// <summary>
		/// The distinct values among the first count drawn.
		/// </summary>
		private static HashSet<int> Draw(RandomRange range, int count)
		{
			HashSet<int> drawn = new HashSet<int>();
			IEnumerator values = range.GetEnumerator(1);
			while (count-- > 0 && values.MoveNext())
				drawn.Add((int)values.Current);
			return drawn;
		}

		[Test]
		public void SameSeed_SameSequence()
		{
			CollectionAssert.AreEqual(Generate(NewGenerator(42), 50), Generate(NewGenerator(42), 50));
		}

		[Test]
		public void Panel_CheckBoxSetsPropertyAndRaisesModified()
		{
			IPv4AddressGenerator generator = NewGenerator(1);
			IGeneratorSimpleUI ui = generator.IGeneratorSimpleUI;
			int modified = 0;
			ui.Modified = delegate { modified++; };

			CheckBox local = (CheckBox)generator.UserControl.Controls["m_Local"];
			// The box starts checked, matching the LocalAddresses default the first test relies
			// on.
			Assert.IsTrue(local.Checked);
			local.Checked = false;

			Assert.IsFalse(generator.LocalAddresses);
			Assert.AreEqual(1, modified);
		}
	}
}
