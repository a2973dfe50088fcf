/*
 * Key for the SortedDictionary that RandomRange.GetEnumerator uses to map a random offset to the
 * range containing it. An instance is either a single value or an inclusive min-max span. A value
 * compares equal to any span that contains it, so looking up a value key returns the span holding
 * that value.
 */
using System;

namespace IPAddress
{
    internal class RangeReference : IComparable<RangeReference>
    {
        private readonly bool m_IsValue;
        private readonly long m_Value;

        private readonly long m_Min;
        private readonly long m_Max;

        public RangeReference(long value)
        {
            m_IsValue = true;
            m_Value = value;
        }

        public RangeReference(long min, long max)
        {
            m_IsValue = false;
            m_Min = min;
            m_Max = max;
        }

        #region IComparable<RangeReference> Members

        public int CompareTo(RangeReference other)
        {
            if ((other.m_IsValue == true) && (m_IsValue == true)) // Comparing a value with a value
            {
                if (m_Value > other.m_Value)
                    return 1;
                else if (m_Value < other.m_Value)
                    return -1;
                else
                    return 0;
            }
            else if ((other.m_IsValue == false) && (m_IsValue == false)) // Comparing a range with a range
            {
                // Spans are ordered only when both ends lie on the same side. Overlapping or
                // nested spans compare equal, so the spans must be disjoint for a consistent
                // order.
                if ((m_Min > other.m_Min) && (m_Max > other.m_Max))
                    return 1;
                else if ((m_Min < other.m_Min) && (m_Max < other.m_Max))
                    return -1;
                else
                    return 0;
            }
            else // Comparing a range with a value
            {
                if (m_IsValue == true)
                {
                    if (m_Value > other.m_Max)
                        return 1;
                    else if (m_Value < other.m_Min)
                        return -1;
                    else
                        return 0;
                }
                else
                {
                    // Mirror of the case above: the span is greater when the value lies below its
                    // min.
                    if (other.m_Value > m_Max)
                        return -1;
                    else if (other.m_Value < m_Min)
                        return 1;
                    else
                        return 0;
                }
            }
        }

        #endregion
    }
}
