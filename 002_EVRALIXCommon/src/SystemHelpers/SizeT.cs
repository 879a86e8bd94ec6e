/*
 * Wraps a UInt64 in a mutable reference type, with implicit conversions both ways so plain ulong
 * values and SizeT can be used interchangeably.
 */
using System;

namespace EVRALIX.Common.SystemHelpers
{
    public sealed class SizeT
    {
        private UInt64 m_value;

        public UInt64 Value
        {
          get { return m_value; }
          set { m_value = value; }
        }

        public SizeT(UInt64 val)
        {
            m_value = val;
        }
        public static implicit operator SizeT(UInt64 value)
        {
            return new SizeT(value);
        }

        /// <summary>
        /// Reads value.Value, so converting a null SizeT throws a NullReferenceException.
        /// </summary>
        public static implicit operator UInt64(SizeT value)
        {
            return value.Value;
        }
    }
}
