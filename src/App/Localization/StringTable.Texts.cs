/*
 * Returns the interface strings numbered 1731 to 1978, with one static accessor per number. Each
 * accessor reads the shared CachedStrings array at its own index. Only when that slot is null does
 * it call DecodeAndCache with the same number, a start position and a length. The start positions
 * are packed end to end, so the start of number n+1 is always the start of n plus the length of n.
 * CachedStrings must already hold a slot for every number here before the first accessor runs.
 */
namespace App.Localization
{
	internal partial class StringTable
	{
		/// <summary>
		/// Public and static, so any code that can see the internal StringTable can call it without
		/// an instance; every accessor below follows the same pattern.
		/// </summary>
		public static string GetText1731()
		{
			// The ?? operator calls DecodeAndCache only when CachedStrings[1731] reads null, and
			// returns that call's result directly without reading the array again. Start 32578 is
			// the lowest in this group, and 14 units run through 32591, so the next accessor
			// starts at 32592.
			return StringTable.CachedStrings[1731] ?? StringTable.DecodeAndCache(1731, 32578, 14);
		}

		public static string GetText1732()
		{
			// Worked case of the packing rule: 32578 + 14 from the accessor above gives 32592
			// here. An accessor inserted between two others must take the previous end as its
			// start and raise every later start by its own length.
			return StringTable.CachedStrings[1732] ?? StringTable.DecodeAndCache(1732, 32592, 14);
		}

		public static string GetText1733()
		{
			// The same number is both the array index and the first argument to DecodeAndCache;
			// keep the two equal when copying this line for a new entry.
			return StringTable.CachedStrings[1733] ?? StringTable.DecodeAndCache(1733, 32606, 14);
		}

		/// <summary>
		/// 1731 through 1734 are four 14-unit entries in a row, so this start is 32578 + 3 × 14 =
		/// 32620, and the run ends before 32578 + 4 × 14 = 32634.
		/// </summary>
		public static string GetText1734()
		{
			return StringTable.CachedStrings[1734] ?? StringTable.DecodeAndCache(1734, 32620, 14);
		}

		public static string GetText1735()
		{
			// The length changes from 14 to 15 here, but the start still follows the chain: 32620
			// + 14 = 32634. Lengths vary from entry to entry, so a start cannot be computed from
			// the number alone and has to be carried forward one entry at a time.
			return StringTable.CachedStrings[1735] ?? StringTable.DecodeAndCache(1735, 32634, 15);
		}

		/// <summary>
		/// This is the middle one of three 15-unit entries, 1735 to 1737. Here 32634 + 15 = 32649,
		/// and 32649 + 15 = 32664 for 1737, whose span ends before 32679.
		/// </summary>
		public static string GetText1736()
		{
			return StringTable.CachedStrings[1736] ?? StringTable.DecodeAndCache(1736, 32649, 15);
		}

		/// <summary>
		/// If DecodeAndCache returns null, the ?? expression passes that null to the caller
		/// unchanged. This accessor writes nothing to CachedStrings itself, so a later call finds
		/// the slot still null unless DecodeAndCache filled it, and then calls DecodeAndCache
		/// again.
		/// </summary>
		public static string GetText1737()
		{
			return StringTable.CachedStrings[1737] ?? StringTable.DecodeAndCache(1737, 32664, 15);
		}

		public static string GetText1738()
		{
			// A short entry of 7 units from 32679, ending just before 32686 where 1739 starts.
			// Changing this length without moving 32686 and every later start would break the
			// end-to-end chain that all following entries rely on.
			return StringTable.CachedStrings[1738] ?? StringTable.DecodeAndCache(1738, 32679, 7);
		}

		/// <summary>
		/// 16 units from 32686 cover 32686 through 32701, and 32686 is itself 32679 + 7 from the
		/// short entry 1738.
		/// </summary>
		public static string GetText1739()
		{
			return StringTable.CachedStrings[1739] ?? StringTable.DecodeAndCache(1739, 32686, 16);
		}

		public static string GetText1740()
		{
			// 8 units at 32702, which follows from 1739's 16 units at 32686 (32686 + 16 = 32702).
			return StringTable.CachedStrings[1740] ?? StringTable.DecodeAndCache(1740, 32702, 8);
		}

		/// <summary>
		/// 15 units at 32710 reach 32724, so the 9-unit entry 1742 begins at 32725 and 1743 at
		/// 32725 + 9 = 32734.
		/// </summary>
		public static string GetText1741()
		{
			return StringTable.CachedStrings[1741] ?? StringTable.DecodeAndCache(1741, 32710, 15);
		}

		/// <summary>
		/// When the slot already holds a value, the start and length literals on this line are
		/// never used. A wrong start or length here would only show on a call that finds the slot
		/// null.
		/// </summary>
		public static string GetText1742()
		{
			return StringTable.CachedStrings[1742] ?? StringTable.DecodeAndCache(1742, 32725, 9);
		}

		public static string GetText1743()
		{
			// 18 units from 32734 end at 32751, and 1744 starts at 32752.
			return StringTable.CachedStrings[1743] ?? StringTable.DecodeAndCache(1743, 32734, 18);
		}

		/// <summary>
		/// 17 units at 32752 end at 32768, and 32752 is 32734 + 18 from 1743.
		/// </summary>
		public static string GetText1744()
		{
			return StringTable.CachedStrings[1744] ?? StringTable.DecodeAndCache(1744, 32752, 17);
		}

		/// <summary>
		/// 14 units at 32769 make 32769 + 14 = 32783 the start of the first of the two 11-unit
		/// entries.
		/// </summary>
		public static string GetText1745()
		{
			return StringTable.CachedStrings[1745] ?? StringTable.DecodeAndCache(1745, 32769, 14);
		}

		public static string GetText1746()
		{
			// 1746 and 1747 both take 11 units: 32783 + 11 = 32794, and 32794 + 11 = 32805.
			return StringTable.CachedStrings[1746] ?? StringTable.DecodeAndCache(1746, 32783, 11);
		}

		public static string GetText1747()
		{
			return StringTable.CachedStrings[1747] ?? StringTable.DecodeAndCache(1747, 32794, 11);
		}

		/// <summary>
		/// 1748 starts where the pair of 11-unit entries ends: 32783 + 2 × 11 = 32805.
		/// </summary>
		public static string GetText1748()
		{
			return StringTable.CachedStrings[1748] ?? StringTable.DecodeAndCache(1748, 32805, 13);
		}

		public static string GetText1749()
		{
			// 1748 and 1749 both hold 13 units, so their starts differ by exactly 13: 32805 and
			// 32818.
			return StringTable.CachedStrings[1749] ?? StringTable.DecodeAndCache(1749, 32818, 13);
		}

		/// <summary>
		/// 14 units at 32831 (32818 + 13) end at 32844, and the 12-unit 1751 starts at 32845.
		/// </summary>
		public static string GetText1750()
		{
			return StringTable.CachedStrings[1750] ?? StringTable.DecodeAndCache(1750, 32831, 14);
		}

		/// <summary>
		/// 12 units from 32845 reach 32856, and the 7-unit 1752 follows at 32857.
		/// </summary>
		public static string GetText1751()
		{
			return StringTable.CachedStrings[1751] ?? StringTable.DecodeAndCache(1751, 32845, 12);
		}

		public static string GetText1752()
		{
			// 7 units at 32857; 32857 + 7 = 32864 is where 1753 begins.
			return StringTable.CachedStrings[1752] ?? StringTable.DecodeAndCache(1752, 32857, 7);
		}

		/// <summary>
		/// 16 units at 32864 run through 32879, so 1754 starts at 32880.
		/// </summary>
		public static string GetText1753()
		{
			return StringTable.CachedStrings[1753] ?? StringTable.DecodeAndCache(1753, 32864, 16);
		}

		/// <summary>
		/// 13 units from 32880 end at 32892, so 1755 opens at 32893.
		/// </summary>
		public static string GetText1754()
		{
			return StringTable.CachedStrings[1754] ?? StringTable.DecodeAndCache(1754, 32880, 13);
		}

		/// <summary>
		/// 17 units at 32893 give 32893 + 17 = 32910, where 1756 begins.
		/// </summary>
		public static string GetText1755()
		{
			return StringTable.CachedStrings[1755] ?? StringTable.DecodeAndCache(1755, 32893, 17);
		}

		/// <summary>
		/// 1756 and 1757 are both 15 units long: 32910 + 15 = 32925, and 32925 + 15 = 32940 for
		/// 1758.
		/// </summary>
		public static string GetText1756()
		{
			return StringTable.CachedStrings[1756] ?? StringTable.DecodeAndCache(1756, 32910, 15);
		}

		public static string GetText1757()
		{
			// Nothing in this accessor serializes callers, so two threads that both read a null
			// slot will each reach DecodeAndCache for 1757.
			return StringTable.CachedStrings[1757] ?? StringTable.DecodeAndCache(1757, 32925, 15);
		}

		/// <summary>
		/// 13 units at 32940, so 1759 starts at 32953.
		/// </summary>
		public static string GetText1758()
		{
			return StringTable.CachedStrings[1758] ?? StringTable.DecodeAndCache(1758, 32940, 13);
		}

		public static string GetText1759()
		{
			return StringTable.CachedStrings[1759] ?? StringTable.DecodeAndCache(1759, 32953, 12);
		}

		/// <summary>
		/// 14 units at 32965 give 32965 + 14 = 32979, where the 23-unit 1761 starts.
		/// </summary>
		public static string GetText1760()
		{
			return StringTable.CachedStrings[1760] ?? StringTable.DecodeAndCache(1760, 32965, 14);
		}

		public static string GetText1761()
		{
			// 23 units, the first length in this group above 20, start at 32979 and end before
			// 33002.
			return StringTable.CachedStrings[1761] ?? StringTable.DecodeAndCache(1761, 32979, 23);
		}

		/// <summary>
		/// 21 units from 33002, which is 32979 + 23, run to 33022, and 1763 starts at 33023.
		/// </summary>
		public static string GetText1762()
		{
			return StringTable.CachedStrings[1762] ?? StringTable.DecodeAndCache(1762, 33002, 21);
		}

		public static string GetText1763()
		{
			// 1763 and 1764 both have 25 units: 33023 + 25 = 33048, and 33048 + 25 = 33073, where
			// 1765 starts.
			return StringTable.CachedStrings[1763] ?? StringTable.DecodeAndCache(1763, 33023, 25);
		}

		public static string GetText1764()
		{
			return StringTable.CachedStrings[1764] ?? StringTable.DecodeAndCache(1764, 33048, 25);
		}

		/// <summary>
		/// 21 units at 33073, right after the two 25-unit entries, give 33073 + 21 = 33094 for
		/// 1766.
		/// </summary>
		public static string GetText1765()
		{
			return StringTable.CachedStrings[1765] ?? StringTable.DecodeAndCache(1765, 33073, 21);
		}

		/// <summary>
		/// 15 units at 33094 end at 33108, and 1767 starts at 33109.
		/// </summary>
		public static string GetText1766()
		{
			return StringTable.CachedStrings[1766] ?? StringTable.DecodeAndCache(1766, 33094, 15);
		}

		/// <summary>
		/// 17 units from 33109 give 33109 + 17 = 33126, the start of 1768.
		/// </summary>
		public static string GetText1767()
		{
			return StringTable.CachedStrings[1767] ?? StringTable.DecodeAndCache(1767, 33109, 17);
		}

		/// <summary>
		/// 23 units at 33126 end at 33148, just before the 36-unit 1769 at 33149.
		/// </summary>
		public static string GetText1768()
		{
			return StringTable.CachedStrings[1768] ?? StringTable.DecodeAndCache(1768, 33126, 23);
		}

		public static string GetText1769()
		{
			// 36 units from 33149; the next start, 33185, equals 33149 + 36.
			return StringTable.CachedStrings[1769] ?? StringTable.DecodeAndCache(1769, 33149, 36);
		}

		public static string GetText1770()
		{
			return StringTable.CachedStrings[1770] ?? StringTable.DecodeAndCache(1770, 33185, 13);
		}

		/// <summary>
		/// 17 units from 33198 reach 33214, and 1772 starts at 33215.
		/// </summary>
		public static string GetText1771()
		{
			return StringTable.CachedStrings[1771] ?? StringTable.DecodeAndCache(1771, 33198, 17);
		}

		/// <summary>
		/// 25 units at 33215 give 33215 + 25 = 33240 for 1773.
		/// </summary>
		public static string GetText1772()
		{
			return StringTable.CachedStrings[1772] ?? StringTable.DecodeAndCache(1772, 33215, 25);
		}

		public static string GetText1773()
		{
			return StringTable.CachedStrings[1773] ?? StringTable.DecodeAndCache(1773, 33240, 13);
		}

		public static string GetText1774()
		{
			// 22 units at 33253, followed by 27 units at 33275 for 1775, which end before 33302.
			return StringTable.CachedStrings[1774] ?? StringTable.DecodeAndCache(1774, 33253, 22);
		}

		public static string GetText1775()
		{
			return StringTable.CachedStrings[1775] ?? StringTable.DecodeAndCache(1775, 33275, 27);
		}

		/// <summary>
		/// 14 units at 33302, which is 33275 + 27 from 1775, and 1777 follows at 33316.
		/// </summary>
		public static string GetText1776()
		{
			return StringTable.CachedStrings[1776] ?? StringTable.DecodeAndCache(1776, 33302, 14);
		}

		/// <summary>
		/// 24 units from 33316 reach 33339, and 1778 begins at 33340.
		/// </summary>
		public static string GetText1777()
		{
			return StringTable.CachedStrings[1777] ?? StringTable.DecodeAndCache(1777, 33316, 24);
		}

		/// <summary>
		/// 31 units at 33340 give 33340 + 31 = 33371, the start of the 32-unit 1779.
		/// </summary>
		public static string GetText1778()
		{
			return StringTable.CachedStrings[1778] ?? StringTable.DecodeAndCache(1778, 33340, 31);
		}

		public static string GetText1779()
		{
			// 32 units at 33371, ending before 33403, where the 14-unit entry 1780 starts.
			return StringTable.CachedStrings[1779] ?? StringTable.DecodeAndCache(1779, 33371, 32);
		}

		public static string GetText1780()
		{
			return StringTable.CachedStrings[1780] ?? StringTable.DecodeAndCache(1780, 33403, 14);
		}

		/// <summary>
		/// 8 units at 33417 (33403 + 14) give 33417 + 8 = 33425 for 1782.
		/// </summary>
		public static string GetText1781()
		{
			return StringTable.CachedStrings[1781] ?? StringTable.DecodeAndCache(1781, 33417, 8);
		}

		/// <summary>
		/// 16 units at 33425 end at 33440, so the 8-unit 1783 starts at 33441.
		/// </summary>
		public static string GetText1782()
		{
			return StringTable.CachedStrings[1782] ?? StringTable.DecodeAndCache(1782, 33425, 16);
		}

		public static string GetText1783()
		{
			return StringTable.CachedStrings[1783] ?? StringTable.DecodeAndCache(1783, 33441, 8);
		}

		/// <summary>
		/// 13 units at 33449 give 33449 + 13 = 33462, where the 6-unit 1785 begins.
		/// </summary>
		public static string GetText1784()
		{
			return StringTable.CachedStrings[1784] ?? StringTable.DecodeAndCache(1784, 33449, 13);
		}

		public static string GetText1785()
		{
			// The 6-unit entry at 33462 is followed by 1786 at 33468.
			return StringTable.CachedStrings[1785] ?? StringTable.DecodeAndCache(1785, 33462, 6);
		}

		/// <summary>
		/// 1786 and 1787 are both 14 units: 33468 + 14 = 33482, and 33482 + 14 = 33496 for 1788.
		/// </summary>
		public static string GetText1786()
		{
			return StringTable.CachedStrings[1786] ?? StringTable.DecodeAndCache(1786, 33468, 14);
		}

		public static string GetText1787()
		{
			return StringTable.CachedStrings[1787] ?? StringTable.DecodeAndCache(1787, 33482, 14);
		}

		/// <summary>
		/// 8 units at 33496 and then 9 at 33504 for 1789 put the 6-unit 1790 at 33504 + 9 = 33513.
		/// </summary>
		public static string GetText1788()
		{
			return StringTable.CachedStrings[1788] ?? StringTable.DecodeAndCache(1788, 33496, 8);
		}

		public static string GetText1789()
		{
			return StringTable.CachedStrings[1789] ?? StringTable.DecodeAndCache(1789, 33504, 9);
		}

		public static string GetText1790()
		{
			// Another 6-unit entry: 33513 + 6 = 33519 for 1791.
			return StringTable.CachedStrings[1790] ?? StringTable.DecodeAndCache(1790, 33513, 6);
		}

		/// <summary>
		/// 1791 and 1792 both pass 13 units: 33519 + 13 = 33532, and 33532 + 13 = 33545 for 1793.
		/// </summary>
		public static string GetText1791()
		{
			return StringTable.CachedStrings[1791] ?? StringTable.DecodeAndCache(1791, 33519, 13);
		}

		public static string GetText1792()
		{
			return StringTable.CachedStrings[1792] ?? StringTable.DecodeAndCache(1792, 33532, 13);
		}

		public static string GetText1793()
		{
			return StringTable.CachedStrings[1793] ?? StringTable.DecodeAndCache(1793, 33545, 12);
		}

		/// <summary>
		/// 17 units at 33557 run through 33573, and the 6-unit 1795 starts at 33574.
		/// </summary>
		public static string GetText1794()
		{
			return StringTable.CachedStrings[1794] ?? StringTable.DecodeAndCache(1794, 33557, 17);
		}

		/// <summary>
		/// 6 units at 33574 and then 7 at 33580 for 1796 give 33580 + 7 = 33587 for 1797.
		/// </summary>
		public static string GetText1795()
		{
			return StringTable.CachedStrings[1795] ?? StringTable.DecodeAndCache(1795, 33574, 6);
		}

		public static string GetText1796()
		{
			return StringTable.CachedStrings[1796] ?? StringTable.DecodeAndCache(1796, 33580, 7);
		}

		/// <summary>
		/// 15 units from 33587 end at 33601, just before the first of the two 10-unit entries at
		/// 33602.
		/// </summary>
		public static string GetText1797()
		{
			return StringTable.CachedStrings[1797] ?? StringTable.DecodeAndCache(1797, 33587, 15);
		}

		public static string GetText1798()
		{
			// Two 10-unit spans at 33602 and 33612 lead into 1800 at 33622.
			return StringTable.CachedStrings[1798] ?? StringTable.DecodeAndCache(1798, 33602, 10);
		}

		public static string GetText1799()
		{
			return StringTable.CachedStrings[1799] ?? StringTable.DecodeAndCache(1799, 33612, 10);
		}

		/// <summary>
		/// 25 units at 33622, which is 33602 + 2 × 10, give 33622 + 25 = 33647 for 1801.
		/// </summary>
		public static string GetText1800()
		{
			return StringTable.CachedStrings[1800] ?? StringTable.DecodeAndCache(1800, 33622, 25);
		}

		public static string GetText1801()
		{
			// 33 units from 33647 end at 33679. From 33680 on, nine entries of 34 units each
			// follow, 1802 through 1810.
			return StringTable.CachedStrings[1801] ?? StringTable.DecodeAndCache(1801, 33647, 33);
		}

		/// <summary>
		/// The first of the nine 34-unit entries sits at 33647 + 33 = 33680.
		/// </summary>
		public static string GetText1802()
		{
			return StringTable.CachedStrings[1802] ?? StringTable.DecodeAndCache(1802, 33680, 34);
		}

		public static string GetText1803()
		{
			return StringTable.CachedStrings[1803] ?? StringTable.DecodeAndCache(1803, 33714, 34);
		}

		/// <summary>
		/// 33714 + 34 = 33748, the third start in the 34-unit run.
		/// </summary>
		public static string GetText1804()
		{
			return StringTable.CachedStrings[1804] ?? StringTable.DecodeAndCache(1804, 33748, 34);
		}

		public static string GetText1805()
		{
			// Within the run of 34-unit entries each start is the previous one plus 34, for
			// example 33748 + 34 = 33782 here. 1810 at 33952 closes the run, and 1811 begins at
			// 33986.
			return StringTable.CachedStrings[1805] ?? StringTable.DecodeAndCache(1805, 33782, 34);
		}

		/// <summary>
		/// 33680 + 4 × 34 = 33816, the fifth start in the 34-unit run.
		/// </summary>
		public static string GetText1806()
		{
			return StringTable.CachedStrings[1806] ?? StringTable.DecodeAndCache(1806, 33816, 34);
		}

		/// <summary>
		/// 33680 + 5 × 34 = 33850.
		/// </summary>
		public static string GetText1807()
		{
			return StringTable.CachedStrings[1807] ?? StringTable.DecodeAndCache(1807, 33850, 34);
		}

		public static string GetText1808()
		{
			return StringTable.CachedStrings[1808] ?? StringTable.DecodeAndCache(1808, 33884, 34);
		}

		/// <summary>
		/// 33680 + 7 × 34 = 33918, the eighth start in the 34-unit run.
		/// </summary>
		public static string GetText1809()
		{
			return StringTable.CachedStrings[1809] ?? StringTable.DecodeAndCache(1809, 33918, 34);
		}

		/// <summary>
		/// 33680 + 8 × 34 = 33952 is the last start of the 34-unit run, and its span ends at 33985.
		/// </summary>
		public static string GetText1810()
		{
			return StringTable.CachedStrings[1810] ?? StringTable.DecodeAndCache(1810, 33952, 34);
		}

		/// <summary>
		/// 35 units at 33986, the first entry after the nine 34-unit ones: 33680 + 9 × 34 = 33986.
		/// </summary>
		public static string GetText1811()
		{
			return StringTable.CachedStrings[1811] ?? StringTable.DecodeAndCache(1811, 33986, 35);
		}

		public static string GetText1812()
		{
			// 1811 and 1812 use 35 units each: 33986 + 35 = 34021, and 34021 + 35 = 34056.
			return StringTable.CachedStrings[1812] ?? StringTable.DecodeAndCache(1812, 34021, 35);
		}

		/// <summary>
		/// 16 units at 34056 give 34056 + 16 = 34072 for 1814.
		/// </summary>
		public static string GetText1813()
		{
			return StringTable.CachedStrings[1813] ?? StringTable.DecodeAndCache(1813, 34056, 16);
		}

		public static string GetText1814()
		{
			return StringTable.CachedStrings[1814] ?? StringTable.DecodeAndCache(1814, 34072, 12);
		}

		/// <summary>
		/// 14 units at 34084 give 34084 + 14 = 34098 for the 8-unit 1816.
		/// </summary>
		public static string GetText1815()
		{
			return StringTable.CachedStrings[1815] ?? StringTable.DecodeAndCache(1815, 34084, 14);
		}

		/// <summary>
		/// 8 units at 34098 run through 34105, and the 49-unit 1817 begins at 34106.
		/// </summary>
		public static string GetText1816()
		{
			return StringTable.CachedStrings[1816] ?? StringTable.DecodeAndCache(1816, 34098, 8);
		}

		public static string GetText1817()
		{
			// 49 units from 34106 end before 34155, where 1818 starts; this is one of the longer
			// spans in this group.
			return StringTable.CachedStrings[1817] ?? StringTable.DecodeAndCache(1817, 34106, 49);
		}

		/// <summary>
		/// 28 units at 34155 (34106 + 49) end at 34182, and 1819 starts at 34183.
		/// </summary>
		public static string GetText1818()
		{
			return StringTable.CachedStrings[1818] ?? StringTable.DecodeAndCache(1818, 34155, 28);
		}

		/// <summary>
		/// 21 units from 34183 give 34183 + 21 = 34204, the first of the two 28-unit entries.
		/// </summary>
		public static string GetText1819()
		{
			return StringTable.CachedStrings[1819] ?? StringTable.DecodeAndCache(1819, 34183, 21);
		}

		public static string GetText1820()
		{
			// 1820 and 1821 take 28 units each, at 34204 and 34232, so 1822 starts at 34260.
			return StringTable.CachedStrings[1820] ?? StringTable.DecodeAndCache(1820, 34204, 28);
		}

		public static string GetText1821()
		{
			return StringTable.CachedStrings[1821] ?? StringTable.DecodeAndCache(1821, 34232, 28);
		}

		/// <summary>
		/// 9 units at 34260 and then 7 at 34269 for 1823 give 34269 + 7 = 34276 for 1824.
		/// </summary>
		public static string GetText1822()
		{
			return StringTable.CachedStrings[1822] ?? StringTable.DecodeAndCache(1822, 34260, 9);
		}

		public static string GetText1823()
		{
			return StringTable.CachedStrings[1823] ?? StringTable.DecodeAndCache(1823, 34269, 7);
		}

		/// <summary>
		/// 17 units at 34276 and 16 at 34293: 34276 + 17 = 34293, and 34293 + 16 = 34309.
		/// </summary>
		public static string GetText1824()
		{
			return StringTable.CachedStrings[1824] ?? StringTable.DecodeAndCache(1824, 34276, 17);
		}

		public static string GetText1825()
		{
			return StringTable.CachedStrings[1825] ?? StringTable.DecodeAndCache(1825, 34293, 16);
		}

		/// <summary>
		/// 6 units at 34309 give 34309 + 6 = 34315 for 1827.
		/// </summary>
		public static string GetText1826()
		{
			return StringTable.CachedStrings[1826] ?? StringTable.DecodeAndCache(1826, 34309, 6);
		}

		/// <summary>
		/// 10 units from 34315 and 9 from 34325 for 1828 put 1829 at 34334.
		/// </summary>
		public static string GetText1827()
		{
			return StringTable.CachedStrings[1827] ?? StringTable.DecodeAndCache(1827, 34315, 10);
		}

		public static string GetText1828()
		{
			return StringTable.CachedStrings[1828] ?? StringTable.DecodeAndCache(1828, 34325, 9);
		}

		public static string GetText1829()
		{
			return StringTable.CachedStrings[1829] ?? StringTable.DecodeAndCache(1829, 34334, 12);
		}

		/// <summary>
		/// Removing an accessor leaves every other start valid, because each start is a literal.
		/// Only inserting an entry or changing a length forces later starts to move. Here 9 units
		/// from 34346 run through 34354, and 1831 starts at 34355.
		/// </summary>
		public static string GetText1830()
		{
			return StringTable.CachedStrings[1830] ?? StringTable.DecodeAndCache(1830, 34346, 9);
		}

		/// <summary>
		/// 15 units at 34355 and 20 at 34370: 34355 + 15 = 34370, and 34370 + 20 = 34390.
		/// </summary>
		public static string GetText1831()
		{
			return StringTable.CachedStrings[1831] ?? StringTable.DecodeAndCache(1831, 34355, 15);
		}

		public static string GetText1832()
		{
			return StringTable.CachedStrings[1832] ?? StringTable.DecodeAndCache(1832, 34370, 20);
		}

		/// <summary>
		/// 15 units at 34390 give 34390 + 15 = 34405, where the 34-unit 1834 begins.
		/// </summary>
		public static string GetText1833()
		{
			return StringTable.CachedStrings[1833] ?? StringTable.DecodeAndCache(1833, 34390, 15);
		}

		/// <summary>
		/// 34 units at 34405 end at 34438, so 34405 + 34 = 34439 for 1835.
		/// </summary>
		public static string GetText1834()
		{
			return StringTable.CachedStrings[1834] ?? StringTable.DecodeAndCache(1834, 34405, 34);
		}

		/// <summary>
		/// 30 units from 34439 give 34439 + 30 = 34469 for the 42-unit 1836.
		/// </summary>
		public static string GetText1835()
		{
			return StringTable.CachedStrings[1835] ?? StringTable.DecodeAndCache(1835, 34439, 30);
		}

		public static string GetText1836()
		{
			// 42 units at 34469 and 40 units in the next accessor: 34469 + 42 = 34511, and 34511 +
			// 40 = 34551.
			return StringTable.CachedStrings[1836] ?? StringTable.DecodeAndCache(1836, 34469, 42);
		}

		public static string GetText1837()
		{
			return StringTable.CachedStrings[1837] ?? StringTable.DecodeAndCache(1837, 34511, 40);
		}

		/// <summary>
		/// 24 units at 34551, which is 34511 + 40 from 1837.
		/// </summary>
		public static string GetText1838()
		{
			return StringTable.CachedStrings[1838] ?? StringTable.DecodeAndCache(1838, 34551, 24);
		}

		public static string GetText1839()
		{
			// 9 units at 34575 follow 1838's 24 units from 34551.
			return StringTable.CachedStrings[1839] ?? StringTable.DecodeAndCache(1839, 34575, 9);
		}

		/// <summary>
		/// 16 units at 34584 (34575 + 9) give 34584 + 16 = 34600 for 1841.
		/// </summary>
		public static string GetText1840()
		{
			return StringTable.CachedStrings[1840] ?? StringTable.DecodeAndCache(1840, 34584, 16);
		}

		/// <summary>
		/// 15 units from 34600 end at 34614, and 1842 starts at 34615.
		/// </summary>
		public static string GetText1841()
		{
			return StringTable.CachedStrings[1841] ?? StringTable.DecodeAndCache(1841, 34600, 15);
		}

		/// <summary>
		/// 26 units at 34615 give 34615 + 26 = 34641 for 1843.
		/// </summary>
		public static string GetText1842()
		{
			return StringTable.CachedStrings[1842] ?? StringTable.DecodeAndCache(1842, 34615, 26);
		}

		/// <summary>
		/// 1843 and 1844 both pass 15 units: 34641 + 15 = 34656, and 34656 + 15 = 34671 for 1845.
		/// </summary>
		public static string GetText1843()
		{
			return StringTable.CachedStrings[1843] ?? StringTable.DecodeAndCache(1843, 34641, 15);
		}

		public static string GetText1844()
		{
			return StringTable.CachedStrings[1844] ?? StringTable.DecodeAndCache(1844, 34656, 15);
		}

		public static string GetText1845()
		{
			return StringTable.CachedStrings[1845] ?? StringTable.DecodeAndCache(1845, 34671, 17);
		}

		/// <summary>
		/// 14 units from 34688 end at 34701, and 1847 starts at 34702.
		/// </summary>
		public static string GetText1846()
		{
			return StringTable.CachedStrings[1846] ?? StringTable.DecodeAndCache(1846, 34688, 14);
		}

		/// <summary>
		/// 20 units at 34702 give 34702 + 20 = 34722, the start of the 5-unit 1848.
		/// </summary>
		public static string GetText1847()
		{
			return StringTable.CachedStrings[1847] ?? StringTable.DecodeAndCache(1847, 34702, 20);
		}

		public static string GetText1848()
		{
			// The 5-unit span at 34722 ends before 34727.
			return StringTable.CachedStrings[1848] ?? StringTable.DecodeAndCache(1848, 34722, 5);
		}

		/// <summary>
		/// 7 units at 34727 (34722 + 5) give 34727 + 7 = 34734 for 1850.
		/// </summary>
		public static string GetText1849()
		{
			return StringTable.CachedStrings[1849] ?? StringTable.DecodeAndCache(1849, 34727, 7);
		}

		/// <summary>
		/// 32 units from 34734 end at 34765, just before the 57-unit 1851 at 34766.
		/// </summary>
		public static string GetText1850()
		{
			return StringTable.CachedStrings[1850] ?? StringTable.DecodeAndCache(1850, 34734, 32);
		}

		public static string GetText1851()
		{
			// 57 units, the longest length in this group, run from 34766 to 34822; 1852 starts at
			// 34823.
			return StringTable.CachedStrings[1851] ?? StringTable.DecodeAndCache(1851, 34766, 57);
		}

		public static string GetText1852()
		{
			// 50 units from 34823 reach 34872, and 1853 begins at 34873.
			return StringTable.CachedStrings[1852] ?? StringTable.DecodeAndCache(1852, 34823, 50);
		}

		/// <summary>
		/// 18 units at 34873 give 34873 + 18 = 34891 for 1854.
		/// </summary>
		public static string GetText1853()
		{
			return StringTable.CachedStrings[1853] ?? StringTable.DecodeAndCache(1853, 34873, 18);
		}

		/// <summary>
		/// 8 units at 34891 run to 34898, and the 45-unit 1855 begins at 34899.
		/// </summary>
		public static string GetText1854()
		{
			return StringTable.CachedStrings[1854] ?? StringTable.DecodeAndCache(1854, 34891, 8);
		}

		public static string GetText1855()
		{
			// 45 units: 34899 + 45 = 34944 for 1856.
			return StringTable.CachedStrings[1855] ?? StringTable.DecodeAndCache(1855, 34899, 45);
		}

		/// <summary>
		/// 22 units at 34944 give 34944 + 22 = 34966 for 1857.
		/// </summary>
		public static string GetText1856()
		{
			return StringTable.CachedStrings[1856] ?? StringTable.DecodeAndCache(1856, 34944, 22);
		}

		/// <summary>
		/// 28 units at 34966 and 27 at 34994: 34966 + 28 = 34994, and 34994 + 27 = 35021.
		/// </summary>
		public static string GetText1857()
		{
			return StringTable.CachedStrings[1857] ?? StringTable.DecodeAndCache(1857, 34966, 28);
		}

		/// <summary>
		/// Starts rise with the number all through this group, so the entry covering a given
		/// position is the one with the largest start not above it. Position 35000 falls here,
		/// since 34994 ≤ 35000 &lt; 34994 + 27 = 35021.
		/// </summary>
		public static string GetText1858()
		{
			return StringTable.CachedStrings[1858] ?? StringTable.DecodeAndCache(1858, 34994, 27);
		}

		/// <summary>
		/// 19 units from 35021 give 35021 + 19 = 35040 for 1860.
		/// </summary>
		public static string GetText1859()
		{
			return StringTable.CachedStrings[1859] ?? StringTable.DecodeAndCache(1859, 35021, 19);
		}

		public static string GetText1860()
		{
			return StringTable.CachedStrings[1860] ?? StringTable.DecodeAndCache(1860, 35040, 15);
		}

		/// <summary>
		/// 10 units at 35055 and 18 at 35065: 35055 + 10 = 35065, and 35065 + 18 = 35083 for the
		/// 1-unit 1863.
		/// </summary>
		public static string GetText1861()
		{
			return StringTable.CachedStrings[1861] ?? StringTable.DecodeAndCache(1861, 35055, 10);
		}

		public static string GetText1862()
		{
			return StringTable.CachedStrings[1862] ?? StringTable.DecodeAndCache(1862, 35065, 18);
		}

		public static string GetText1863()
		{
			// Length 1, the shortest here: the span is the single position 35083, and 1864 starts
			// at 35084.
			return StringTable.CachedStrings[1863] ?? StringTable.DecodeAndCache(1863, 35083, 1);
		}

		/// <summary>
		/// 39 units from 35084, which is 35083 + 1, end at 35122.
		/// </summary>
		public static string GetText1864()
		{
			return StringTable.CachedStrings[1864] ?? StringTable.DecodeAndCache(1864, 35084, 39);
		}

		public static string GetText1865()
		{
			// A 2-unit span at 35123 sits between two long ones of 39 and 43 units: 35084 + 39 =
			// 35123, and 35123 + 2 = 35125.
			return StringTable.CachedStrings[1865] ?? StringTable.DecodeAndCache(1865, 35123, 2);
		}

		public static string GetText1866()
		{
			return StringTable.CachedStrings[1866] ?? StringTable.DecodeAndCache(1866, 35125, 43);
		}

		/// <summary>
		/// 6 units at 35168, which is 35125 + 43 from 1866, and 1868 starts at 35174.
		/// </summary>
		public static string GetText1867()
		{
			return StringTable.CachedStrings[1867] ?? StringTable.DecodeAndCache(1867, 35168, 6);
		}

		/// <summary>
		/// 10 units at 35174 and 11 at 35184: 35174 + 10 = 35184, and 35184 + 11 = 35195.
		/// </summary>
		public static string GetText1868()
		{
			return StringTable.CachedStrings[1868] ?? StringTable.DecodeAndCache(1868, 35174, 10);
		}

		public static string GetText1869()
		{
			return StringTable.CachedStrings[1869] ?? StringTable.DecodeAndCache(1869, 35184, 11);
		}

		/// <summary>
		/// 21 units at 35195 give 35195 + 21 = 35216 for 1871.
		/// </summary>
		public static string GetText1870()
		{
			return StringTable.CachedStrings[1870] ?? StringTable.DecodeAndCache(1870, 35195, 21);
		}

		public static string GetText1871()
		{
			// 26 units from 35216; 35216 + 26 = 35242 for 1872.
			return StringTable.CachedStrings[1871] ?? StringTable.DecodeAndCache(1871, 35216, 26);
		}

		/// <summary>
		/// 12 units at 35242 and 10 at 35254 put 1874 at 35254 + 10 = 35264.
		/// </summary>
		public static string GetText1872()
		{
			return StringTable.CachedStrings[1872] ?? StringTable.DecodeAndCache(1872, 35242, 12);
		}

		public static string GetText1873()
		{
			return StringTable.CachedStrings[1873] ?? StringTable.DecodeAndCache(1873, 35254, 10);
		}

		/// <summary>
		/// 21 units from 35264 give 35264 + 21 = 35285 for 1875.
		/// </summary>
		public static string GetText1874()
		{
			return StringTable.CachedStrings[1874] ?? StringTable.DecodeAndCache(1874, 35264, 21);
		}

		/// <summary>
		/// 28 units at 35285 end at 35312, and the short run starting with 1876 opens at 35313.
		/// </summary>
		public static string GetText1875()
		{
			return StringTable.CachedStrings[1875] ?? StringTable.DecodeAndCache(1875, 35285, 28);
		}

		/// <summary>
		/// The ?? test looks only for null, so any non-null value in the slot, however short, is
		/// returned without calling DecodeAndCache.
		/// </summary>
		public static string GetText1876()
		{
			return StringTable.CachedStrings[1876] ?? StringTable.DecodeAndCache(1876, 35313, 3);
		}

		public static string GetText1877()
		{
			return StringTable.CachedStrings[1877] ?? StringTable.DecodeAndCache(1877, 35316, 3);
		}

		public static string GetText1878()
		{
			// 1876 through 1880 form a run of short spans of 3, 3, 4, 3 and 3 units, starting at
			// 35313, 35316, 35319, 35323 and 35326. This 4-unit entry is why the step from 35319
			// to 35323 is 4, and the run ends before 35329.
			return StringTable.CachedStrings[1878] ?? StringTable.DecodeAndCache(1878, 35319, 4);
		}

		public static string GetText1879()
		{
			return StringTable.CachedStrings[1879] ?? StringTable.DecodeAndCache(1879, 35323, 3);
		}

		public static string GetText1880()
		{
			return StringTable.CachedStrings[1880] ?? StringTable.DecodeAndCache(1880, 35326, 3);
		}

		/// <summary>
		/// 11 units at 35329, where the run of short entries from 1876 ends, give 35329 + 11 =
		/// 35340.
		/// </summary>
		public static string GetText1881()
		{
			return StringTable.CachedStrings[1881] ?? StringTable.DecodeAndCache(1881, 35329, 11);
		}

		public static string GetText1882()
		{
			return StringTable.CachedStrings[1882] ?? StringTable.DecodeAndCache(1882, 35340, 9);
		}

		/// <summary>
		/// 20 units from 35349 end at 35368, and 1884 starts at 35369.
		/// </summary>
		public static string GetText1883()
		{
			return StringTable.CachedStrings[1883] ?? StringTable.DecodeAndCache(1883, 35349, 20);
		}

		/// <summary>
		/// 25 units at 35369 give 35369 + 25 = 35394 for 1885.
		/// </summary>
		public static string GetText1884()
		{
			return StringTable.CachedStrings[1884] ?? StringTable.DecodeAndCache(1884, 35369, 25);
		}

		/// <summary>
		/// 39 units from 35394 run through 35432, and 1886 begins at 35433.
		/// </summary>
		public static string GetText1885()
		{
			return StringTable.CachedStrings[1885] ?? StringTable.DecodeAndCache(1885, 35394, 39);
		}

		public static string GetText1886()
		{
			// 35 units at 35433; 35433 + 35 = 35468, where the 31-unit 1887 begins.
			return StringTable.CachedStrings[1886] ?? StringTable.DecodeAndCache(1886, 35433, 35);
		}

		public static string GetText1887()
		{
			return StringTable.CachedStrings[1887] ?? StringTable.DecodeAndCache(1887, 35468, 31);
		}

		/// <summary>
		/// 19 units at 35499 (35468 + 31) end at 35517, just before the two 3-unit entries.
		/// </summary>
		public static string GetText1888()
		{
			return StringTable.CachedStrings[1888] ?? StringTable.DecodeAndCache(1888, 35499, 19);
		}

		public static string GetText1889()
		{
			// 3 units at 35518 and another 3 at 35521 for 1890, so 1891 starts at 35524.
			return StringTable.CachedStrings[1889] ?? StringTable.DecodeAndCache(1889, 35518, 3);
		}

		public static string GetText1890()
		{
			return StringTable.CachedStrings[1890] ?? StringTable.DecodeAndCache(1890, 35521, 3);
		}

		/// <summary>
		/// 22 units at 35524 and 24 at 35546: 35524 + 22 = 35546, and 35546 + 24 = 35570.
		/// </summary>
		public static string GetText1891()
		{
			return StringTable.CachedStrings[1891] ?? StringTable.DecodeAndCache(1891, 35524, 22);
		}

		public static string GetText1892()
		{
			return StringTable.CachedStrings[1892] ?? StringTable.DecodeAndCache(1892, 35546, 24);
		}

		public static string GetText1893()
		{
			return StringTable.CachedStrings[1893] ?? StringTable.DecodeAndCache(1893, 35570, 7);
		}

		/// <summary>
		/// 27 units from 35577 end at 35603, and 1895 starts at 35604.
		/// </summary>
		public static string GetText1894()
		{
			return StringTable.CachedStrings[1894] ?? StringTable.DecodeAndCache(1894, 35577, 27);
		}

		/// <summary>
		/// 23 units at 35604 give 35604 + 23 = 35627 for the 48-unit 1896.
		/// </summary>
		public static string GetText1895()
		{
			return StringTable.CachedStrings[1895] ?? StringTable.DecodeAndCache(1895, 35604, 23);
		}

		/// <summary>
		/// 48 units from 35627 end at 35674, and the 51-unit 1897 starts at 35675.
		/// </summary>
		public static string GetText1896()
		{
			return StringTable.CachedStrings[1896] ?? StringTable.DecodeAndCache(1896, 35627, 48);
		}

		public static string GetText1897()
		{
			// 51 units from 35675; 35675 + 51 = 35726 for 1898.
			return StringTable.CachedStrings[1897] ?? StringTable.DecodeAndCache(1897, 35675, 51);
		}

		/// <summary>
		/// 21 units at 35726 give 35726 + 21 = 35747 for 1899.
		/// </summary>
		public static string GetText1898()
		{
			return StringTable.CachedStrings[1898] ?? StringTable.DecodeAndCache(1898, 35726, 21);
		}

		/// <summary>
		/// 36 units at 35747 and 28 at 35783: 35747 + 36 = 35783, and 35783 + 28 = 35811.
		/// </summary>
		public static string GetText1899()
		{
			return StringTable.CachedStrings[1899] ?? StringTable.DecodeAndCache(1899, 35747, 36);
		}

		public static string GetText1900()
		{
			return StringTable.CachedStrings[1900] ?? StringTable.DecodeAndCache(1900, 35783, 28);
		}

		public static string GetText1901()
		{
			return StringTable.CachedStrings[1901] ?? StringTable.DecodeAndCache(1901, 35811, 16);
		}

		/// <summary>
		/// 12 units at 35827 and 11 at 35839 for 1903 put 1904 at 35850.
		/// </summary>
		public static string GetText1902()
		{
			return StringTable.CachedStrings[1902] ?? StringTable.DecodeAndCache(1902, 35827, 12);
		}

		public static string GetText1903()
		{
			return StringTable.CachedStrings[1903] ?? StringTable.DecodeAndCache(1903, 35839, 11);
		}

		/// <summary>
		/// The accessor checks neither start nor length, so a 3-unit entry reaches DecodeAndCache
		/// the same way as the 57-unit one. Here 3 units at 35850 run through 35852.
		/// </summary>
		public static string GetText1904()
		{
			return StringTable.CachedStrings[1904] ?? StringTable.DecodeAndCache(1904, 35850, 3);
		}

		public static string GetText1905()
		{
			// 2 units at 35853, after 1904's 3 units at 35850; 1906 starts at 35855.
			return StringTable.CachedStrings[1905] ?? StringTable.DecodeAndCache(1905, 35853, 2);
		}

		/// <summary>
		/// From 1906 to 1910 the lengths alternate 12, 10, 12, 10, 12. The starts 35855, 35867,
		/// 35877, 35889 and 35899 therefore step by 12 and 10 in turn, and the run ends before
		/// 35911.
		/// </summary>
		public static string GetText1906()
		{
			return StringTable.CachedStrings[1906] ?? StringTable.DecodeAndCache(1906, 35855, 12);
		}

		public static string GetText1907()
		{
			return StringTable.CachedStrings[1907] ?? StringTable.DecodeAndCache(1907, 35867, 10);
		}

		public static string GetText1908()
		{
			return StringTable.CachedStrings[1908] ?? StringTable.DecodeAndCache(1908, 35877, 12);
		}

		public static string GetText1909()
		{
			return StringTable.CachedStrings[1909] ?? StringTable.DecodeAndCache(1909, 35889, 10);
		}

		public static string GetText1910()
		{
			return StringTable.CachedStrings[1910] ?? StringTable.DecodeAndCache(1910, 35899, 12);
		}

		/// <summary>
		/// 14 units at 35911 give 35911 + 14 = 35925 for 1912.
		/// </summary>
		public static string GetText1911()
		{
			return StringTable.CachedStrings[1911] ?? StringTable.DecodeAndCache(1911, 35911, 14);
		}

		/// <summary>
		/// 6 units at 35925 and 13 at 35931: 35925 + 6 = 35931, and 35931 + 13 = 35944.
		/// </summary>
		public static string GetText1912()
		{
			return StringTable.CachedStrings[1912] ?? StringTable.DecodeAndCache(1912, 35925, 6);
		}

		public static string GetText1913()
		{
			return StringTable.CachedStrings[1913] ?? StringTable.DecodeAndCache(1913, 35931, 13);
		}

		public static string GetText1914()
		{
			return StringTable.CachedStrings[1914] ?? StringTable.DecodeAndCache(1914, 35944, 7);
		}

		public static string GetText1915()
		{
			// 3 units at 35951, between two 7-unit spans at 35944 and 35954.
			return StringTable.CachedStrings[1915] ?? StringTable.DecodeAndCache(1915, 35951, 3);
		}

		public static string GetText1916()
		{
			return StringTable.CachedStrings[1916] ?? StringTable.DecodeAndCache(1916, 35954, 7);
		}

		/// <summary>
		/// 9 units at 35961 (35954 + 7) give 35961 + 9 = 35970 for 1918.
		/// </summary>
		public static string GetText1917()
		{
			return StringTable.CachedStrings[1917] ?? StringTable.DecodeAndCache(1917, 35961, 9);
		}

		/// <summary>
		/// 10 units at 35970 and 16 at 35980 put 1920 at 35980 + 16 = 35996.
		/// </summary>
		public static string GetText1918()
		{
			return StringTable.CachedStrings[1918] ?? StringTable.DecodeAndCache(1918, 35970, 10);
		}

		public static string GetText1919()
		{
			return StringTable.CachedStrings[1919] ?? StringTable.DecodeAndCache(1919, 35980, 16);
		}

		public static string GetText1920()
		{
			// 23 units from 35996 reach 36018, and 1921 starts at 36019.
			return StringTable.CachedStrings[1920] ?? StringTable.DecodeAndCache(1920, 35996, 23);
		}

		public static string GetText1921()
		{
			return StringTable.CachedStrings[1921] ?? StringTable.DecodeAndCache(1921, 36019, 9);
		}

		/// <summary>
		/// 21 units at 36028 end at 36048, and 1923 starts at 36049.
		/// </summary>
		public static string GetText1922()
		{
			return StringTable.CachedStrings[1922] ?? StringTable.DecodeAndCache(1922, 36028, 21);
		}

		/// <summary>
		/// 7 units at 36049 and 8 at 36056: 36049 + 7 = 36056, and 36056 + 8 = 36064.
		/// </summary>
		public static string GetText1923()
		{
			return StringTable.CachedStrings[1923] ?? StringTable.DecodeAndCache(1923, 36049, 7);
		}

		public static string GetText1924()
		{
			return StringTable.CachedStrings[1924] ?? StringTable.DecodeAndCache(1924, 36056, 8);
		}

		/// <summary>
		/// 21 units at 36064 and 23 at 36085: 36064 + 21 = 36085, and 36085 + 23 = 36108.
		/// </summary>
		public static string GetText1925()
		{
			return StringTable.CachedStrings[1925] ?? StringTable.DecodeAndCache(1925, 36064, 21);
		}

		public static string GetText1926()
		{
			return StringTable.CachedStrings[1926] ?? StringTable.DecodeAndCache(1926, 36085, 23);
		}

		public static string GetText1927()
		{
			return StringTable.CachedStrings[1927] ?? StringTable.DecodeAndCache(1927, 36108, 14);
		}

		/// <summary>
		/// 10 units at 36122 and 8 at 36132 put 1930 at 36132 + 8 = 36140.
		/// </summary>
		public static string GetText1928()
		{
			return StringTable.CachedStrings[1928] ?? StringTable.DecodeAndCache(1928, 36122, 10);
		}

		public static string GetText1929()
		{
			return StringTable.CachedStrings[1929] ?? StringTable.DecodeAndCache(1929, 36132, 8);
		}

		/// <summary>
		/// 13 units at 36140 and 14 at 36153: 36140 + 13 = 36153, and 36153 + 14 = 36167.
		/// </summary>
		public static string GetText1930()
		{
			return StringTable.CachedStrings[1930] ?? StringTable.DecodeAndCache(1930, 36140, 13);
		}

		public static string GetText1931()
		{
			return StringTable.CachedStrings[1931] ?? StringTable.DecodeAndCache(1931, 36153, 14);
		}

		/// <summary>
		/// 12 units at 36167 give 36167 + 12 = 36179 for the 6-unit 1933.
		/// </summary>
		public static string GetText1932()
		{
			return StringTable.CachedStrings[1932] ?? StringTable.DecodeAndCache(1932, 36167, 12);
		}

		/// <summary>
		/// 6 units at 36179 and 9 at 36185 put 1935 at 36185 + 9 = 36194.
		/// </summary>
		public static string GetText1933()
		{
			return StringTable.CachedStrings[1933] ?? StringTable.DecodeAndCache(1933, 36179, 6);
		}

		public static string GetText1934()
		{
			return StringTable.CachedStrings[1934] ?? StringTable.DecodeAndCache(1934, 36185, 9);
		}

		public static string GetText1935()
		{
			// 30 units from 36194 end before 36224, where the 19-unit 1936 starts.
			return StringTable.CachedStrings[1935] ?? StringTable.DecodeAndCache(1935, 36194, 30);
		}

		public static string GetText1936()
		{
			return StringTable.CachedStrings[1936] ?? StringTable.DecodeAndCache(1936, 36224, 19);
		}

		public static string GetText1937()
		{
			// 4 units at 36243, between a 19-unit span and a 6-unit span; 36224 + 19 = 36243, and
			// 36243 + 4 = 36247.
			return StringTable.CachedStrings[1937] ?? StringTable.DecodeAndCache(1937, 36243, 4);
		}

		public static string GetText1938()
		{
			return StringTable.CachedStrings[1938] ?? StringTable.DecodeAndCache(1938, 36247, 6);
		}

		/// <summary>
		/// 10 units at 36253 (36247 + 6) give 36253 + 10 = 36263 for 1940.
		/// </summary>
		public static string GetText1939()
		{
			return StringTable.CachedStrings[1939] ?? StringTable.DecodeAndCache(1939, 36253, 10);
		}

		public static string GetText1940()
		{
			return StringTable.CachedStrings[1940] ?? StringTable.DecodeAndCache(1940, 36263, 13);
		}

		/// <summary>
		/// 21 units from 36276 end at 36296, and 1942 starts at 36297.
		/// </summary>
		public static string GetText1941()
		{
			return StringTable.CachedStrings[1941] ?? StringTable.DecodeAndCache(1941, 36276, 21);
		}

		/// <summary>
		/// 14 units at 36297 and 8 at 36311: 36297 + 14 = 36311, and 36311 + 8 = 36319.
		/// </summary>
		public static string GetText1942()
		{
			return StringTable.CachedStrings[1942] ?? StringTable.DecodeAndCache(1942, 36297, 14);
		}

		public static string GetText1943()
		{
			return StringTable.CachedStrings[1943] ?? StringTable.DecodeAndCache(1943, 36311, 8);
		}

		/// <summary>
		/// 10 units at 36319 and 12 at 36329 put the short run from 1946 at 36329 + 12 = 36341.
		/// </summary>
		public static string GetText1944()
		{
			return StringTable.CachedStrings[1944] ?? StringTable.DecodeAndCache(1944, 36319, 10);
		}

		public static string GetText1945()
		{
			return StringTable.CachedStrings[1945] ?? StringTable.DecodeAndCache(1945, 36329, 12);
		}

		public static string GetText1946()
		{
			// 1946 through 1953 hold 3 to 5 units each, starting at 36341, 36344, 36348, 36351,
			// 36354, 36357, 36361 and 36364. The last of them, 5 units long, ends before 36369.
			return StringTable.CachedStrings[1946] ?? StringTable.DecodeAndCache(1946, 36341, 3);
		}

		public static string GetText1947()
		{
			return StringTable.CachedStrings[1947] ?? StringTable.DecodeAndCache(1947, 36344, 4);
		}

		public static string GetText1948()
		{
			return StringTable.CachedStrings[1948] ?? StringTable.DecodeAndCache(1948, 36348, 3);
		}

		public static string GetText1949()
		{
			return StringTable.CachedStrings[1949] ?? StringTable.DecodeAndCache(1949, 36351, 3);
		}

		public static string GetText1950()
		{
			return StringTable.CachedStrings[1950] ?? StringTable.DecodeAndCache(1950, 36354, 3);
		}

		public static string GetText1951()
		{
			return StringTable.CachedStrings[1951] ?? StringTable.DecodeAndCache(1951, 36357, 4);
		}

		public static string GetText1952()
		{
			return StringTable.CachedStrings[1952] ?? StringTable.DecodeAndCache(1952, 36361, 3);
		}

		public static string GetText1953()
		{
			return StringTable.CachedStrings[1953] ?? StringTable.DecodeAndCache(1953, 36364, 5);
		}

		/// <summary>
		/// 15 units at 36369, the first position after the short run, give 36369 + 15 = 36384.
		/// </summary>
		public static string GetText1954()
		{
			return StringTable.CachedStrings[1954] ?? StringTable.DecodeAndCache(1954, 36369, 15);
		}

		/// <summary>
		/// 22 units at 36384 give 36384 + 22 = 36406 for 1956.
		/// </summary>
		public static string GetText1955()
		{
			return StringTable.CachedStrings[1955] ?? StringTable.DecodeAndCache(1955, 36384, 22);
		}

		/// <summary>
		/// 13 units at 36406 and 17 at 36419: 36406 + 13 = 36419, and 36419 + 17 = 36436, the first
		/// of the nine 12-unit entries.
		/// </summary>
		public static string GetText1956()
		{
			return StringTable.CachedStrings[1956] ?? StringTable.DecodeAndCache(1956, 36406, 13);
		}

		public static string GetText1957()
		{
			return StringTable.CachedStrings[1957] ?? StringTable.DecodeAndCache(1957, 36419, 17);
		}

		public static string GetText1958()
		{
			// Nine accessors, 1958 to 1966, all pass 12 units, so their starts climb in steps of
			// 12 from 36436; 36436 + 9 × 12 = 36544, the start of 1967.
			return StringTable.CachedStrings[1958] ?? StringTable.DecodeAndCache(1958, 36436, 12);
		}

		/// <summary>
		/// 36436 + 12 = 36448, the second start in the 12-unit run.
		/// </summary>
		public static string GetText1959()
		{
			return StringTable.CachedStrings[1959] ?? StringTable.DecodeAndCache(1959, 36448, 12);
		}

		public static string GetText1960()
		{
			return StringTable.CachedStrings[1960] ?? StringTable.DecodeAndCache(1960, 36460, 12);
		}

		public static string GetText1961()
		{
			return StringTable.CachedStrings[1961] ?? StringTable.DecodeAndCache(1961, 36472, 12);
		}

		public static string GetText1962()
		{
			return StringTable.CachedStrings[1962] ?? StringTable.DecodeAndCache(1962, 36484, 12);
		}

		public static string GetText1963()
		{
			// 36496 = 36436 + 5 × 12, the sixth start in the run of nine 12-unit entries.
			return StringTable.CachedStrings[1963] ?? StringTable.DecodeAndCache(1963, 36496, 12);
		}

		public static string GetText1964()
		{
			return StringTable.CachedStrings[1964] ?? StringTable.DecodeAndCache(1964, 36508, 12);
		}

		/// <summary>
		/// 36436 + 7 × 12 = 36520, the eighth start in the 12-unit run.
		/// </summary>
		public static string GetText1965()
		{
			return StringTable.CachedStrings[1965] ?? StringTable.DecodeAndCache(1965, 36520, 12);
		}

		/// <summary>
		/// 36436 + 8 × 12 = 36532 is the last start of the 12-unit run, and its span ends at 36543.
		/// </summary>
		public static string GetText1966()
		{
			return StringTable.CachedStrings[1966] ?? StringTable.DecodeAndCache(1966, 36532, 12);
		}

		/// <summary>
		/// 21 units at 36544 give 36544 + 21 = 36565 for 1968.
		/// </summary>
		public static string GetText1967()
		{
			return StringTable.CachedStrings[1967] ?? StringTable.DecodeAndCache(1967, 36544, 21);
		}

		public static string GetText1968()
		{
			// 35 units from 36565 reach 36599, and 1969 begins at 36600.
			return StringTable.CachedStrings[1968] ?? StringTable.DecodeAndCache(1968, 36565, 35);
		}

		/// <summary>
		/// 19 units at 36600 and 15 at 36619: 36600 + 19 = 36619, and 36619 + 15 = 36634.
		/// </summary>
		public static string GetText1969()
		{
			return StringTable.CachedStrings[1969] ?? StringTable.DecodeAndCache(1969, 36600, 19);
		}

		public static string GetText1970()
		{
			return StringTable.CachedStrings[1970] ?? StringTable.DecodeAndCache(1970, 36619, 15);
		}

		public static string GetText1971()
		{
			return StringTable.CachedStrings[1971] ?? StringTable.DecodeAndCache(1971, 36634, 13);
		}

		/// <summary>
		/// 15 units at 36647 end at 36661, and 1973 starts at 36662.
		/// </summary>
		public static string GetText1972()
		{
			return StringTable.CachedStrings[1972] ?? StringTable.DecodeAndCache(1972, 36647, 15);
		}

		public static string GetText1973()
		{
			// 26 units at 36662 and 30 units at 36688: 36662 + 26 = 36688, and 36688 + 30 = 36718.
			return StringTable.CachedStrings[1973] ?? StringTable.DecodeAndCache(1973, 36662, 26);
		}

		public static string GetText1974()
		{
			return StringTable.CachedStrings[1974] ?? StringTable.DecodeAndCache(1974, 36688, 30);
		}

		public static string GetText1975()
		{
			// 36 units at 36718; 36718 + 36 = 36754 for 1976.
			return StringTable.CachedStrings[1975] ?? StringTable.DecodeAndCache(1975, 36718, 36);
		}

		/// <summary>
		/// 11 units at 36754 and 23 at 36765: 36754 + 11 = 36765, and 36765 + 23 = 36788 for the
		/// final entry.
		/// </summary>
		public static string GetText1976()
		{
			return StringTable.CachedStrings[1976] ?? StringTable.DecodeAndCache(1976, 36754, 11);
		}

		public static string GetText1977()
		{
			return StringTable.CachedStrings[1977] ?? StringTable.DecodeAndCache(1977, 36765, 23);
		}

		public static string GetText1978()
		{
			// The last accessor in this group: 32 units from 36788 end at 36819. The group as a
			// whole covers 36820 − 32578 = 4242 units across 248 numbers.
			return StringTable.CachedStrings[1978] ?? StringTable.DecodeAndCache(1978, 36788, 32);
		}
	}
}
