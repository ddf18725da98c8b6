/*
 * Flag helpers for enums marked with FlagsAttribute. Each method rejects at run time, with
 * ArgumentException, a T that is not an enum or lacks the attribute, because the struct constraint
 * cannot demand an enum. Values go through Convert.ToInt32, so all bit work is on 32-bit ints.
 * Results are rebuilt as T with Enum.ToObject, and counting and listing rely on CountBit and
 * GetMSB from IntegerExtension.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
 
namespace FenreTec
{
    public static class EnumExtention
    {
        /// <summary>
        /// フラグの数を数えます
        /// </summary>
        public static int GetEnumFlagsCount<T>(this T self) where T : struct
        {
            if (!self.GetType().IsEnum)
                throw new ArgumentException("not enum");
            if (!Attribute.IsDefined(self.GetType(), typeof(FlagsAttribute)))
                throw new ArgumentException("without FlagsAttribute");
            var target = Convert.ToInt32(self);
            return target.CountBit();
        }
 
        /// <summary>
        /// フラグ配布を取得します
        /// </summary>
        public static IEnumerable<T> GetEnumFlags<T>(this T self) where T : struct
        {
            if (!self.GetType().IsEnum)
                throw new ArgumentException("not enum");
            if (!Attribute.IsDefined(self.GetType(), typeof(FlagsAttribute)))
                throw new ArgumentException("without FlagsAttribute");
 
            var target = Convert.ToInt32(self);
            // Walks bits 0 up to the highest set bit and yields each set one as its own T; 0b1010
            // yields 2, then 8. A value of 0 has MSB -1, so nothing is yielded. Being an iterator,
            // even the checks above run only once enumeration starts.
            var msb = target.GetMSB();
            for (int i = 0, flag = 1; i <= msb; i++, flag <<= 1)
                if ((target & flag) == flag)
                    yield return (T)Enum.ToObject(typeof(T), flag);
        }
 
        /// <summary>
        /// フラグを加算します
        /// </summary>
        public static T MergeEnumFlags<T>(this T self, T additive) where T : struct
        {
            if (!self.GetType().IsEnum)
                throw new ArgumentException("not enum");
            if (!Attribute.IsDefined(self.GetType(), typeof(FlagsAttribute)))
                throw new ArgumentException("without FlagsAttribute");
            var x = Convert.ToInt32(self);
            var y = Convert.ToInt32(additive);
            // Bitwise OR: 0b0101 merged with 0b0011 gives 0b0111.
            return (T)Enum.ToObject(typeof(T), x | y);
        }
 
        /// <summary>
        /// フラグを除外します
        /// </summary>
        public static T EnumFlags<T>(this T self, T remove) where T : struct
        {
            if (!self.GetType().IsEnum)
                throw new ArgumentException("not enum");
            if (!Attribute.IsDefined(self.GetType(), typeof(FlagsAttribute)))
                throw new ArgumentException("without FlagsAttribute");
            var x = Convert.ToInt32(self);
            var y = Convert.ToInt32(remove);
            // x & ~y clears every bit set in remove: 0b0111 with 0b0010 gives 0b0101, and bits of
            // remove that self lacks change nothing.
            return (T)Enum.ToObject(typeof(T), x & ~y);
        }
 
        /// <summary>
        /// (x & other) == other の状態ならtrue
        /// </summary>
        public static bool Contains<T>(this T self, T other) where T : struct
        {
            if (!self.GetType().IsEnum)
                throw new ArgumentException("not enum");
            if (!Attribute.IsDefined(self.GetType(), typeof(FlagsAttribute)))
                throw new ArgumentException("without FlagsAttribute");
            var x = Convert.ToInt32(self);
            var y = Convert.ToInt32(other);
            // True when every bit of other is set in self; an other of 0 always yields true.
            return (x & y) == y;
        }
    }
}
