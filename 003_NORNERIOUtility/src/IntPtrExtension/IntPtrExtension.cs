/*
 * Reads pointer-sized values as fixed-width integers the same way in 32- and 64-bit processes.
 * HiWord and LoWord split the low 32 bits into 16-bit halves, and Offset adds to a pointer.
 * SafeConvert turns a value into a chosen integer or enum type, and both SafeEquals overloads
 * reuse it for comparisons.
 */
using System;

namespace NORNERIO.Utility.IntPtrExtension
{
    public static class IntPtrExtension
    {
        public static ushort HiWord(this IntPtr a)
        {
            // In a 64-bit process only the low 32 bits count; 0x12345678 gives HiWord 0x1234 and
            // LoWord 0x5678.
            uint x = unchecked((uint)(IntPtr.Size == 4 ? (int)a : (int)(uint)(long)a));
            return (ushort)(x >> 16);
        }

        public static ushort LoWord(this IntPtr a)
        {
            uint x = unchecked((uint)(IntPtr.Size == 4 ? (int)a : (int)(uint)(long)a));
            return (ushort)(x & 0xFFFF);
        }

        public static IntPtr Offset(this IntPtr source, int value)
        {
            if (value == 0)
                return source;

            // The addition uses int or long to match the pointer size. A zero offset returns
            // source unchanged.
            return IntPtr.Size == 4 ?
                new IntPtr((int)source + value) :
                new IntPtr((long)source + value);
        }

        public static T SafeConvert<T>(this IntPtr value) where T : struct
        {
            Type resultType = typeof(T);
            // Enums are converted through their underlying type. A type the switch does not handle
            // yields null, so the result is default(T).
            object result = SafeConvert(value, resultType.IsEnum ? Enum.GetUnderlyingType(resultType) : resultType);
            return result == null ? default(T) : (T)result;
        }
        private static object SafeConvert(IntPtr value, Type resultType)
        {
            switch (Type.GetTypeCode(resultType))
            {
                // Narrow types keep only the low bits, so 0x1FF read as Byte gives 0xFF.
                case TypeCode.SByte: return IntPtr.Size == 4 ? (sbyte)(int)value : (sbyte)(long)value;
                case TypeCode.Byte: return IntPtr.Size == 4 ? (byte)(int)value : (byte)(long)value;
                case TypeCode.Int16: return IntPtr.Size == 4 ? (short)(int)value : (short)(long)value;
                case TypeCode.UInt16: return IntPtr.Size == 4 ? (ushort)(int)value : (ushort)(long)value;
                case TypeCode.Int32: return IntPtr.Size == 4 ? (int)value : (int)(long)value;
                case TypeCode.UInt32: return unchecked((uint)(IntPtr.Size == 4 ? (int)value : (int)(uint)(long)value));
                case TypeCode.Int64: return (long)value;
                // In a 32-bit process the cast to long sign-extends, so a pointer 0xFFFFFFFF read
                // as UInt64 gives 0xFFFFFFFFFFFFFFFF.
                case TypeCode.UInt64: return unchecked((ulong)(long)value);
                default: return null;
            }
        }
        public static bool SafeEquals<T>(this IntPtr a, T b) where T : struct
        {
            Type resultType = typeof(T);
            object result = SafeConvert(a, resultType.IsEnum ? Enum.GetUnderlyingType(resultType) : resultType);
            // Unlike SafeConvert<T>, an unsupported type gives false here instead of a comparison
            // against default(T).
            return result != null && b.Equals((T)result);
        }

        public static bool SafeEquals<T>(this IntPtr a, IntPtrPart part, T b) where T : struct
        {
            switch (part)
            {
                case IntPtrPart.LoWord:
                case IntPtrPart.HiWord:
                    uint value = unchecked((uint)(IntPtr.Size == 4 ? (int)a : (int)(uint)(long)a));
                    // The selected word is compared as a 16- or 32-bit integer. A low word of
                    // 0xFFFF equals (short)-1 and (int)65535, and any other type gives false.
                    value = part == IntPtrPart.LoWord ? value & 0xFFFF : value >> 16;

                    Type resultType = typeof(T);
                    switch (Type.GetTypeCode(resultType.IsEnum ? Enum.GetUnderlyingType(resultType) : resultType))
                    {
                        case TypeCode.Int16: return b.Equals((T)(object)(short)value);
                        case TypeCode.UInt16: return b.Equals((T)(object)(ushort)value);

                        case TypeCode.Int32: return b.Equals((T)(object)(int)value);
                        case TypeCode.UInt32: return b.Equals((T)(object)value);

                        default: return false;
                    }
                default:
                    // Any other part compares the whole value through the single-argument
                    // overload.
                    return a.SafeEquals(b);
            }
        }
    }
}
