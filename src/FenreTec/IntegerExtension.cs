/*
 * Bit-twiddling extensions on int and uint: population count, position of the highest set bit, and
 * rounding up to a power of two. The uint overloads repeat the int logic step for step.
 */
using UnityEngine;
 
namespace FenreTec {
    /// Helper method for int
    /// http://en.wikipedia.org/wiki/Bit_Twiddling_Hacks
    internal static class IntegerExtension
    {
        /// <summary>
        /// 落とさずにビットを数える
        /// </summary>
        public static int CountBit(this int x)
        {
            // 2bitごとのビットを数える
            x -= (x >> 1) & 0x55555555;
            // 4bitごとのビットをカウント
            x = ((x >> 2) & 0x33333333) + (x & 0x33333333);
            x = ((x >> 4) + x) & 0x0f0f0f0f;// カブってる部分削除
            // Each byte now holds its own count of 0..8; adding the value shifted by 8 and then 16
            // sums all four into the low byte. For 11 (0b1011) the result is 3.
            x += x >> 8;
            x += x >> 16;
            return x & 0x3f;                // 6bit(0x3f=63)切り取る
        }
 
        /// <summary>
        /// 落とさずにビットを数える
        /// </summary>
        public static int CountBit(this uint x)
        {
            x -= (x >> 1) & 0x55555555;
            x = ((x >> 2) & 0x33333333) + (x & 0x33333333);
            x = ((x >> 4) + x) & 0x0f0f0f0f;
            x += x >> 8;
            x += x >> 16;
            return (int)x & 0x3f;
        }
 
        /// <summary>
        /// 最上位ビットの位置を取得する
        /// 存在しない場合は-1を返す
        /// </summary>
        public static int GetMSB(this int x)
        {
            // Binary search: each test checks whether the upper part of what remains is nonzero,
            // then shifts it down and adds its width. For 80 (0b1010000) the 0xf0 test leaves x =
            // 5, pos 4, and the 0x0c test leaves x = 1, pos 6. Bit 1 of 1 is 0, so the result is
            // 6.
            if(x == 0)
                return -1;
            int pos = 0;
            if((x & 0xffff0000) > 0)
            {
                x >>= 0x10;
                pos += 0x10;
            }
            if((x & 0xff00) > 0)
            {
                x >>= 8;
                pos += 8;
            }
            if((x & 0xf0) > 0)
            {
                x >>= 4;
                pos += 4;
            }
            if((x & 0x0c) > 0)
            {
                x >>= 2;
                pos += 2;
            }
            pos += (x & 2) >> 1;
            return pos;
        }
 
        public static int GetMSB(this uint x)
        {
            if(x == 0)
                return -1;
            int pos = 0;
            if((x & 0xffff0000) > 0)
            {
                x >>= 0x10;
                pos += 0x10;
            }
            if((x & 0xff00) > 0)
            {
                x >>= 8;
                pos += 8;
            }
            if((x & 0xf0) > 0)
            {
                x >>= 4;
                pos += 4;
            }
            if((x & 0x0c) > 0)
            {
                x >>= 2;
                pos += 2;
            }
            pos += ((int)x & 2) >> 1;
            return pos;
        }
 
        /// <summary>
        /// 2の乗数に切り上げ
        /// </summary>
        public static int RoundupPow2(this int x)
        {
        // p doubles once per significant bit, ending at 2^(MSB+1). A power of two satisfies 2x ==
        // p and is returned unchanged; otherwise p is returned. So 5 gives 8 and 4 gives 4, while
        // 0 or a negative x skips the loop and gives 1.
        int p = 1;
        int n = x;
        while(n > 0) {
            n >>= 1;
            p <<= 1;
        }
        return x * 2 == p ? 
            x : p;
        }
 
        public static uint RoundupPow2(this uint x)
        {
            uint p = 1;
            uint n = x;
            while(n > 0)
            {
                n >>= 1;
                p <<= 1;
            }
            return x * 2 == p ? x : p;
        }
    }
}
