using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace IPAddress
{
	/// <summary>
	/// Set of disjoint inclusive int ranges that yields uniformly random values drawn from their
	/// union.
	/// </summary>
	public class RandomRange
	{
		private readonly List<IntRange> m_Ranges = new List<IntRange>();

		public void Include(int min, int max)
		{
			// Ranges lying wholly inside [min, max] are dropped first, so at most one range can
			// still touch each end.
			RemoveRangesBetween(min, max);

			// Probing min - 1 and max + 1 finds neighbours that are adjacent or overlapping, so
			// they merge into one range. At either end of Int32 there is no neighbour to probe.
			int leftRangeIndex = min == Int32.MinValue ? -1 : GetIndex(min - 1);
			int rightRangeIndex = max == Int32.MaxValue ? -1 : GetIndex(max + 1);

			if (leftRangeIndex >= 0 && rightRangeIndex >= 0)
			{
				if (leftRangeIndex != rightRangeIndex)
				{
					int rightHigh = m_Ranges[rightRangeIndex].Max;
					// Left and right neighbours are bridged by the new span and join into one
					// range. The left one is widened first: removing the right one may shift it.
					m_Ranges[leftRangeIndex].Max = rightHigh;
					m_Ranges.RemoveAt(rightRangeIndex);
				}
			}
			else if (leftRangeIndex >= 0)
				m_Ranges[leftRangeIndex].Max = max;
			else if (rightRangeIndex >= 0)
				m_Ranges[rightRangeIndex].Min = min;
			else
				m_Ranges.Add(new IntRange(min, max));
		}

		public void Exclude(int min, int max)
		{
			RemoveRangesBetween(min, max);

			int minIndex = GetIndex(min);
			int maxIndex = GetIndex(max);

			// Both ends fall in the same range, so it splits into the parts below min and above
			// max; a part is empty where an end meets the range's own end.
			if (minIndex >= 0 && maxIndex >= 0 && minIndex == maxIndex)
			{
				if (m_Ranges[minIndex].Min < min)
					m_Ranges.Add(new IntRange(m_Ranges[minIndex].Min, min - 1));
				if (max < m_Ranges[minIndex].Max)
					m_Ranges.Add(new IntRange(max + 1, m_Ranges[minIndex].Max));
				m_Ranges.RemoveAt(minIndex);
			}
			else if (minIndex >= 0)
			{
				m_Ranges[minIndex].Max = min - 1;
			}
			// A span from one range into another trims both.
			if (maxIndex >= 0 && maxIndex != minIndex)
			{
				m_Ranges[maxIndex].Min = max + 1;
			}
		}

		private void RemoveRangesBetween(int min, int max)
		{
			for (int i = 0; i < m_Ranges.Count; i++)
			{
				if (m_Ranges[i].Min >= min && m_Ranges[i].Max <= max)
				{
					m_Ranges.RemoveAt(i);
					i--;
				}
			}
		}

		private int GetIndex(int value)
		{
			for (int i = 0; i < m_Ranges.Count; i++)
			{
				if (value >= m_Ranges[i].Min && value <= m_Ranges[i].Max)
					return i;
			}

			return -1;
		}

		public IEnumerator GetEnumerator(int seed)
		{
			// Sorting makes the offsets ascend in the same order as the ranges.
			m_Ranges.Sort();

			SortedDictionary<RangeReference, IntRange> dic = new SortedDictionary<RangeReference, IntRange>();

			// Ranges are packed end to end into one offset space starting at Int32.MinValue. For
			// example, [10, 19] and [40, 44] become offsets MinValue..MinValue+9 and
			// MinValue+10..MinValue+14.
			int high = Int32.MinValue;
			long offsethigh = Int32.MinValue;
			
			for (int i = 0; i < m_Ranges.Count; i++)
			{
				offsethigh = high + (m_Ranges[i].Max - m_Ranges[i].Min);
				m_Ranges[i].Offset = high;

				dic.Add(new RangeReference(high, offsethigh), m_Ranges[i]);

				high = (int)offsethigh + 1;
			}

			Random r = new Random(seed);

			// No ranges were added, so the sequence is empty.
			if (m_Ranges.Count == 0)
				yield break;

			while (true)
			{
				int offsetvalue;
				// Random.Next excludes its upper bound, so MaxValue itself can never be drawn
				// here.
				if (offsethigh == Int32.MaxValue)
					offsetvalue = r.Next(Int32.MinValue, Int32.MaxValue);
				else
					offsetvalue = r.Next(Int32.MinValue, (int) offsethigh + 1);

				// Finds the range whose offset block holds the draw, then maps the draw back to
				// its real value.
				IntRange range = dic[new RangeReference(offsetvalue)];
				yield return range.Min + (offsetvalue - range.Offset);
			}
		}

		public override string ToString()
		{
			StringBuilder bldr = new StringBuilder();
			foreach (IntRange r in m_Ranges)
				bldr.AppendLine(String.Format("{0}, {1}", r.Min, r.Max));

			return bldr.ToString();
		}

		private class IntRange : IComparable<IntRange>
		{
			private int m_Min;
			private int m_Max;

			private int m_Offset;

			public int Min
			{
				get { return m_Min; }
				set { m_Min = value; }
			}

			public int Max
			{
				get { return m_Max; }
				set { m_Max = value; }
			}

			public int Offset
			{
				get { return m_Offset; }
				set { m_Offset = value; }
			}

			public IntRange(int min, int max)
			{
				m_Min = min;
				m_Max = max;
			}

			public int CompareTo(IntRange other)
			{
				if (m_Min > other.m_Min && m_Max > other.m_Max)
					return 1;
				else if (m_Min < other.m_Min && m_Max < other.m_Max)
					return -1;
				else
					return 0;
			}
		}
	}
}
