/*
 * Holds 382 texts as one masked UTF-8 byte table and hands each out through its own static
 * accessor. On first use of the class, the static constructor unmasks the whole table in place by
 * XORing every byte with its position and a constant. Each accessor names a cache slot, a byte
 * offset and a byte count. On its first call, Decode turns that span into a string and stores it
 * in the slot, and later calls return the stored string. The spans lie end to end from offset 0,
 * so every offset is the previous offset plus the previous count.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace dorlatix
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class ex
    {
        /// <summary>
        /// Set only by the static constructor. It starts as the masked literal and, once the
        /// constructor's loop has run, holds plain UTF-8 bytes, which is the form every offset and
        /// count below refers to.
        /// </summary>
        internal static Byte[] encoded;
        /// <summary>
        /// One slot per accessor, indices 0 to 381; a null slot means that text has not been
        /// decoded yet. This field initializer runs before the static constructor body, so the
        /// slots exist before anything can read them.
        /// </summary>
        internal static string[] cache = new string[382];
        /// <summary>
        /// On a cache hit, the null-coalescing operator returns the stored string without touching
        /// the byte table. On a miss, Decode stores the new string and returns it. For example, the
        /// first call decodes bytes 0 to 11, and every later call returns that same string
        /// instance.
        /// </summary>
        public static String A() => cache[0] ?? Decode(0, 0, 12);
        /// <summary>
        /// Offset 12 is where the previous span ends, 0 + 12. This tiling holds for every accessor,
        /// so lengthening or shortening one text means shifting the offset of every accessor after
        /// it by the same number of bytes.
        /// </summary>
        public static String a() => cache[1] ?? Decode(1, 12, 17);
        /// <summary>
        /// The first argument must equal the slot this accessor checks, here 2. If the two
        /// differed, the decoded string would land in another accessor's slot, and that accessor
        /// would from then on return this text.
        /// </summary>
        public static String B() => cache[2] ?? Decode(2, 29, 7);
        /// <summary>
        /// C# identifiers are case-sensitive, so B and b are two separate methods with separate
        /// slots, 2 and 3, and separate spans.
        /// </summary>
        public static String b() => cache[3] ?? Decode(3, 36, 4);
        /// <summary>
        /// The count is in bytes, not characters. A 44-byte span yields 44 characters only if every
        /// byte is below 0x80. Each two-byte UTF-8 sequence yields one character, so a span of 42
        /// single bytes plus one two-byte sequence yields 43.
        /// </summary>
        public static String C() => cache[4] ?? Decode(4, 40, 44);
        public static String c() => cache[5] ?? Decode(5, 84, 7);
        public static String D() => cache[6] ?? Decode(6, 91, 5);
        /// <summary>
        /// The offset 96 = 91 + 5 continues the chain from D. Its 49 bytes end at position 144, and
        /// E begins at 145.
        /// </summary>
        public static String d() => cache[7] ?? Decode(7, 96, 49);
        /// <summary>
        /// The offset of E equals the sum of all earlier counts: 12 + 17 + 7 + 4 + 44 + 7 + 5 + 49
        /// = 145.
        /// </summary>
        public static String E() => cache[8] ?? Decode(8, 145, 35);
        public static String e() => cache[9] ?? Decode(9, 180, 28);
        public static String F() => cache[10] ?? Decode(10, 208, 11);
        /// <summary>
        /// Covers bytes 219 through 260 inclusive. The last position a span covers is offset +
        /// count - 1, here 219 + 42 - 1 = 260.
        /// </summary>
        public static String f() => cache[11] ?? Decode(11, 219, 42);
        public static String G() => cache[12] ?? Decode(12, 261, 35);
        public static String g() => cache[13] ?? Decode(13, 296, 43);
        /// <summary>
        /// Nothing locks the cache. Two threads that call H for the first time together may both
        /// decode the span; each stores an equal string in slot 14, and the later write replaces
        /// the earlier one.
        /// </summary>
        public static String H() => cache[14] ?? Decode(14, 339, 6);
        /// <summary>
        /// Accessors can be called in any order. h decodes only bytes 345 to 368 and fills only
        /// slot 15, leaving every other slot as it was.
        /// </summary>
        public static String h() => cache[15] ?? Decode(15, 345, 24);
        public static String I() => cache[16] ?? Decode(16, 369, 19);
        /// <summary>
        /// 63 bytes from 388 end at 450, so the next span starts at 451, as J declares.
        /// </summary>
        public static String i() => cache[17] ?? Decode(17, 388, 63);
        /// <summary>
        /// If GetString throws for this span, the exception leaves before the assignment in Decode
        /// completes. Slot 18 then stays null, and the next call to J tries the decode again.
        /// </summary>
        public static String J() => cache[18] ?? Decode(18, 451, 66);
        public static String j() => cache[19] ?? Decode(19, 517, 32);
        public static String K() => cache[20] ?? Decode(20, 549, 16);
        /// <summary>
        /// At 70 bytes this span runs from 565 to 634. The result is a new string built once and
        /// then shared by every caller.
        /// </summary>
        public static String k() => cache[21] ?? Decode(21, 565, 70);
        public static String L() => cache[22] ?? Decode(22, 635, 42);
        public static String l() => cache[23] ?? Decode(23, 677, 37);
        public static String M() => cache[24] ?? Decode(24, 714, 22);
        /// <summary>
        /// Four bytes at 736 produce at most four chars. A single four-byte UTF-8 sequence, for
        /// example, becomes a surrogate pair of two chars.
        /// </summary>
        public static String m() => cache[25] ?? Decode(25, 736, 4);
        public static String N() => cache[26] ?? Decode(26, 740, 6);
        public static String n() => cache[27] ?? Decode(27, 746, 7);
        /// <summary>
        /// This three-byte span runs from 753 to 755. Like any other span, it is cached in its
        /// slot, here 28, after its first decode.
        /// </summary>
        public static String O() => cache[28] ?? Decode(28, 753, 3);
        public static String o() => cache[29] ?? Decode(29, 756, 11);
        /// <summary>
        /// Once slot 30 holds a string, P returns it without any further step, so after the first
        /// successful call this accessor cannot throw.
        /// </summary>
        public static String P() => cache[30] ?? Decode(30, 767, 6);
        public static String p() => cache[31] ?? Decode(31, 773, 14);
        public static String Q() => cache[32] ?? Decode(32, 787, 8);
        public static String q() => cache[33] ?? Decode(33, 795, 23);
        /// <summary>
        /// R's 13 bytes at 818 end at 830, so r starts at 831. A wrong value in either number would
        /// leave a byte unread or pull in one byte of the neighbouring text.
        /// </summary>
        public static String R() => cache[34] ?? Decode(34, 818, 13);
        public static String r() => cache[35] ?? Decode(35, 831, 28);
        public static String S() => cache[36] ?? Decode(36, 859, 6);
        public static String s() => cache[37] ?? Decode(37, 865, 19);
        /// <summary>
        /// At 180 bytes, positions 884 to 1063, this is one of the longest spans. Its length
        /// changes nothing in the method, which decodes it in one GetString call just like a
        /// one-byte text.
        /// </summary>
        public static String T() => cache[38] ?? Decode(38, 884, 180);
        public static String t() => cache[39] ?? Decode(39, 1064, 13);
        /// <summary>
        /// The slot number 40 is a constant inside the 382-element array, so the cache lookup
        /// itself can never go out of range.
        /// </summary>
        public static String U() => cache[40] ?? Decode(40, 1077, 18);
        public static String u() => cache[41] ?? Decode(41, 1095, 14);
        public static String V() => cache[42] ?? Decode(42, 1109, 21);
        public static String v() => cache[43] ?? Decode(43, 1130, 33);
        public static String W() => cache[44] ?? Decode(44, 1163, 12);
        /// <summary>
        /// The two bytes at 1175 and 1176 decode either to two characters below 0x80 or to one
        /// character from a two-byte UTF-8 sequence.
        /// </summary>
        public static String w() => cache[45] ?? Decode(45, 1175, 2);
        public static String X() => cache[46] ?? Decode(46, 1177, 6);
        public static String x() => cache[47] ?? Decode(47, 1183, 11);
        public static String Y() => cache[48] ?? Decode(48, 1194, 16);
        /// <summary>
        /// 16 bytes at 1210 end at 1225; Z's four bytes then fill 1226 to 1229.
        /// </summary>
        public static String y() => cache[49] ?? Decode(49, 1210, 16);
        public static String Z() => cache[50] ?? Decode(50, 1226, 4);
        public static String z() => cache[51] ?? Decode(51, 1230, 23);
        /// <summary>
        /// Slot 52 follows slot 51 of z. The cache array is sized 382, so the highest slot used,
        /// 381 in di, still fits.
        /// </summary>
        public static String aA() => cache[52] ?? Decode(52, 1253, 18);
        public static String aa() => cache[53] ?? Decode(53, 1271, 10);
        /// <summary>
        /// Offsets address the unmasked table, which has the same length and order as the literal.
        /// Position 1281 here is therefore the same array element as the 1282nd value written in
        /// the static constructor.
        /// </summary>
        public static String aB() => cache[54] ?? Decode(54, 1281, 37);
        public static String ab() => cache[55] ?? Decode(55, 1318, 36);
        public static String aC() => cache[56] ?? Decode(56, 1354, 34);
        /// <summary>
        /// 35 bytes from 1388 through 1422. The decoded text is returned exactly as the span holds
        /// it; nothing trims, normalizes or checks it.
        /// </summary>
        public static String ac() => cache[57] ?? Decode(57, 1388, 35);
        /// <summary>
        /// Every accessor is public, but because ex itself is internal, none of them can be reached
        /// through ordinary references from outside this assembly.
        /// </summary>
        public static String aD() => cache[58] ?? Decode(58, 1423, 34);
        public static String ad() => cache[59] ?? Decode(59, 1457, 4);
        public static String aE() => cache[60] ?? Decode(60, 1461, 4);
        public static String ae() => cache[61] ?? Decode(61, 1465, 40);
        /// <summary>
        /// System.String is immutable, so handing the one cached instance of slot 62 to every
        /// caller lets no caller change what the others see.
        /// </summary>
        public static String aF() => cache[62] ?? Decode(62, 1505, 31);
        public static String af() => cache[63] ?? Decode(63, 1536, 8);
        /// <summary>
        /// String and string name the same System.String type, so these accessors and the
        /// string-typed Decode exchange values without any conversion.
        /// </summary>
        public static String aG() => cache[64] ?? Decode(64, 1544, 44);
        public static String ag() => cache[65] ?? Decode(65, 1588, 21);
        public static String aH() => cache[66] ?? Decode(66, 1609, 18);
        /// <summary>
        /// At 272 bytes, positions 1627 to 1898, this is the longest span in the table; 1627 + 272
        /// = 1899 is where aI begins.
        /// </summary>
        public static String ah() => cache[67] ?? Decode(67, 1627, 272);
        public static String aI() => cache[68] ?? Decode(68, 1899, 62);
        /// <summary>
        /// 155 bytes from 1961 end at 2115, and aJ starts at 2116. A long span costs more only on
        /// the first call; afterwards the slot returns the string directly.
        /// </summary>
        public static String ai() => cache[69] ?? Decode(69, 1961, 155);
        /// <summary>
        /// 52 bytes at 2116 end at 2167; aj follows at 2168 with 26 bytes, to 2193.
        /// </summary>
        public static String aJ() => cache[70] ?? Decode(70, 2116, 52);
        public static String aj() => cache[71] ?? Decode(71, 2168, 26);
        /// <summary>
        /// 112 bytes from 2194 through 2305. The decoded string and the bytes it came from both
        /// stay referenced by static fields for the rest of the AppDomain's life, so decoding adds
        /// memory rather than replacing it.
        /// </summary>
        public static String aK() => cache[72] ?? Decode(72, 2194, 112);
        public static String ak() => cache[73] ?? Decode(73, 2306, 44);
        /// <summary>
        /// 15 bytes at 2350 end at 2364, and al's seven bytes run from 2365 to 2371.
        /// </summary>
        public static String aL() => cache[74] ?? Decode(74, 2350, 15);
        public static String al() => cache[75] ?? Decode(75, 2365, 7);
        public static String aM() => cache[76] ?? Decode(76, 2372, 4);
        public static String am() => cache[77] ?? Decode(77, 2376, 6);
        public static String aN() => cache[78] ?? Decode(78, 2382, 10);
        /// <summary>
        /// Any non-null value already in slot 79, however it got there, is returned as it is,
        /// without reading the byte table.
        /// </summary>
        public static String an() => cache[79] ?? Decode(79, 2392, 13);
        public static String aO() => cache[80] ?? Decode(80, 2405, 14);
        public static String ao() => cache[81] ?? Decode(81, 2419, 13);
        public static String aP() => cache[82] ?? Decode(82, 2432, 11);
        public static String ap() => cache[83] ?? Decode(83, 2443, 18);
        public static String aQ() => cache[84] ?? Decode(84, 2461, 6);
        public static String aq() => cache[85] ?? Decode(85, 2467, 3);
        /// <summary>
        /// A two-byte span at 2470 and 2471. Both offset and count are compile-time constants, so
        /// the span a given accessor reads never varies between calls.
        /// </summary>
        public static String aR() => cache[86] ?? Decode(86, 2470, 2);
        public static String ar() => cache[87] ?? Decode(87, 2472, 7);
        public static String aS() => cache[88] ?? Decode(88, 2479, 35);
        /// <summary>
        /// as is a C# keyword, so the @ prefix makes it usable as a method name; callers write
        /// ex.@as(), and the method itself is named as.
        /// </summary>
        public static String @as() => cache[89] ?? Decode(89, 2514, 37);
        public static String aT() => cache[90] ?? Decode(90, 2551, 50);
        public static String at() => cache[91] ?? Decode(91, 2601, 8);
        /// <summary>
        /// 35 bytes, 2609 through 2643; au then reads 41 bytes up to 2684.
        /// </summary>
        public static String aU() => cache[92] ?? Decode(92, 2609, 35);
        public static String au() => cache[93] ?? Decode(93, 2644, 41);
        /// <summary>
        /// 17 bytes at 2685 end at 2701, and av picks up at 2702 with 10 more.
        /// </summary>
        public static String aV() => cache[94] ?? Decode(94, 2685, 17);
        public static String av() => cache[95] ?? Decode(95, 2702, 10);
        public static String aW() => cache[96] ?? Decode(96, 2712, 9);
        public static String aw() => cache[97] ?? Decode(97, 2721, 4);
        public static String aX() => cache[98] ?? Decode(98, 2725, 4);
        /// <summary>
        /// 11 bytes at 2729 end at 2739, and aY's 15-byte span begins at 2740.
        /// </summary>
        public static String ax() => cache[99] ?? Decode(99, 2729, 11);
        public static String aY() => cache[100] ?? Decode(100, 2740, 15);
        public static String ay() => cache[101] ?? Decode(101, 2755, 25);
        /// <summary>
        /// Encoding.UTF8 replaces any byte sequence that is not valid UTF-8 with U+FFFD instead of
        /// throwing. A wrong span boundary therefore produces replacement characters rather than an
        /// exception.
        /// </summary>
        public static String aZ() => cache[102] ?? Decode(102, 2780, 6);
        public static String az() => cache[103] ?? Decode(103, 2786, 33);
        /// <summary>
        /// Slot 104 follows az's 103 with no gap, and offset 2819 is az's 2786 + 33.
        /// </summary>
        public static String BA() => cache[104] ?? Decode(104, 2819, 36);
        public static String Ba() => cache[105] ?? Decode(105, 2855, 13);
        public static String BB() => cache[106] ?? Decode(106, 2868, 10);
        public static String Bb() => cache[107] ?? Decode(107, 2878, 12);
        public static String BC() => cache[108] ?? Decode(108, 2890, 21);
        /// <summary>
        /// 38 bytes, 2911 through 2948; BD starts at 2949. A span boundary has to fall between
        /// complete UTF-8 sequences. If one ended inside a multi-byte sequence, both this text and
        /// the next would gain replacement characters at the seam.
        /// </summary>
        public static String Bc() => cache[109] ?? Decode(109, 2911, 38);
        public static String BD() => cache[110] ?? Decode(110, 2949, 34);
        public static String Bd() => cache[111] ?? Decode(111, 2983, 12);
        public static String BE() => cache[112] ?? Decode(112, 2995, 18);
        public static String Be() => cache[113] ?? Decode(113, 3013, 13);
        public static String BF() => cache[114] ?? Decode(114, 3026, 9);
        /// <summary>
        /// Bf's 15 bytes at 3035 reach 3049, and BG continues at 3050.
        /// </summary>
        public static String Bf() => cache[115] ?? Decode(115, 3035, 15);
        public static String BG() => cache[116] ?? Decode(116, 3050, 14);
        public static String Bg() => cache[117] ?? Decode(117, 3064, 20);
        public static String BH() => cache[118] ?? Decode(118, 3084, 10);
        public static String Bh() => cache[119] ?? Decode(119, 3094, 13);
        /// <summary>
        /// 12 bytes at 3107 end at 3118; Bi begins at 3119.
        /// </summary>
        public static String BI() => cache[120] ?? Decode(120, 3107, 12);
        public static String Bi() => cache[121] ?? Decode(121, 3119, 9);
        public static String BJ() => cache[122] ?? Decode(122, 3128, 11);
        public static String Bj() => cache[123] ?? Decode(123, 3139, 11);
        /// <summary>
        /// Three bytes at 3150, 3151 and 3152; the one-byte Bk that follows occupies 3153 alone.
        /// </summary>
        public static String BK() => cache[124] ?? Decode(124, 3150, 3);
        /// <summary>
        /// A single byte at 3153 decodes to one character if it is below 0x80. A lone byte at or
        /// above 0x80 is not a complete UTF-8 sequence and becomes U+FFFD.
        /// </summary>
        public static String Bk() => cache[125] ?? Decode(125, 3153, 1);
        public static String BL() => cache[126] ?? Decode(126, 3154, 10);
        public static String Bl() => cache[127] ?? Decode(127, 3164, 13);
        public static String BM() => cache[128] ?? Decode(128, 3177, 6);
        public static String Bm() => cache[129] ?? Decode(129, 3183, 14);
        public static String BN() => cache[130] ?? Decode(130, 3197, 13);
        public static String Bn() => cache[131] ?? Decode(131, 3210, 8);
        public static String BO() => cache[132] ?? Decode(132, 3218, 6);
        public static String Bo() => cache[133] ?? Decode(133, 3224, 6);
        /// <summary>
        /// 17 bytes from 3230 end at 3246, and Bp starts at 3247, so two adjacent texts never share
        /// a byte.
        /// </summary>
        public static String BP() => cache[134] ?? Decode(134, 3230, 17);
        public static String Bp() => cache[135] ?? Decode(135, 3247, 24);
        public static String BQ() => cache[136] ?? Decode(136, 3271, 24);
        public static String Bq() => cache[137] ?? Decode(137, 3295, 27);
        /// <summary>
        /// 22 bytes from 3322 through 3343; Br starts at 3344 with 16 bytes.
        /// </summary>
        public static String BR() => cache[138] ?? Decode(138, 3322, 22);
        public static String Br() => cache[139] ?? Decode(139, 3344, 16);
        public static String BS() => cache[140] ?? Decode(140, 3360, 18);
        /// <summary>
        /// 61 bytes at 3378 end at 3438, exactly where the 100-byte BT begins.
        /// </summary>
        public static String Bs() => cache[141] ?? Decode(141, 3378, 61);
        /// <summary>
        /// 100 bytes, 3439 through 3538. The length only has to agree with the next offset: 3439 +
        /// 100 = 3539, the offset of Bt.
        /// </summary>
        public static String BT() => cache[142] ?? Decode(142, 3439, 100);
        public static String Bt() => cache[143] ?? Decode(143, 3539, 8);
        /// <summary>
        /// 101 bytes from 3547 through 3647; Bu begins at 3648 = 3547 + 101.
        /// </summary>
        public static String BU() => cache[144] ?? Decode(144, 3547, 101);
        public static String Bu() => cache[145] ?? Decode(145, 3648, 55);
        public static String BV() => cache[146] ?? Decode(146, 3703, 13);
        public static String Bv() => cache[147] ?? Decode(147, 3716, 3);
        public static String BW() => cache[148] ?? Decode(148, 3719, 10);
        public static String Bw() => cache[149] ?? Decode(149, 3729, 37);
        /// <summary>
        /// One byte at 3766; Bx follows at 3767. Like every slot, slot 150 is filled only by this
        /// accessor's first call.
        /// </summary>
        public static String BX() => cache[150] ?? Decode(150, 3766, 1);
        public static String Bx() => cache[151] ?? Decode(151, 3767, 12);
        /// <summary>
        /// BY reads ten bytes, 3779 to 3788. Raising its count to 11 without moving By's offset
        /// would make both texts include byte 3789.
        /// </summary>
        public static String BY() => cache[152] ?? Decode(152, 3779, 10);
        public static String By() => cache[153] ?? Decode(153, 3789, 17);
        public static String BZ() => cache[154] ?? Decode(154, 3806, 6);
        public static String Bz() => cache[155] ?? Decode(155, 3812, 17);
        public static String bA() => cache[156] ?? Decode(156, 3829, 20);
        public static String ba() => cache[157] ?? Decode(157, 3849, 6);
        public static String bB() => cache[158] ?? Decode(158, 3855, 10);
        public static String bb() => cache[159] ?? Decode(159, 3865, 12);
        /// <summary>
        /// 19 bytes at 3877 end at 3895, and bc begins at 3896.
        /// </summary>
        public static String bC() => cache[160] ?? Decode(160, 3877, 19);
        public static String bc() => cache[161] ?? Decode(161, 3896, 35);
        public static String bD() => cache[162] ?? Decode(162, 3931, 22);
        public static String bd() => cache[163] ?? Decode(163, 3953, 10);
        public static String bE() => cache[164] ?? Decode(164, 3963, 16);
        public static String be() => cache[165] ?? Decode(165, 3979, 14);
        public static String bF() => cache[166] ?? Decode(166, 3993, 11);
        /// <summary>
        /// 31 bytes at 4004 end at 4034; bG and bg then take four bytes each, at 4035 and 4039.
        /// </summary>
        public static String bf() => cache[167] ?? Decode(167, 4004, 31);
        public static String bG() => cache[168] ?? Decode(168, 4035, 4);
        public static String bg() => cache[169] ?? Decode(169, 4039, 4);
        public static String bH() => cache[170] ?? Decode(170, 4043, 7);
        public static String bh() => cache[171] ?? Decode(171, 4050, 13);
        /// <summary>
        /// 149 bytes, 4063 to 4211; bi starts at 4212.
        /// </summary>
        public static String bI() => cache[172] ?? Decode(172, 4063, 149);
        public static String bi() => cache[173] ?? Decode(173, 4212, 25);
        /// <summary>
        /// 48 bytes at 4237 through 4284; bj starts at 4285.
        /// </summary>
        public static String bJ() => cache[174] ?? Decode(174, 4237, 48);
        public static String bj() => cache[175] ?? Decode(175, 4285, 16);
        public static String bK() => cache[176] ?? Decode(176, 4301, 18);
        public static String bk() => cache[177] ?? Decode(177, 4319, 24);
        public static String bL() => cache[178] ?? Decode(178, 4343, 17);
        public static String bl() => cache[179] ?? Decode(179, 4360, 16);
        /// <summary>
        /// bM takes byte 4376 alone, leaving 4377 as the next offset.
        /// </summary>
        public static String bM() => cache[180] ?? Decode(180, 4376, 1);
        /// <summary>
        /// A count of 0 makes GetString return an empty string. That value is non-null, so slot 181
        /// is filled on the first call, and later calls return the cached empty string without
        /// calling Decode.
        /// </summary>
        public static String bm() => cache[181] ?? Decode(181, 4377, 0);
        /// <summary>
        /// Starts at 4377, the same offset as bm, because a zero-length span consumes no bytes.
        /// This one-byte span ends at 4377, and bn begins at 4378.
        /// </summary>
        public static String bN() => cache[182] ?? Decode(182, 4377, 1);
        public static String bn() => cache[183] ?? Decode(183, 4378, 3);
        /// <summary>
        /// 5 bytes at 4381 end at 4385; bo begins at 4386.
        /// </summary>
        public static String bO() => cache[184] ?? Decode(184, 4381, 5);
        public static String bo() => cache[185] ?? Decode(185, 4386, 9);
        public static String bP() => cache[186] ?? Decode(186, 4395, 15);
        public static String bp() => cache[187] ?? Decode(187, 4410, 19);
        public static String bQ() => cache[188] ?? Decode(188, 4429, 15);
        /// <summary>
        /// 32 bytes at 4444 end at 4475; bR begins at 4476.
        /// </summary>
        public static String bq() => cache[189] ?? Decode(189, 4444, 32);
        public static String bR() => cache[190] ?? Decode(190, 4476, 15);
        public static String br() => cache[191] ?? Decode(191, 4491, 19);
        public static String bS() => cache[192] ?? Decode(192, 4510, 15);
        public static String bs() => cache[193] ?? Decode(193, 4525, 22);
        /// <summary>
        /// Because the cache returns the stored instance, two calls to bT give references that are
        /// equal under ReferenceEquals, not just equal by value.
        /// </summary>
        public static String bT() => cache[194] ?? Decode(194, 4547, 27);
        public static String bt() => cache[195] ?? Decode(195, 4574, 27);
        public static String bU() => cache[196] ?? Decode(196, 4601, 32);
        /// <summary>
        /// 33 bytes, 4633 to 4665; bV begins at 4666 with 24.
        /// </summary>
        public static String bu() => cache[197] ?? Decode(197, 4633, 33);
        public static String bV() => cache[198] ?? Decode(198, 4666, 24);
        public static String bv() => cache[199] ?? Decode(199, 4690, 37);
        /// <summary>
        /// 41 bytes at 4727 through 4767; bw starts at 4768.
        /// </summary>
        public static String bW() => cache[200] ?? Decode(200, 4727, 41);
        public static String bw() => cache[201] ?? Decode(201, 4768, 21);
        public static String bX() => cache[202] ?? Decode(202, 4789, 8);
        public static String bx() => cache[203] ?? Decode(203, 4797, 18);
        public static String bY() => cache[204] ?? Decode(204, 4815, 5);
        /// <summary>
        /// by is only a contextual keyword in query expressions, so it needs no @ prefix here,
        /// unlike as.
        /// </summary>
        public static String by() => cache[205] ?? Decode(205, 4820, 9);
        public static String bZ() => cache[206] ?? Decode(206, 4829, 24);
        public static String bz() => cache[207] ?? Decode(207, 4853, 23);
        public static String CA() => cache[208] ?? Decode(208, 4876, 21);
        public static String Ca() => cache[209] ?? Decode(209, 4897, 19);
        /// <summary>
        /// 19 bytes at 4916 end at 4934; Cb starts at 4935.
        /// </summary>
        public static String CB() => cache[210] ?? Decode(210, 4916, 19);
        public static String Cb() => cache[211] ?? Decode(211, 4935, 21);
        public static String CC() => cache[212] ?? Decode(212, 4956, 21);
        public static String Cc() => cache[213] ?? Decode(213, 4977, 14);
        /// <summary>
        /// 30 bytes at 4991 end at 5020; Cd starts at 5021, and its 23 bytes end at 5043.
        /// </summary>
        public static String CD() => cache[214] ?? Decode(214, 4991, 30);
        public static String Cd() => cache[215] ?? Decode(215, 5021, 23);
        public static String CE() => cache[216] ?? Decode(216, 5044, 10);
        public static String Ce() => cache[217] ?? Decode(217, 5054, 9);
        public static String CF() => cache[218] ?? Decode(218, 5063, 11);
        public static String Cf() => cache[219] ?? Decode(219, 5074, 15);
        public static String CG() => cache[220] ?? Decode(220, 5089, 4);
        public static String Cg() => cache[221] ?? Decode(221, 5093, 5);
        public static String CH() => cache[222] ?? Decode(222, 5098, 4);
        /// <summary>
        /// 62 bytes at 5102 end at 5163; the one-byte CI follows at 5164.
        /// </summary>
        public static String Ch() => cache[223] ?? Decode(223, 5102, 62);
        /// <summary>
        /// One byte at 5164; Ci then takes two bytes, at 5165 and 5166.
        /// </summary>
        public static String CI() => cache[224] ?? Decode(224, 5164, 1);
        public static String Ci() => cache[225] ?? Decode(225, 5165, 2);
        public static String CJ() => cache[226] ?? Decode(226, 5167, 14);
        public static String Cj() => cache[227] ?? Decode(227, 5181, 15);
        public static String CK() => cache[228] ?? Decode(228, 5196, 14);
        public static String Ck() => cache[229] ?? Decode(229, 5210, 15);
        /// <summary>
        /// 20 bytes at 5225 end at 5244; Cl follows with 21 bytes, up to 5265.
        /// </summary>
        public static String CL() => cache[230] ?? Decode(230, 5225, 20);
        public static String Cl() => cache[231] ?? Decode(231, 5245, 21);
        public static String CM() => cache[232] ?? Decode(232, 5266, 15);
        public static String Cm() => cache[233] ?? Decode(233, 5281, 18);
        public static String CN() => cache[234] ?? Decode(234, 5299, 10);
        public static String Cn() => cache[235] ?? Decode(235, 5309, 13);
        public static String CO() => cache[236] ?? Decode(236, 5322, 15);
        /// <summary>
        /// 12 bytes at 5337 end at 5348; CP starts at 5349.
        /// </summary>
        public static String Co() => cache[237] ?? Decode(237, 5337, 12);
        public static String CP() => cache[238] ?? Decode(238, 5349, 13);
        public static String Cp() => cache[239] ?? Decode(239, 5362, 13);
        public static String CQ() => cache[240] ?? Decode(240, 5375, 14);
        public static String Cq() => cache[241] ?? Decode(241, 5389, 11);
        public static String CR() => cache[242] ?? Decode(242, 5400, 19);
        public static String Cr() => cache[243] ?? Decode(243, 5419, 25);
        /// <summary>
        /// 26 bytes from 5444 to 5469; Cs continues at 5470.
        /// </summary>
        public static String CS() => cache[244] ?? Decode(244, 5444, 26);
        public static String Cs() => cache[245] ?? Decode(245, 5470, 32);
        public static String CT() => cache[246] ?? Decode(246, 5502, 33);
        public static String Ct() => cache[247] ?? Decode(247, 5535, 20);
        public static String CU() => cache[248] ?? Decode(248, 5555, 15);
        public static String Cu() => cache[249] ?? Decode(249, 5570, 16);
        public static String CV() => cache[250] ?? Decode(250, 5586, 17);
        /// <summary>
        /// 37 bytes at 5603 end at 5639; CW begins at 5640.
        /// </summary>
        public static String Cv() => cache[251] ?? Decode(251, 5603, 37);
        public static String CW() => cache[252] ?? Decode(252, 5640, 24);
        /// <summary>
        /// 50 bytes at 5664 end at 5713; CX starts at 5714.
        /// </summary>
        public static String Cw() => cache[253] ?? Decode(253, 5664, 50);
        public static String CX() => cache[254] ?? Decode(254, 5714, 4);
        public static String Cx() => cache[255] ?? Decode(255, 5718, 8);
        public static String CY() => cache[256] ?? Decode(256, 5726, 3);
        public static String Cy() => cache[257] ?? Decode(257, 5729, 2);
        public static String CZ() => cache[258] ?? Decode(258, 5731, 7);
        /// <summary>
        /// Four bytes at 5738 to 5741; cA begins at 5742.
        /// </summary>
        public static String Cz() => cache[259] ?? Decode(259, 5738, 4);
        public static String cA() => cache[260] ?? Decode(260, 5742, 6);
        public static String ca() => cache[261] ?? Decode(261, 5748, 10);
        public static String cB() => cache[262] ?? Decode(262, 5758, 12);
        public static String cb() => cache[263] ?? Decode(263, 5770, 10);
        public static String cC() => cache[264] ?? Decode(264, 5780, 12);
        public static String cc() => cache[265] ?? Decode(265, 5792, 13);
        /// <summary>
        /// Ten bytes at 5805 end at 5814; cd starts at 5815 with seven.
        /// </summary>
        public static String cD() => cache[266] ?? Decode(266, 5805, 10);
        public static String cd() => cache[267] ?? Decode(267, 5815, 7);
        public static String cE() => cache[268] ?? Decode(268, 5822, 7);
        public static String ce() => cache[269] ?? Decode(269, 5829, 3);
        public static String cF() => cache[270] ?? Decode(270, 5832, 17);
        public static String cf() => cache[271] ?? Decode(271, 5849, 18);
        public static String cG() => cache[272] ?? Decode(272, 5867, 10);
        public static String cg() => cache[273] ?? Decode(273, 5877, 22);
        public static String cH() => cache[274] ?? Decode(274, 5899, 4);
        public static String ch() => cache[275] ?? Decode(275, 5903, 5);
        public static String cI() => cache[276] ?? Decode(276, 5908, 1);
        public static String ci() => cache[277] ?? Decode(277, 5909, 3);
        /// <summary>
        /// 71 bytes at 5912 end at 5982, after which a run of four- and five-byte spans begins at
        /// 5983.
        /// </summary>
        public static String cJ() => cache[278] ?? Decode(278, 5912, 71);
        /// <summary>
        /// From here to cP the spans are 4 or 5 bytes each, at 5983, 5987, 5991, 5995, 6000, 6004,
        /// 6009, 6013, 6018, 6022, 6026 and 6030, ending at 6034, where cp begins.
        /// </summary>
        public static String cj() => cache[279] ?? Decode(279, 5983, 4);
        public static String cK() => cache[280] ?? Decode(280, 5987, 4);
        public static String ck() => cache[281] ?? Decode(281, 5991, 4);
        public static String cL() => cache[282] ?? Decode(282, 5995, 5);
        public static String cl() => cache[283] ?? Decode(283, 6000, 4);
        public static String cM() => cache[284] ?? Decode(284, 6004, 5);
        public static String cm() => cache[285] ?? Decode(285, 6009, 4);
        public static String cN() => cache[286] ?? Decode(286, 6013, 5);
        public static String cn() => cache[287] ?? Decode(287, 6018, 4);
        public static String cO() => cache[288] ?? Decode(288, 6022, 4);
        public static String co() => cache[289] ?? Decode(289, 6026, 4);
        public static String cP() => cache[290] ?? Decode(290, 6030, 4);
        public static String cp() => cache[291] ?? Decode(291, 6034, 24);
        /// <summary>
        /// One byte at 6058; cq and cR then take two bytes each, at 6059 and 6061.
        /// </summary>
        public static String cQ() => cache[292] ?? Decode(292, 6058, 1);
        public static String cq() => cache[293] ?? Decode(293, 6059, 2);
        public static String cR() => cache[294] ?? Decode(294, 6061, 2);
        public static String cr() => cache[295] ?? Decode(295, 6063, 3);
        /// <summary>
        /// One byte at 6066, then two at 6067 for cs. Runs of very short spans still have to add up
        /// exactly, or every later offset is off.
        /// </summary>
        public static String cS() => cache[296] ?? Decode(296, 6066, 1);
        public static String cs() => cache[297] ?? Decode(297, 6067, 2);
        /// <summary>
        /// 20 bytes at 6069 through 6088; ct reads nine more from 6089.
        /// </summary>
        public static String cT() => cache[298] ?? Decode(298, 6069, 20);
        public static String ct() => cache[299] ?? Decode(299, 6089, 9);
        public static String cU() => cache[300] ?? Decode(300, 6098, 3);
        public static String cu() => cache[301] ?? Decode(301, 6101, 2);
        public static String cV() => cache[302] ?? Decode(302, 6103, 6);
        public static String cv() => cache[303] ?? Decode(303, 6109, 6);
        /// <summary>
        /// 30 bytes from 6115 end at 6144; cw starts at 6145.
        /// </summary>
        public static String cW() => cache[304] ?? Decode(304, 6115, 30);
        public static String cw() => cache[305] ?? Decode(305, 6145, 5);
        /// <summary>
        /// 63 bytes at 6150 end at 6212; cx starts at 6213.
        /// </summary>
        public static String cX() => cache[306] ?? Decode(306, 6150, 63);
        public static String cx() => cache[307] ?? Decode(307, 6213, 7);
        /// <summary>
        /// First of five consecutive six-byte spans, cY through DA, at 6220, 6226, 6232, 6238 and
        /// 6244, ending at 6250.
        /// </summary>
        public static String cY() => cache[308] ?? Decode(308, 6220, 6);
        public static String cy() => cache[309] ?? Decode(309, 6226, 6);
        public static String cZ() => cache[310] ?? Decode(310, 6232, 6);
        public static String cz() => cache[311] ?? Decode(311, 6238, 6);
        public static String DA() => cache[312] ?? Decode(312, 6244, 6);
        public static String Da() => cache[313] ?? Decode(313, 6250, 18);
        public static String DB() => cache[314] ?? Decode(314, 6268, 9);
        public static String Db() => cache[315] ?? Decode(315, 6277, 6);
        public static String DC() => cache[316] ?? Decode(316, 6283, 19);
        /// <summary>
        /// Two bytes at 6302 and 6303; DD takes four from 6304.
        /// </summary>
        public static String Dc() => cache[317] ?? Decode(317, 6302, 2);
        public static String DD() => cache[318] ?? Decode(318, 6304, 4);
        public static String Dd() => cache[319] ?? Decode(319, 6308, 11);
        /// <summary>
        /// Six bytes at 6319 end at 6324; De starts at 6325.
        /// </summary>
        public static String DE() => cache[320] ?? Decode(320, 6319, 6);
        public static String De() => cache[321] ?? Decode(321, 6325, 18);
        public static String DF() => cache[322] ?? Decode(322, 6343, 8);
        public static String Df() => cache[323] ?? Decode(323, 6351, 16);
        /// <summary>
        /// 54 bytes at 6367 end at 6420; Dg starts at 6421.
        /// </summary>
        public static String DG() => cache[324] ?? Decode(324, 6367, 54);
        public static String Dg() => cache[325] ?? Decode(325, 6421, 30);
        public static String DH() => cache[326] ?? Decode(326, 6451, 11);
        public static String Dh() => cache[327] ?? Decode(327, 6462, 25);
        public static String DI() => cache[328] ?? Decode(328, 6487, 28);
        public static String Di() => cache[329] ?? Decode(329, 6515, 22);
        /// <summary>
        /// 24 bytes at 6537 end at 6560; Dj starts at 6561.
        /// </summary>
        public static String DJ() => cache[330] ?? Decode(330, 6537, 24);
        public static String Dj() => cache[331] ?? Decode(331, 6561, 29);
        public static String DK() => cache[332] ?? Decode(332, 6590, 19);
        /// <summary>
        /// 35 bytes at 6609 end at 6643; DL begins at 6644.
        /// </summary>
        public static String Dk() => cache[333] ?? Decode(333, 6609, 35);
        public static String DL() => cache[334] ?? Decode(334, 6644, 10);
        public static String Dl() => cache[335] ?? Decode(335, 6654, 18);
        /// <summary>
        /// 33 bytes at 6672 through 6704; Dm begins at 6705.
        /// </summary>
        public static String DM() => cache[336] ?? Decode(336, 6672, 33);
        public static String Dm() => cache[337] ?? Decode(337, 6705, 15);
        public static String DN() => cache[338] ?? Decode(338, 6720, 30);
        public static String Dn() => cache[339] ?? Decode(339, 6750, 14);
        public static String DO() => cache[340] ?? Decode(340, 6764, 18);
        /// <summary>
        /// Do differs from the keyword do only by case, which is enough for C# to accept it as a
        /// name without @.
        /// </summary>
        public static String Do() => cache[341] ?? Decode(341, 6782, 36);
        public static String DP() => cache[342] ?? Decode(342, 6818, 18);
        /// <summary>
        /// 38 bytes at 6836 end at 6873; DQ starts at 6874.
        /// </summary>
        public static String Dp() => cache[343] ?? Decode(343, 6836, 38);
        public static String DQ() => cache[344] ?? Decode(344, 6874, 14);
        public static String Dq() => cache[345] ?? Decode(345, 6888, 20);
        public static String DR() => cache[346] ?? Decode(346, 6908, 11);
        public static String Dr() => cache[347] ?? Decode(347, 6919, 18);
        /// <summary>
        /// 20 bytes at 6937 end at 6956; Ds starts at 6957.
        /// </summary>
        public static String DS() => cache[348] ?? Decode(348, 6937, 20);
        public static String Ds() => cache[349] ?? Decode(349, 6957, 18);
        public static String DT() => cache[350] ?? Decode(350, 6975, 19);
        public static String Dt() => cache[351] ?? Decode(351, 6994, 10);
        public static String DU() => cache[352] ?? Decode(352, 7004, 19);
        /// <summary>
        /// 24 bytes at 7023 end at 7046; DV begins at 7047.
        /// </summary>
        public static String Du() => cache[353] ?? Decode(353, 7023, 24);
        public static String DV() => cache[354] ?? Decode(354, 7047, 12);
        public static String Dv() => cache[355] ?? Decode(355, 7059, 18);
        public static String DW() => cache[356] ?? Decode(356, 7077, 25);
        public static String Dw() => cache[357] ?? Decode(357, 7102, 13);
        /// <summary>
        /// 21 bytes at 7115 end at 7135; Dx begins at 7136.
        /// </summary>
        public static String DX() => cache[358] ?? Decode(358, 7115, 21);
        public static String Dx() => cache[359] ?? Decode(359, 7136, 23);
        public static String DY() => cache[360] ?? Decode(360, 7159, 20);
        public static String Dy() => cache[361] ?? Decode(361, 7179, 17);
        public static String DZ() => cache[362] ?? Decode(362, 7196, 24);
        /// <summary>
        /// 30 bytes at 7220 end at 7249; dA begins at 7250.
        /// </summary>
        public static String Dz() => cache[363] ?? Decode(363, 7220, 30);
        public static String dA() => cache[364] ?? Decode(364, 7250, 14);
        public static String da() => cache[365] ?? Decode(365, 7264, 29);
        /// <summary>
        /// 22 bytes at 7293 end at 7314; db continues at 7315 with 22 more.
        /// </summary>
        public static String dB() => cache[366] ?? Decode(366, 7293, 22);
        public static String db() => cache[367] ?? Decode(367, 7315, 22);
        public static String dC() => cache[368] ?? Decode(368, 7337, 23);
        /// <summary>
        /// 24 bytes at 7360 end at 7383; dD begins at 7384.
        /// </summary>
        public static String dc() => cache[369] ?? Decode(369, 7360, 24);
        public static String dD() => cache[370] ?? Decode(370, 7384, 18);
        public static String dd() => cache[371] ?? Decode(371, 7402, 20);
        public static String dE() => cache[372] ?? Decode(372, 7422, 14);
        public static String de() => cache[373] ?? Decode(373, 7436, 17);
        /// <summary>
        /// 32 bytes at 7453 end at 7484; df takes the 8 bytes from 7485.
        /// </summary>
        public static String dF() => cache[374] ?? Decode(374, 7453, 32);
        public static String df() => cache[375] ?? Decode(375, 7485, 8);
        /// <summary>
        /// 16 bytes at 7493 end at 7508; dg starts at 7509.
        /// </summary>
        public static String dG() => cache[376] ?? Decode(376, 7493, 16);
        public static String dg() => cache[377] ?? Decode(377, 7509, 16);
        public static String dH() => cache[378] ?? Decode(378, 7525, 14);
        /// <summary>
        /// 17 bytes at 7539 end at 7555; dI takes 11 bytes from 7556, and di takes the last 24.
        /// </summary>
        public static String dh() => cache[379] ?? Decode(379, 7539, 17);
        public static String dI() => cache[380] ?? Decode(380, 7556, 11);
        /// <summary>
        /// The last span: 7567 + 24 = 7591, so the spans together cover positions 0 to 7590. Any
        /// span reaching past the end of encoded makes GetString throw ArgumentOutOfRangeException,
        /// and because nothing is stored, the slot stays null.
        /// </summary>
        public static String di() => cache[381] ?? Decode(381, 7567, 24);
        /// <summary>
        /// Decode has no access modifier and so is private to ex. The assignment is itself the
        /// expression's value, so the same string is both cached and returned, and it is stored
        /// only after GetString succeeds. A negative offset or count, or a span past the array's
        /// end, throws ArgumentOutOfRangeException.
        /// </summary>
        static string Decode(int index, int offset, int count) => cache[index] = Encoding.UTF8.GetString(encoded, offset, count);
        /// <summary>
        /// Because ex declares a static constructor, the runtime runs it exactly once, on the first
        /// access to any static member, before the accessor's body reads cache or encoded. If it
        /// threw, every later use of ex in that AppDomain would throw TypeInitializationException.
        /// </summary>
        static ex()
        {
            // The literal holds masked values, so the text cannot be read from it directly.
            // Because each byte's mask depends on its absolute position, changing or moving any
            // text means re-masking every byte whose position changes.
            encoded = new Byte[]{
            227,197,204,204,214,143,233,192,195,202,204,210,239,201,192,192,194,210,214,222,158,207,
            206,210,216,214,211,197,197,231,198,218,224,238,235,253,200,230,224,232,195,241,229,161,255,232,
            241,165,233,238,234,252,190,230,243,232,178,228,241,255,226,183,224,250,202,143,141,133,139,155,137,205,
            146,145,143,139,131,132,144,197,129,203,133,198,189,144,146,155,155,129,157,180,132,133,155,135,139,185,
            173,233,183,160,185,237,177,182,178,164,230,190,171,176,250,172,185,183,170,255,168,178,242,183,181,189,
            179,163,177,245,94,67,77,9,71,65,72,72,90,3,79,71,6,92,20,88,5,117,87,93,91,31,
            90,82,64,19,68,89,83,23,68,71,101,97,109,106,122,47,119,61,127,35,110,110,114,39,98,106,111,117,
            124,55,91,114,125,116,126,96,42,49,109,39,105,46,74,34,6,13,11,23,9,9,66,10,14,91,70,28,
            85,24,52,20,12,89,23,17,24,24,10,22,20,56,24,19,17,13,35,37,47,105,53,127,49,109,45,37,
            96,58,119,58,100,109,33,105,37,121,123,118,103,125,22,38,34,48,34,62,59,59,144,139,211,154,211,230,
            194,201,199,219,201,207,193,135,201,192,201,200,217,222,219,159,199,141,207,136,144,245,195,197,213,193,
            227,228,230,179,174,244,189,240,199,241,242,238,244,167,237,235,254,254,224,240,240,248,188,239,247,224,
            255,228,228,244,241,187,202,174,154,155,129,157,204,128,135,144,147,128,129,130,222,197,129,203,133,168,
            139,154,137,152,150,186,158,149,147,143,157,155,173,235,187,189,175,187,185,190,226,182,174,170,168,168,
            179,171,244,157,177,181,187,255,184,178,183,160,190,246,162,247,177,173,67,88,92,7,124,74,95,66,
            87,81,67,68,6,80,77,81,82,27,76,81,91,31,79,92,95,86,16,65,87,67,92,21,107,103,
            122,108,111,107,117,45,103,123,105,114,114,116,36,114,115,111,112,112,112,63,104,117,123,96,48,97,100,120,
            126,112,9,31,70,59,11,28,3,24,16,0,5,65,17,14,16,13,90,15,16,28,94,12,29,16,23,83,
            0,16,2,31,84,20,38,57,45,40,42,54,108,40,58,42,51,53,53,103,51,44,46,51,49,55,126,43,
            52,56,114,40,96,44,118,39,38,58,192,206,203,221,128,233,197,193,199,131,197,217,210,194,202,214,211,212,
            214,153,215,204,156,211,221,199,144,194,195,199,196,218,248,255,237,237,160,193,227,249,162,234,237,241,234,226,
            233,224,244,239,253,253,176,217,245,241,247,224,170,177,237,167,233,174,202,162,134,141,139,151,137,137,216,195,
            155,208,155,220,196,172,148,219,168,139,145,152,142,152,129,128,202,209,141,197,137,206,234,154,189,172,187,170,
            168,247,226,184,243,188,253,231,141,171,250,158,170,171,177,173,230,253,169,231,173,129,164,184,190,176,73,95,
            8,94,71,91,68,13,86,75,69,1,85,70,73,64,26,85,89,84,91,31,93,81,64,86,81,85,
            79,23,81,77,99,120,124,122,32,95,126,98,104,102,99,117,38,112,109,113,114,59,108,113,127,107,60,115,115,126,
            117,49,114,120,113,102,4,76,28,73,11,23,5,30,22,77,48,19,9,13,1,6,14,91,22,24,19,26,
            92,20,1,83,21,28,6,3,13,91,4,42,37,44,29,59,45,57,55,48,18,36,53,51,37,55,46,21,
            61,46,31,59,56,125,2,33,63,59,51,52,32,17,207,199,205,221,203,235,201,193,199,215,197,129,214,213,
            203,207,223,216,204,248,218,219,156,219,219,223,213,240,210,211,148,211,227,231,237,169,250,224,172,249,234,230,
            160,241,244,232,238,224,249,239,217,253,250,191,248,244,224,246,243,229,249,229,237,212,142,143,200,141,135,157,
            137,142,150,140,146,152,198,147,139,197,142,147,157,217,142,141,147,151,151,144,132,163,147,154,155,131,175,153,
            173,164,161,185,169,237,164,177,175,172,230,183,182,170,176,190,187,173,147,190,181,177,242,181,185,189,179,164,
            244,253,0,5,88,90,90,3,12,7,12,76,83,85,10,7,14,11,87,89,87,65,18,31,22,19,95,91,
            68,29,22,29,26,90,102,102,33,117,36,33,124,126,118,56,32,43,40,104,119,113,33,59,50,55,115,125,115,101,
            41,51,58,63,123,127,96,46,74,65,70,6,2,2,16,29,17,23,64,7,15,11,1,22,6,81,86,9,
            13,11,0,18,1,7,80,23,31,27,17,6,54,97,102,38,61,59,48,32,32,44,56,97,32,46,40,32,
            41,39,114,119,51,61,51,37,46,62,56,37,118,49,61,57,207,216,212,137,132,129,193,197,214,223,207,205,
            203,135,194,204,214,222,203,197,158,149,146,210,222,222,204,240,218,219,148,211,227,231,237,250,242,165,162,167,
            203,238,240,238,244,243,164,192,247,250,241,245,237,217,238,242,255,179,228,249,255,228,180,246,133,134,152,156,
            154,138,158,172,150,151,129,130,142,130,128,197,190,137,145,143,155,178,157,147,135,146,156,157,143,215,135,144,
            166,174,171,189,238,169,165,161,167,176,144,179,169,173,161,166,174,251,182,184,179,186,252,174,186,188,165,189,
            178,247,186,186,94,11,74,76,14,74,65,93,86,90,14,113,84,72,78,64,89,79,24,119,95,82,
            89,114,121,112,81,95,85,82,88,123,111,124,40,89,124,96,102,104,97,119,66,96,101,108,99,119,117,110,118,125,
            62,92,115,113,125,97,86,126,100,114,115,103,5,30,6,13,78,44,3,1,13,17,48,0,18,15,37,1,
            30,91,12,22,94,58,4,20,1,7,25,31,17,87,36,7,37,33,45,42,58,12,62,40,35,55,37,97,
            8,34,51,101,10,41,55,51,59,60,40,14,55,63,53,50,34,119,21,57,198,248,205,197,203,204,216,141,196,202,
            204,196,213,135,208,202,154,210,213,201,209,205,200,157,198,220,144,197,222,210,148,197,248,228,226,236,237,251,
            223,232,238,230,227,245,166,245,225,232,245,237,249,251,242,250,188,249,224,250,230,244,190,228,189,181,158,132,
            200,154,139,142,158,142,138,205,179,132,138,130,135,145,218,149,157,141,137,144,142,150,210,151,130,152,128,146,
            220,134,227,235,188,166,238,188,169,172,176,160,168,239,143,170,180,170,168,175,248,159,183,179,185,174,242,149,
            162,190,187,247,149,161,94,74,75,65,75,75,12,105,80,74,86,68,14,84,13,108,87,75,87,75,74,31,122,84,
            94,86,67,17,112,69,91,88,42,69,109,125,121,96,126,102,34,71,114,104,112,98,44,118,51,85,125,97,106,93,
            125,126,121,64,117,125,115,116,96,53,30,3,13,73,2,0,15,12,22,10,15,15,21,71,29,10,15,91,15,24,16,11,
            92,9,29,83,3,20,23,5,23,29,100,2,37,57,33,61,56,109,4,42,44,36,53,103,2,55,53,54,120,45,
            54,54,47,125,17,60,61,33,35,35,49,39,235,207,204,137,232,198,192,200,241,198,204,196,197,211,132,200,219,210,
            212,153,216,214,208,216,193,147,196,222,150,214,208,209,170,255,231,169,231,225,232,232,250,234,238,230,166,247,
            246,234,240,254,251,237,215,242,236,242,224,231,176,194,243,251,241,246,158,142,140,201,168,134,128,136,145,152,
            208,156,198,130,137,132,147,151,139,217,151,145,152,152,138,150,148,164,152,150,150,153,175,235,188,166,238,163,
            163,172,166,227,176,179,169,173,161,166,174,168,248,191,183,179,185,243,242,149,185,189,179,247,185,180,83,11,
            74,76,14,76,67,95,80,86,80,85,67,67,10,5,119,90,81,85,122,90,68,29,81,82,94,17,88,88,
            64,21,120,110,107,102,120,106,126,45,109,109,32,104,114,116,36,106,109,117,56,127,108,112,113,61,102,123,121,98,
            54,103,123,124,4,31,70,73,58,0,76,31,7,19,12,0,5,2,68,17,18,30,88,28,6,22,15,9,
            27,29,23,81,6,5,27,31,47,40,60,58,110,41,37,33,39,99,55,40,50,47,100,36,122,53,61,46,
            126,48,50,56,114,48,60,56,53,60,116,12,207,216,134,137,250,192,140,200,218,202,212,129,210,207,193,133,
            202,201,215,222,204,222,209,157,197,218,196,217,217,194,192,149,248,238,248,229,239,236,229,227,229,163,239,243,
            239,224,237,235,251,247,184,233,236,240,246,248,241,231,227,177,240,254,248,240,202,136,132,128,141,132,204,163,
            141,205,192,173,137,132,133,145,147,148,150,217,145,153,220,141,128,156,154,148,149,131,135,213,172,162,164,172,
            238,166,191,237,185,243,189,149,169,231,165,161,190,251,185,249,179,186,175,174,179,180,181,241,176,190,184,176,
            10,95,71,9,90,71,73,13,82,81,79,75,67,68,80,5,79,72,93,25,127,91,88,29,118,90,
            66,84,85,67,91,71,115,43,106,124,122,123,99,99,44,87,111,33,103,99,96,37,123,59,117,124,109,108,125,122,
            119,51,118,120,122,114,52,97,5,75,28,1,11,79,28,31,13,9,5,2,18,71,7,9,21,8,29,89,
            10,23,21,14,82,4,25,11,23,5,16,89,106,56,45,37,43,44,56,109,45,49,96,34,52,34,37,49,
            63,123,57,55,58,127,47,56,62,54,51,37,118,54,116,37,216,196,194,204,205,219,140,204,204,199,128,212,213,194,
            132,228,222,223,152,253,215,205,217,222,198,220,194,200,150,213,193,193,254,228,230,169,250,231,237,249,162,226,
            240,241,227,230,246,246,186,242,246,185,234,247,249,189,233,163,237,177,226,248,251,249,136,138,154,199,170,128,
            204,148,141,150,192,150,135,137,144,197,142,148,216,152,154,155,220,137,154,150,208,129,151,133,145,155,190,235,
            172,160,188,170,175,185,173,177,185,225,189,247,185,229,179,181,171,173,187,190,184,226,147,183,180,184,184,176,
            244,188,68,79,65,95,71,75,89,76,78,3,77,68,85,84,69,66,95,72,104,75,81,85,89,94,
            70,19,94,80,91,82,20,86,107,101,40,106,97,97,120,108,107,109,32,109,99,115,112,96,104,104,52,57,122,118,
            123,116,102,96,60,49,101,103,117,118,15,71,72,28,0,11,9,31,17,0,15,19,3,75,68,13,3,11,
            16,28,16,95,29,19,22,83,20,30,2,89,84,38,58,46,43,32,47,35,108,46,42,34,50,32,37,51,
            33,55,41,123,57,43,59,127,50,50,38,115,49,61,58,56,35,48,206,133,248,219,193,197,201,206,214,131,
            206,192,203,194,132,201,223,213,223,205,214,159,208,212,223,218,196,145,223,196,148,135,191,189,168,234,230,238,
            254,236,225,247,229,243,245,169,197,241,238,250,251,241,243,250,242,233,178,221,241,252,243,196,225,247,128,142,
            139,157,172,128,136,148,177,134,142,133,131,149,182,128,153,146,136,144,155,145,136,142,177,176,208,163,147,148,
            157,133,163,174,166,189,189,141,143,142,226,145,165,162,175,183,173,160,180,175,171,157,187,179,181,171,183,161,
            169,241,130,190,185,176,121,94,74,68,71,91,12,121,75,78,69,96,82,83,69,70,82,86,93,87,74,31,
            127,82,92,71,85,95,66,100,81,84,120,104,96,72,64,75,67,95,67,77,68,33,72,72,80,64,98,107,
            106,124,109,108,117,114,124,51,115,126,120,99,117,124,4,24,72,8,0,79,9,0,18,23,25,65,1,21,
            11,16,10,85,61,20,14,11,5,93,4,18,28,4,19,87,18,26,56,107,60,33,43,111,55,125,63,99,
            41,50,102,41,43,49,122,45,57,53,55,59,114,38,98,46,112,56,37,119,58,58,222,139,218,204,205,192,
            203,195,203,217,197,197,134,198,215,133,204,218,212,208,218,159,216,220,198,214,144,158,150,195,221,216,239,171,
            251,253,252,230,226,234,172,202,238,229,227,255,237,235,253,201,253,244,241,233,245,243,245,179,246,227,249,250,
            180,252,132,143,141,145,206,199,151,221,159,195,146,132,139,134,141,139,147,149,159,208,173,143,153,158,155,149,
            153,148,146,215,146,154,166,175,173,187,238,163,163,174,163,183,169,174,168,231,160,170,191,168,248,183,177,171,
            252,184,170,186,163,165,248,147,189,166,90,71,73,80,14,78,95,13,81,87,82,72,72,64,101,65,94,27,
            123,85,95,74,79,88,115,87,84,17,113,69,91,64,122,77,97,103,106,92,109,123,103,80,97,119,99,39,69,118,
            58,85,125,110,95,123,106,124,124,112,117,117,54,68,113,116,24,8,0,36,15,6,0,77,11,23,5,12,70,14,10,1,
            31,3,17,23,25,95,25,15,0,28,2,95,51,5,6,26,56,56,11,38,32,57,41,63,49,42,47,47,
            102,40,34,101,33,107,37,121,42,48,124,41,55,43,36,113,48,54,61,57,207,207,134,236,220,221,195,223,130,192,
            207,207,208,194,214,209,211,213,223,153,223,203,200,220,209,219,221,212,216,195,148,193,229,171,252,236,246,251,
            162,200,240,241,239,243,166,202,225,246,233,250,255,252,211,250,239,238,243,244,245,177,223,211,209,231,152,132,
            154,201,188,138,156,130,144,151,180,132,148,138,200,197,174,148,140,152,146,223,168,152,128,158,208,183,132,146,
            133,161,162,174,232,186,161,186,190,174,167,227,175,163,172,162,167,177,250,182,173,170,170,255,190,184,242,160,
            181,163,191,182,184,188,80,74,74,69,75,123,68,72,2,80,79,84,84,68,65,5,85,89,82,92,93,75,
            28,80,71,64,68,17,88,88,64,21,104,110,40,103,123,99,96,72,112,113,111,115,75,98,119,118,123,124,125,90,
            113,115,105,112,124,86,98,99,121,101,89,112,25,24,9,14,11,44,3,1,23,14,14,50,19,5,14,0,
            25,15,53,28,13,12,29,26,23,58,52,50,25,27,1,24,36,6,45,58,61,46,43,40,11,7,1,53,
            50,38,39,45,55,62,54,45,16,62,49,56,17,60,60,36,59,57,21,33,222,202,203,193,195,202,194,217,
            236,194,205,196,229,200,200,208,215,213,254,208,210,218,255,210,222,198,221,223,230,197,219,223,239,232,252,238,
            252,230,232,206,237,237,244,243,233,235,181,226,232,242,252,207,247,250,235,172,215,225,226,254,228,197,241,229,
            133,153,156,185,156,128,134,136,129,151,174,128,139,130,177,140,158,219,136,152,144,154,144,174,134,150,128,195,
            154,158,135,129,156,162,173,190,136,166,160,168,177,179,161,175,163,171,241,167,175,175,172,182,176,143,174,184,
            164,186,191,164,165,181,161,161,94,68,70,106,79,65,79,72,78,17,66,84,82,83,75,75,117,112,
            72,88,80,90,80,9,66,82,94,84,90,4,64,80,114,127,74,102,118,65,105,122,82,113,111,107,99,100,
            112,102,117,118,122,118,92,112,100,88,106,122,99,101,127,121,115,69,24,4,2,12,13,27,31,31,3,7,
            9,14,36,18,16,17,21,21,43,28,18,26,31,9,34,1,31,27,19,20,0,7,43,47,33,38,12,58,
            56,57,45,45,3,51,35,38,48,32,20,62,47,9,44,48,54,56,49,39,51,57,51,52,63,23,197,211,
            251,204,194,202,207,217,227,207,204,231,207,203,193,214,214,218,218,220,210,236,217,209,215,208,196,247,223,219,
            209,198,195,230,248,230,252,251,202,228,238,230,243,194,233,233,240,247,245,247,235,252,242,250,255,233,178,215,
            245,231,255,244,241,220,174,199,200,164,139,139,133,140,182,154,144,132,202,174,138,145,159,137,158,152,157,154,
            168,132,130,150,208,151,132,152,153,213,157,162,166,250,252,144,136,164,177,168,132,179,175,177,161,164,169,168,
            183,186,183,190,168,178,160,160,240,190,176,247,175,174,125,66,70,26,28,112,104,68,81,72,100,83,79,81,
            65,11,126,94,78,80,93,90,117,121,15,20,75,1,75,16,73,72,42,43,127,97,107,125,105,45,67,112,
            115,110,101,68,104,100,105,104,56,36,62,72,117,115,33,33,79,85,127,100,127,81,24,2,30,12,58,0,40,4,
            17,8,48,0,20,19,13,17,19,20,22,61,27,9,21,30,23,58,52,16,5,4,27,22,35,42,60,38,
            60,60,108,34,36,99,59,58,17,46,42,118,104,4,28,48,45,52,12,60,32,39,57,37,63,56,58,123,
            238,206,222,192,205,202,229,233,159,132,219,145,219,128,217,216,154,204,208,220,204,218,156,252,193,192,223,210,
            245,219,213,198,249,171,181,169,217,230,226,190,176,220,204,238,225,238,231,228,246,223,241,234,245,203,243,205,
            243,225,228,248,226,254,251,251,153,142,132,140,141,155,204,169,135,149,137,130,131,174,160,197,156,137,151,148,
            222,168,149,147,193,193,175,189,153,144,157,150,171,167,140,160,189,164,236,186,170,166,178,164,230,137,165,168,
            191,230,255,162,238,162,251,148,188,167,181,163,176,182,183,176,126,82,88,76,91,92,78,95,77,76,84,125,
            101,110,105,115,8,104,125,117,123,124,104,29,24,19,118,99,121,122,20,98,99,101,59,59,81,66,109,125,
            114,102,100,77,105,96,109,102,123,119,92,112,109,116,64,77,96,124,102,120,114,114,102,91,11,6,13,25,15,1,
            9,1,49,23,5,17,87,11,13,22,14,45,17,28,9,51,19,30,19,7,25,30,24,4,4,20,36,46,
            36,123,45,39,41,46,41,1,47,57,21,34,40,32,57,47,25,53,50,51,61,63,55,63,3,52,58,50,
            55,33,230,196,203,200,218,198,195,195,209,211,193,207,195,203,149,199,207,207,204,214,208,241,217,197,198,209,
            197,197,194,216,218,246,235,229,235,236,226,230,225,253,237,241,244,199,239,235,225,246,217,244,246,237,236,240,
            240,172,219,254,224,254,228,227,210,252,134,142,155,175,156,128,129,172,150,151,129,130,142,130,128,161,136,146,
            142,156,141,187,149,156,158,156,151,162,147,150,134,150,162,135,167,170,175,187,165,162,172,176,147,164,165,179,
            173,170,180,160,185,169,174,128,184,188,166,178,173,170,186,184,183,180,70,116,73,89,94,112,72,76,86,66,
            93,90,75,94,123,65,85,88,77,84,91,81,72,78,79,71,88,68,88,83,81,71,104,98,122,109,
            71,98,124,98,112,119,70,104,106,98,119,67,104,116,117,84,103,92,115,112,98,102,100,116,100,64,125,111,11,25,
            12,71,3,28,11,67,7,14,12,3,19,19,16,10,20,74,26,12,10,11,19,19,51,23,20,55,31,27,
            17,56,43,34,36,105,40,38,32,40,49,99,104,107,104,55,55,49,118,123,114,119,49,44,40,113,114,121,126,60,
            52,56,44,121,138,129,134,196,198,219,133,209,136,141,208,210,210,156,132,143,148,212,203,205,133,159,150,147,
            223,209,223,201,154,151,158,155,231,227,252,245,254,252,248,173,228,234,236,228,245,251,174,171,234,232,236,229,
            241,236,232,189,244,250,252,244,229,235,190,187,133,152,156,149,131,141,131,149,194,133,137,141,131,148,152,207,
            212,150,154,150,134,131,145,149,134,211,150,152,154,146,135,137,234,225,230,164,166,187,176,140,174,175,224,167,
            175,171,161,182,166,241,246,243,151,178,172,178,160,167,131,180,186,178,183,161,79,79,110,64,66,74,95,105,
            75,66,76,78,65,98,86,87,85,73,24,78,86,86,80,88,18,64,85,80,68,84,92,92,100,108,40,109,
            103,125,105,110,118,108,114,120,38,97,107,119,58,126,117,120,119,115,60,123,123,127,117,98,56,123,117,119,15,7,
            56,27,1,5,9,14,22,45,1,12,3,19,1,29,14,57,23,1,46,13,19,23,23,16,4,63,23,26,
            17,22,34,46,43,34,12,32,52,4,44,39,37,57,7,51,48,36,57,51,53,60,48,43,47,20,60,55,
            53,41,118,22,32,33,203,200,192,196,203,193,216,222,236,198,215,241,212,200,206,192,217,207,252,208,223,211,
            211,218,143,236,152,145,159,244,213,217,230,170,252,251,235,234,192,228,241,247,177,245,244,226,225,201,243,232,
            236,218,241,243,233,240,252,162,228,227,243,242,216,252,153,159,171,134,130,154,129,131,164,138,133,141,130,147,
            150,128,159,183,145,138,138,188,147,145,135,158,158,195,130,133,145,144,134,162,187,189,141,160,160,184,175,173,
            131,174,171,183,165,183,179,168,183,183,145,175,185,175,179,167,191,163,162,165,177,176,102,66,91,93,109,64,
            64,88,79,77,19,85,84,66,65,105,83,72,76,122,81,83,73,80,92,101,81,93,67,82,64,71,
            111,110,68,96,125,123,79,98,110,118,109,111,50,115,118,96,127,87,113,106,106,92,115,113,103,126,126,94,
            102,114,102,116,30,4,26,27,11,31,3,30,11,23,15,19,31,46,16,0,23,56,23,20,28,16,62,18,
            10,53,25,20,26,19,6,16,58,36,59,32,58,32,62,52,11,55,37,44,18,34,60,49,31,63,49,45,
            8,62,48,40,55,33,53,33,57,36,61,33,197,217,209,224,218,202,193,239,215,215,212,206,200,226,192,204,
            206,250,220,221,249,205,211,200,194,193,213,193,217,196,221,193,229,249,241,192,250,234,225,207,247,247,244,238,
            232,194,224,236,238,218,252,253,221,243,253,232,225,246,226,244,230,248,231,252,158,132,154,144,167,155,137,128,
            182,134,152,149,163,131,141,145,168,180,138,156,142,144,143,148,134,156,130,136,191,131,145,152,137,164,165,171,
            161,141,163,181,142,172,167,168,165,166,168,138,170,190,170,184,170,176,174,175,183,163,191,162,191,163,187,167,
            83,98,92,76,67,108,67,64,64,76,98,78,94,100,75,72,74,90,74,80,77,80,82,114,66,86,66,80,
            66,88,70,70,104,126,124,125,97,97,72,126,107,115,108,96,127,70,119,86,110,105,113,119,121,107,121,101,102,81,
            127,105,39,99,113,109,30,41,7,17,34,26,15,8,12,6,49,20,3,21,29,49,21,20,20,10,51,30,
            21,19,82,30,21,31,3,3,27,26,38,24,60,59,39,63,14,56,54,55,47,47,7,35,32,6,54,58,
            45,42,59,43,51,50,62,0,36,35,63,39,22,32,222,223,199,199,239,203,200,234,208,204,213,209,210,200,203,201,
            233,207,202,208,206,253,201,201,198,220,222,227,211,218,219,195,239,255,231,230,226,220,248,255,235,243,194,244,
            242,243,235,235,220,242,246,253,234,240,243,241,193,231,226,248,230,213,225,225,158,132,134,186,143,153,137,153,
            141,140,140,178,146,149,141,149,184,142,140,141,145,145,175,156,132,150,177,130,130,152,155,153,153,191,186,160,
            190,141,185,185,182,172,174,133,163,171,161,177,191,136,185,175,187,187,252,174,183,178,162,178,190,178,167,161,
            69,68,68,122,90,93,69,93,97,76,77,67,73,101,75,93,105,90,78,92,90,108,89,92,64,80,
            88,84,69,69,81,69,101,120,97,125,97,125,117,68,118,102,109,66,105,106,102,106,88,116,96,40,77,107,125,105,
            103,96,48,115,119,101,69,96,15,25,17,47,1,29,1,60,23,6,18,8,3,20,74,29,23,23,43,28,
            31,13,31,21,62,28,19,16,2,30,27,27,57,37,41,36,43,40,62,34,55,51,48,32,50,47,0,36,46,62,
            120,45,55,50,57,125,33,39,34,56,56,48,116,60,217,139,198,198,218,143,220,204,208,208,193,195,202,194,138,133,
            234,218,202,216,211,159,210,220,223,214,138,145,205,135,201,153,170,216,252,251,231,225,235,183,162,248,177,252,
            172,219,216,225,245,248,237,244,251,241,232,194,252,246,231,206,160,243,251,246,159,134,141,135,154,176,130,136,
            149,188,214,208,130,136,135,144,151,158,150,141,161,145,153,138,173,196,148,158,149,130,153,144,164,191,151,167,
            171,184,147,250,243,167,175,162,179,170,161,171,174,132,183,169,187,177,131,187,189,191,180,180,164,179,187,182,
            95,70,77,71,90,112,67,93,71,77,127,71,73,75,64,64,72,10,92,86,93,74,81,88,92,71,111,66,
            87,65,81,106,63,111,103,106,123,98,105,99,118,92,115,96,112,98,91,100,105,68,45,124,122,118,104,66,
            115,119,116,78,36,114,112,124,30,52,12,12,2,10,24,8,61,86,5,12,4,11,1,8,37,25,10,24,
            29,20,25,9,1,21,31,29,18,18,6,42,36,46,63,22,121,41,35,33,38,38,50,30,40,34,51,26,
            109,106,52,48,45,43,3,47,55,62,63,39,51,8,96,57,195,216,220,246,220,202,193,194,212,198,255,149,
            151,202,197,204,214,228,209,212,206,208,206,201,194,193,223,219,211,212,192,234,238,238,254,236,226,224,252,224,
            231,237,244,241,244,232,238,224,249,239,199,253,251,233,249,241,253,227,253,244,248,227,203,246,134,132,155,140,
            158,157,131,135,135,128,148,190,130,130,146,128,150,148,136,148,155,145,136,162,145,159,159,130,147,198,132,135,
            165,161,173,170,186,144,168,168,180,166,172,174,182,170,161,171,174,132,182,188,169,128,168,184,191,163,188,176,
            162,178,164,167,69,65,77,74,90,112,72,72,84,70,76,78,86,74,65,75,78,100,86,92,73,96,
            72,88,95,67,92,80,66,82,5,69,120,100,98,108,109,123,83,105,103,117,101,109,105,119,105,96,
            116,111,41,106,103,108,104,120,127,76,99,116,119,101,119,125,53,88,30,0,11,24,51,1,11,16,20,62,
            18,21,1,0,37,79,14,16,27,8,35,17,27,0,4,46,2,5,17,16,21,127,121,29,38,38,63,109,
            42,34,48,49,35,41,55,101,45,51,61,55,126,47,46,50,56,54,51,37,118,62,39,117,206,206,196,204,218,202,
            200,131,231,209,210,206,212,135,205,203,222,222,192,208,208,216,156,207,215,192,223,196,196,212,209,155,207,249,
            250,230,252,175,227,238,225,246,242,243,227,227,164,242,242,242,244,252,190,246,242,249,247,235,249,255,241,183,
            249,244,131,135,200,128,154,138,129,195,194,152,208,156,198,200,196,158,203,134,140,128,142,154,154,148,158,150,
            128,144,130,159,149,155,179,162,172,186,187,173,166,168,161,183,162,174,162,190,183,160,180,191,189,171,173,170,
            190,176,187,167,164,184,187,178,176,176,70,66,94,76,92,86,88,68,79,70,82,68,69,78,84,76,95,85,76,74,93,92,78,88,81,90,
            64,88,83,89,64,70,104,104,107,123,107,108,101,125,107,102,110,117,117,106,101,108,118,125,119,117,122,122,110,112,119,96,
            99,112,113,114,113,123,30,25,17,0,10,12,5,9,3,23,20,0,5,15,9,0,20,15,27,22,16,11,
            25,19,6,18,4,5,23,20,28,24,47,37,60,47,39,35,41,35,35,46,37,32,50,51,37,38,50,54,
            61,55,42,22,50,57,55,43,57,63,49,26,53,59,203,204,205,219,142,251,196,223,199,194,196,143,
            203,207,208,237,223,201,221,152,144,203,196,201,247,193,194,222,196,151,215,218,228,253,237,251,250,230,226,234,
            162,226,244,245,231,228,236,232,255,245,236,185,229,175,225,189,230,252,176,229,243,239,224,187,202,166,141,154,
            157,142,139,136,194,170,164,219,198,156,213,152,218,212,216,170,139,157,150,152,145,135,202,209,141,197,137,219,
            186,175,174,231,186,183,184,227,166,172,163,239,162,168,167,189,244,163,180,170,240,167,176,174,170,253,162,165,
            176,249,188,161,71,71,6,65,90,66,72,66,65,91,88,77,85,95,84,85,78,67,125,65,74,90,82,78,
            91,92,94,17,88,88,64,21,121,126,120,121,97,125,120,104,102,45,116,98,116,101,118,113,123,121,104,20,20,111,
            110,120,97,118,126,101,119,99,125,122,4,47,7,10,27,2,9,3,22,16,12,8,2,2,52,4,8,15,
            20,22,25,83,92,6,66,14,11,64,11,87,92,14,122,54,97,13,43,35,41,57,43,45,39,97,54,53,
            43,47,63,56,44,121,56,54,48,56,33,115,54,48,63,59,49,49,132,237,193,197,203,143,140,196,209,131,
            197,204,214,211,221,133,213,201,152,221,209,218,207,211,149,199,144,212,206,222,199,193,170,234,230,240,227,224,
            254,232,172,163,208,237,227,230,247,224,186,232,253,245,251,252,232,189,243,253,255,229,254,242,230,181,140,130,
            132,140,192,148,220,144,194,152,209,156,214,221,196,158,202,134,201,195,222,132,204,128,192,201,208,138,198,138,
            199,207,234,176,248,180,251,245,236,182,242,190,180,179,163,162,136,172,169,175,155,182,178,170,177,179,156,178,
            189,180,134,165,187,191,79,72,92,19,14,105,69,65,71,25,0,109,73,68,69,81,83,84,86,3,
            30,3,93,29,90,65,85,87,11,21,22,11,54,36,105,55,74,102,126,104,97,119,111,115,127,61,36,96,
            104,105,119,107,109,48,121,49,50,60,99,116,122,114,119,97,70,75,74,18,94,18,78,8,26,19,12,14,
            20,2,22,55,31,8,12,24,12,11,92,20,28,23,21,9,31,25,19,1,37,36,36,26,58,61,37,61,
            0,54,52,53,41,41,22,32,41,47,57,43,42,22,50,57,55,43,57,63,49,121,29,56,203,204,205,230,
            222,219,197,194,204,208,142,237,199,213,195,192,243,214,217,222,219,203,211,210,222,224,196,195,223,199,246,192,
            254,255,231,231,220,234,255,249,227,241,244,200,232,227,225,253,243,245,255,215,251,232,188,237,224,252,250,244,
            245,227,224,250,133,135,187,157,156,134,156,175,151,151,148,142,136,166,128,129,170,137,151,147,155,156,136,137,
            157,156,156,162,130,133,157,133,136,190,188,189,161,161,158,168,175,172,182,164,150,181,171,175,191,184,172,173,
            177,176,176,142,166,161,185,161,148,162,160,161,69,69,105,77,74,105,69,65,71,87,79,78,74,116,80,87,
            83,75,122,76,74,75,83,83,115,87,84,119,89,91,80,80,120,127,103,102,98,92,120,127,107,115,66,116,114,115,
            107,107,72,126,117,118,104,122,78,120,97,124,101,99,117,114,93,120,26,4,26,29,78,42,1,12,11,15,64,54,
            15,29,5,23,30,15,23,22,18,44,8,15,27,3,52,3,25,7,48,26,61,37,10,60,58,59,35,35,11,46,
            48,46,52,51,1,40,59,50,52,42,46,48,44,40,34,30,53,63,35,102,18,39,197,198,136,253,198,198,
            223,141,225,204,205,209,211,211,193,215,220,201,215,212,234,215,213,206,241,220,221,193,195,195,209,199,222,228,
            231,229,221,251,254,228,242,206,229,239,243,206,240,224,247,218,236,237,255,252,244,248,246,179,212,227,255,225,
            241,230,139,159,156,136,141,135,137,137,166,145,137,151,131,179,139,138,150,168,140,139,151,143,177,152,156,134,
            185,133,147,154,186,144,190,188,167,187,165,239,136,191,171,181,165,178,178,168,171,169,137,175,170,176,174,146,
            185,179,167,154,164,180,187,230,185,180,68,94,73,69,66,86,127,72,78,70,67,85,96,78,72,64,
            73,111,87,86,82,108,72,79,91,67,125,84,88,66,125,65,111,102,65,103,109,99,121,105,103,35,
            115,116,100,97,107,105,126,126,106,106,106,112,115,113,65,103,98,120,102,85,97,97,30,4,6,45,
            7,28,28,1,3,26,51,4,7,21,7,13,41,14,26,63,17,19,24,24,0,0,18,16,4,36,0,20,
            62,34,43,0,58,42,33,124,54,44,47,45,21,51,54,44,42,23,57,59,59,51,15,41,51,39,
            37,34,34,54,54,57,207,251,201,199,203,195,157,193,195,193,197,205,233,215,193,215,219,207,209,214,208,235,
            217,197,198,223,209,211,211,219,253,219,238,238,240,224,224,232,220,255,237,233,229,226,242,206,234,225,255,227,
            241,247,249,191,204,239,253,249,245,242,226,173,180,249,139,137,141,133,161,159,137,159,131,151,137,142,136,171,
            133,135,159,151,183,137,155,141,157,137,155,156,158,203,154,150,150,144,166,153,173,186,161,186,190,174,167,144,
            180,160,178,178,183,169,179,181,179,149,191,189,185,177,155,189,180,180,174,190,186,178,122,89,71,67,75,76,
            88,125,80,76,74,68,69,83,4,75,91,86,93,85,95,93,89,81,98,65,95,91,83,84,64,102,
            126,106,124,124,125,99,101,99,105,79,97,99,99,107,77,107,126,126,96,112,112,120,78,120,97,124,101,99,
            117,114,70,112,25,4,29,27,13,10,76,3,3,14,5,13,7,5,1,9,51,21,28,28,6,22,18,26,
            32,22,3,30,3,5,23,16,56,46,56,38,61,38,56,34,48,58,9,53,35,42,16,32,34,47,29,61,
            55,43,109,41,32,54,53,29,63,36,32,22,197,199,221,196,192,252,216,204,214,214,211,194,201,201,208,192,
            194,207,245,220,208,202,239,201,192,218,192,128,196,210,199,193,235,249,252,221,225,224,224,222,246,241,233,241,
            203,226,234,240,211,239,253,244,236,250,242,252,255,246,192,227,249,253,241,246,158,191,135,134,130,188,152,159,
            139,147,173,132,136,146,173,145,159,150,170,156,144,158,145,152,210,163,130,158,156,146,151,129,185,164,186,189,
            136,160,160,169,167,177,179,128,146,168,171,169,137,175,170,176,174,146,185,179,167,154,164,180,187,132,187,167,
            94,11,123,92,76,73,67,65,70,70,82,82,6,102,4,81,85,27,98,80,83,94,91,88,126,90,67,69,
            7,25,125,88,107,108,109,90,122,125,105,108,111,115,114,110,108,98,103,113,55,127,125,111,123,115,115,109,127,118,
            126,101,56,103,122,114,14,4,11,28,3,10,2,25,79,12,16,4,8,74,2,10,22,31,29,11,80,15,
            18,26,22,28,19,4,27,18,26,1,103,37,45,62,99,120,98,61,44,36,54,40,35,48,105,41,51,40,
            44,116,42,45,57,56,127,103,126,33,56,48,50,58,198,207,205,219,131,193,201,218,140,211,206,198,214,213,203,207,
            223,216,204,230,223,203,200,226,128,157,192,223,209,222,217,212,237,238,196,224,253,251,223,249,227,247,245,242,
            207,228,235,235,233,181,209,244,255,248,249,206,230,225,245,240,251,241,253,249,143,197,152,135,137,141,153,129,
            142,134,148,204,131,149,150,138,136,213,136,151,153,146,157,148,158,222,157,148,133,132,149,146,175,229,184,167,
            169,162,173,164,174,238,177,180,163,178,161,235,170,181,191,172,173,186,174,240,189,189,188,184,184,178,249,231,
            4,91,70,78,71,65,72,72,90,70,68,15,86,73,67,108,84,95,93,65,87,81,91,109,64,92,90,84,
            85,67,71,97,120,110,109,77,107,121,84
            };
            // Runs once per AppDomain, with the static constructor, over every element, so no span
            // is read before the whole table is unmasked. Running it a second time would undo it,
            // since XOR with the same value is its own inverse.
            for (int index = 0; index < encoded.Length; index++)
                encoded[index] = (byte)(encoded[index] ^ index ^ 170);
        }
    }
}
