/*
 * Generates random IPv4 addresses as dotted-quad strings. GetNonNullEnumerator turns the six
 * boolean options into address blocks. It converts each block's dotted bounds with ParseString and
 * adds them to a RandomRange. The range's seeded enumerator then yields packed 32-bit values,
 * which GetString formats back into text. The editing control is built on first access and cached
 * until either UI property is assigned.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using RedGate.SQLDataGenerator.Engine.Generators;

namespace IPAddress
{
    [Generator(typeof(String), "Business",
        "IPv4 Address",
        "Generates a random IPv4 Address")]
    public class IPv4AddressGenerator : GeneratorBase, IGeneratorUIStyle, IGeneratorUI
    {
        /// <summary>
        /// Cached editing control. It is created on the first read of UserControl and discarded by
        /// either UI setter.
        /// </summary>
        private UserControl m_UI;

		public bool IncludeRemoteClassAAddresses
		{
			get { return m_IncludeRemoteClassAAddresses; }
			set { m_IncludeRemoteClassAAddresses = value; }
		}

		public bool IncludeRemoteClassBAddresses
		{
			get { return m_IncludeRemoteClassBAddresses; }
			set { m_IncludeRemoteClassBAddresses = value; }
		}

		public bool IncludeRemoteClassCAddresses
		{
			get { return m_IncludeRemoteClassCAddresses; }
			set { m_IncludeRemoteClassCAddresses = value; }
		}

		public bool LocalAddresses
		{
			get { return m_LocalAddresses; }
			set { m_LocalAddresses = value; }
		}

		public bool IncludeLoopbackAddresses
		{
			get { return m_IncludeLoopbackAddresses; }
			set { m_IncludeLoopbackAddresses = value; }
		}

		public bool IncludeMulticastAddresses
		{
			get { return m_IncludeMulticastAddresses; }
			set { m_IncludeMulticastAddresses = value; }
		}

		private bool m_IncludeRemoteClassAAddresses = true;
		private bool m_IncludeRemoteClassBAddresses = true;
		private bool m_IncludeRemoteClassCAddresses = true;

		/// <summary>
		/// When true, each enabled class adds only its private block and multicast is left out.
		/// When false, each class adds its public blocks with the private block cut out.
		/// </summary>
		private bool m_LocalAddresses = true;

		private bool m_IncludeLoopbackAddresses = true;
		private bool m_IncludeMulticastAddresses = true;

        public IPv4AddressGenerator(GeneratorParameters parameters)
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
                if (m_UI == null) m_UI = new IPv4AddressGeneratorUI(this, m_Parameters);
                return m_UI;
            }
            // Any assigned value, even a new control, only drops the cache, so the next get builds
            // a fresh control.
            set { m_UI = null; }
        }

        #endregion

        #region IGeneratorUI Members

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IGeneratorSimpleUI IGeneratorSimpleUI
        {
            get { return UserControl as IGeneratorSimpleUI; }
            set { m_UI = null; }
        }

        #endregion

        /// <summary>
        /// With every option off, no block is added, the range stays empty and the sequence ends
        /// without yielding. Adjacent blocks, such as 126.x, 127.x and 128.x with loopback on, are
        /// merged by Include.
        /// </summary>
        public override IEnumerator GetNonNullEnumerator(GenerationSession session)
        {
			RandomRange range = new RandomRange();

			if (m_IncludeRemoteClassAAddresses == true)
			{
				if (m_LocalAddresses == true)
					range.Include(ParseString("10.0.0.0"), ParseString("10.255.255.255"));
				else
				{
					range.Include(ParseString("1.0.0.0"), ParseString("9.255.255.255"));
					range.Include(ParseString("11.0.0.0"), ParseString("126.255.255.255"));
				}
			}

			if (m_IncludeLoopbackAddresses == true)
				range.Include(ParseString("127.0.0.0"), ParseString("127.255.255.255"));
				
			if (m_IncludeRemoteClassBAddresses == true)
			{
				if (m_LocalAddresses == true)
					range.Include(ParseString("172.16.0.0"), ParseString("172.31.255.255"));
				else
				{
					range.Include(ParseString("128.0.0.0"), ParseString("172.15.255.255"));
					range.Include(ParseString("172.32.0.0"), ParseString("191.255.255.255"));
				}
			}

			if (m_IncludeRemoteClassCAddresses == true)
			{
				if (m_LocalAddresses == true)
					range.Include(ParseString("192.168.0.0"), ParseString("192.168.255.255"));
				else
				{
					range.Include(ParseString("192.0.0.0"), ParseString("192.167.255.255"));
					range.Include(ParseString("192.169.0.0"), ParseString("223.255.255.255"));
				}
			}

			if (m_IncludeMulticastAddresses == true && m_LocalAddresses == false)
				range.Include(ParseString("224.0.0.0"), ParseString("239.255.255.255"));

			IEnumerator enumerator = range.GetEnumerator(m_Seed);
			while (enumerator.MoveNext())
            {
                // Once the range holds a block its enumerator never ends, so the caller decides
                // how many addresses to take.
                yield return GetString((int)enumerator.Current);
            }
        }

        /// <summary>
        /// The arithmetic shift copies the sign bit into the high bits, but masking with 0xff keeps
        /// one octet per step. A negative packed value still formats correctly: -1062731775
        /// (0xC0A80001) gives 192.168.0.1.
        /// </summary>
        public string GetString(int ip)
        {
            StringBuilder ipBuilder = new StringBuilder(15);
            ipBuilder.Append(((ip >> 24) & 0xff).ToString());
            ipBuilder.Append(".");
            ipBuilder.Append(((ip >> 16) & 0xff).ToString());
            ipBuilder.Append(".");
            ipBuilder.Append(((ip >> 8) & 0xff).ToString());
            ipBuilder.Append(".");
            ipBuilder.Append((ip & 0xff).ToString());
            return ipBuilder.ToString();
        }

        public int ParseString(string str)
        {
			string[] strArr = str.Split('.');
			if (strArr.Length != 4)
				throw new ArgumentException("Ip address must be 4 bytes separated by .");

			byte b3, b2, b1, b0;
			try
			{
				// byte.Parse rejects non-numeric parts and values above 255, and each such failure
				// is rethrown as the same ArgumentException.
				b3 = byte.Parse(strArr[0]);
				b2 = byte.Parse(strArr[1]);
				b1 = byte.Parse(strArr[2]);
				b0 = byte.Parse(strArr[3]);
			}
			catch
			{
				throw new ArgumentException("Ip address must be 4 bytes separated by .");
			}

			return (b3 << 24) | (b2 << 16) | (b1 << 8) | b0;
        }
    }
}
