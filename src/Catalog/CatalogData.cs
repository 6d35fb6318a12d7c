/*
 * Builds a fixed list of property definitions and two standalone Guid values, all filled once by a
 * static constructor the first time any static member of CatalogData is touched. Every text value,
 * including the text each Guid is parsed from, comes from a call into StringTable from the
 * imported App.Resources namespace. Only the numeric ids are written here as literals. The
 * constructor parses the two Guids first and then builds the whole list in one collection
 * initializer. Callers read the static fields directly, with no lookup method in between.
 */
using App.Resources;
using System;
using System.Collections.Generic;

namespace Catalog
{
    /// <summary>
    /// Declared internal, so only code in the same assembly can reach the catalogue. The class has
    /// no instance members. All of its state lives in static fields that the static constructor
    /// below fills, and no code in this class assigns them anywhere else.
    /// </summary>
    internal class CatalogData
    {
        /// <summary>
        /// Both Guids are assigned only in the static constructor, PrimaryGuid first. Guid is a
        /// value type, so a caller that reads one of these fields gets its own copy, and changing
        /// that copy leaves the field untouched. Equality between Guids compares the 128-bit value,
        /// so a Guid parsed separately from the same text compares equal to these.
        /// </summary>
        internal static Guid PrimaryGuid, SecondaryGuid;
        /// <summary>
        /// Holds every definition in the order the initializer lists them, since List keeps
        /// insertion order. Within each run of entries that share the same set text, the ids are
        /// distinct. Across runs, the only repeated id is 32837: it appears once with set parsed
        /// from StringTable.CachedString49 and once with set parsed from
        /// StringTable.CachedString143. A search on id alone can therefore return two entries, so
        /// set and id have to be compared together to select one.
        /// </summary>
        internal static List<TagDefinition> Entries;

        /// <summary>
        /// The runtime runs this once, before the first access to any static member, and makes
        /// other threads wait until it finishes, so no reader sees Entries while it is still null.
        /// Guid.Parse throws on text that is not a valid Guid. Inside a static constructor, that
        /// exception reaches callers as TypeInitializationException. Every later access to
        /// CatalogData then throws again, so a single bad set string disables the whole catalogue,
        /// not just the entry that holds it.
        /// </summary>
        static CatalogData()
        {
            // The two Guids are parsed before the list is built. A parse failure here therefore
            // stops initialization before any entry is created. Each value is its own Guid.Parse
            // call on text returned by StringTable; nothing here stores the parsed result for
            // reuse.
            PrimaryGuid = Guid.Parse(StringTable.CachedString45());
            // SecondaryGuid is parsed from the StringTable.CachedString46 text. The same text
            // supplies the set of the single entry whose tag comes from
            // StringTable.CachedString313 and whose id is 36864, the largest id in the list. That
            // entry's set therefore compares equal to SecondaryGuid, even though the two values
            // come from separate Guid.Parse calls.
            SecondaryGuid = Guid.Parse(StringTable.CachedString46());
            // The collection initializer calls Add once per element, in source order, and stores
            // the finished list in Entries only after the last Add. Entries are grouped by the
            // text their set is parsed from, in this order: CachedString49, CachedString143,
            // CachedString214, CachedString282, the single CachedString46 entry, CachedString317,
            // CachedString322, CachedString334, CachedString341, CachedString379 and
            // CachedString388. Within a group the ids are not in numeric order. For example, the
            // first group starts with 32809, 32808 and 32989, so finding an id means scanning the
            // list rather than indexing or binary searching it. Each entry parses its set text
            // again, so a group of fifty entries makes fifty Guid.Parse calls.
            Entries = new List<TagDefinition>()
        {
            new TagDefinition
            {
                // Every entry assigns the same six members through an object initializer. type and
                // typename always come from a matching pair of StringTable calls one number apart:
                // 50/51, 53/54, 56/57, 59/60, 62/63, 66/67, 84/85, 154/155, 287/288 or 342/343.
                // The exceptions are entries where both members come from CachedString2 and so
                // hold the same value. A new entry should reuse one of these pairings so the two
                // members stay consistent with each other. Ids are int literals ranging from 1 up
                // to 36864.
                tag = StringTable.CachedString47(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32809,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString52(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32808,
                type = StringTable.CachedString53(),
                typename = StringTable.CachedString54(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString55(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32989,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString58(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32846,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString61(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32805,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString64(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32845,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString65(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32990,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString68(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32833,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString69(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32832,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString70(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32803,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString71(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32775,
                type = StringTable.CachedString53(),
                typename = StringTable.CachedString54(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString72(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32994,
                type = StringTable.CachedString2(),
                typename = StringTable.CachedString2(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString73(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 33000,
                type = StringTable.CachedString2(),
                typename = StringTable.CachedString2(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString74(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32998,
                type = StringTable.CachedString2(),
                typename = StringTable.CachedString2(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString75(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32997,
                type = StringTable.CachedString2(),
                typename = StringTable.CachedString2(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString76(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32995,
                type = StringTable.CachedString2(),
                typename = StringTable.CachedString2(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString77(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32847,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString78(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32848,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString79(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32849,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString80(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32850,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString81(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32784,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString82(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32844,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString83(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32853,
                type = StringTable.CachedString84(),
                typename = StringTable.CachedString85(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString86(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32851,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString87(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32852,
                type = StringTable.CachedString84(),
                typename = StringTable.CachedString85(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString88(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32868,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString89(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32898,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString90(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32896,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString91(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32899,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString92(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32900,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString93(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32901,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString94(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32914,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString95(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32912,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString96(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32915,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString97(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32916,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString98(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32917,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString99(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32930,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString100(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32928,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString101(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32931,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString102(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32932,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString103(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32933,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString104(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32946,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString105(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32947,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString106(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32948,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString107(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32949,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString108(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32962,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString109(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32963,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString110(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32964,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString111(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32965,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString112(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32978,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString113(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32979,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString114(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32980,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString115(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32981,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString116(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32773,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString117(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32774,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString118(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32806,
                type = StringTable.CachedString53(),
                typename = StringTable.CachedString54(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString119(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32984,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString120(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32789,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString121(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32794,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString122(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32986,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString123(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32811,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString124(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32866,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString125(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32992,
                type = StringTable.CachedString2(),
                typename = StringTable.CachedString2(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString126(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32796,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString127(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32988,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString128(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32802,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString129(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32991,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString130(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32795,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString131(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32838,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString132(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32841,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString133(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32987,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString134(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32840,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString135(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32842,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString136(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32839,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString137(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32837,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString138(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32814,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString139(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32812,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString140(),
                tn = StringTable.CachedString48(),
                set = Guid.Parse(StringTable.CachedString49()),
                id = 32813,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString141(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34062,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString144(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34074,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString145(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34101,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString146(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34230,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString147(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34231,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString148(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34232,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString149(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34234,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString150(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34229,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString151(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34071,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString152(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34070,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString153(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34105,
                type = StringTable.CachedString154(),
                typename = StringTable.CachedString155(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString156(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34181,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString157(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34182,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString158(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34180,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString159(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34106,
                type = StringTable.CachedString154(),
                typename = StringTable.CachedString155(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString160(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34250,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString161(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34248,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString162(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34246,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString163(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34247,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString164(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34251,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString165(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34249,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString166(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34130,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString167(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34132,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString168(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 4096,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString169(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34096,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString170(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34240,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString171(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 4097,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString172(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34225,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString173(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34176,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString174(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34177,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString175(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 4102,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString176(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 4107,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString177(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34104,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString178(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34103,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString179(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34102,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString180(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34117,
                type = StringTable.CachedString53(),
                typename = StringTable.CachedString54(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString181(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34116,
                type = StringTable.CachedString53(),
                typename = StringTable.CachedString54(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString182(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34115,
                type = StringTable.CachedString53(),
                typename = StringTable.CachedString54(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString183(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 4101,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString184(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34272,
                type = StringTable.CachedString2(),
                typename = StringTable.CachedString2(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString185(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34054,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString186(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 32837,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString187(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 4109,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString188(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34237,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString189(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34049,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString190(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34079,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString191(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34076,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString192(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34078,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString193(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34051,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString194(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34144,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString195(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34050,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString196(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34053,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString197(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34052,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString198(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34077,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString199(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34065,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString200(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34064,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString201(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34068,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString202(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34204,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString203(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34073,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString204(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34072,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString205(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34208,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString206(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34209,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString207(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34212,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString208(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34178,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString209(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34239,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString210(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34084,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString211(),
                tn = StringTable.CachedString142(),
                set = Guid.Parse(StringTable.CachedString143()),
                id = 34080,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString212(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33336,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString215(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33350,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString216(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33287,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString217(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33300,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString218(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33367,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString219(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33299,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString220(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33297,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString221(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33296,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString222(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33294,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString223(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33283,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString224(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33370,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString225(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33369,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString226(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33366,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString227(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33361,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString228(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33360,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString229(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33302,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString230(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33328,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString231(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33312,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString232(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33281,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString233(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33282,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString234(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33298,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString235(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33295,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString236(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33293,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString237(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33303,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString238(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33301,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString239(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33375,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString240(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33376,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString241(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33374,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString242(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33373,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString243(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33318,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString244(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33338,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString245(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33348,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString246(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33285,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString247(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33340,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString248(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33284,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString249(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33334,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString250(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33333,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString251(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33351,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString252(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33344,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString253(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33345,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString254(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33346,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString255(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33320,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString256(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33323,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString257(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33286,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString258(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33321,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString259(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33290,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString260(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33377,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString261(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33327,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString262(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33402,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString263(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33316,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString264(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33292,
                type = StringTable.CachedString84(),
                typename = StringTable.CachedString85(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString265(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33288,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString266(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33289,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString267(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33352,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString268(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33353,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString269(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33347,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString270(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33335,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString271(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33326,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString272(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33330,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString273(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33329,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString274(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33315,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString275(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33304,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString276(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33403,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString277(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33332,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString278(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33331,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString279(),
                tn = StringTable.CachedString213(),
                set = Guid.Parse(StringTable.CachedString214()),
                id = 33339,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString280(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 36,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString283(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 1,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString284(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 28,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString285(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 35,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString286(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 17,
                type = StringTable.CachedString287(),
                typename = StringTable.CachedString288(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString289(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 9,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString290(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 15,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString291(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 16,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString292(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 3,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString293(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 10,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString294(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 5,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString295(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 4,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString296(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 38,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString297(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 19,
                type = StringTable.CachedString287(),
                typename = StringTable.CachedString288(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString298(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 23,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString299(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 40,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString300(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 24,
                type = StringTable.CachedString287(),
                typename = StringTable.CachedString288(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString301(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 42,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString302(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 41,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString303(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 7,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString304(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 26,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString305(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 6,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString306(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 8,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString307(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 13,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString308(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 14,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString309(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 12,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString310(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 18,
                type = StringTable.CachedString287(),
                typename = StringTable.CachedString288(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString311(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 2,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString312(),
                tn = StringTable.CachedString281(),
                set = Guid.Parse(StringTable.CachedString282()),
                id = 20,
                type = StringTable.CachedString287(),
                typename = StringTable.CachedString288(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString313(),
                tn = StringTable.CachedString314(),
                set = Guid.Parse(StringTable.CachedString46()),
                id = 36864,
                type = StringTable.CachedString154(),
                typename = StringTable.CachedString155(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString315(),
                tn = StringTable.CachedString316(),
                set = Guid.Parse(StringTable.CachedString317()),
                id = 21,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString318(),
                tn = StringTable.CachedString316(),
                set = Guid.Parse(StringTable.CachedString317()),
                id = 34252,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString319(),
                tn = StringTable.CachedString316(),
                set = Guid.Parse(StringTable.CachedString317()),
                id = 34253,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString320(),
                tn = StringTable.CachedString321(),
                set = Guid.Parse(StringTable.CachedString322()),
                id = 34577,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString323(),
                tn = StringTable.CachedString321(),
                set = Guid.Parse(StringTable.CachedString322()),
                id = 34574,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString324(),
                tn = StringTable.CachedString321(),
                set = Guid.Parse(StringTable.CachedString322()),
                id = 34576,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString325(),
                tn = StringTable.CachedString321(),
                set = Guid.Parse(StringTable.CachedString322()),
                id = 34575,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString326(),
                tn = StringTable.CachedString321(),
                set = Guid.Parse(StringTable.CachedString322()),
                id = 34567,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString327(),
                tn = StringTable.CachedString321(),
                set = Guid.Parse(StringTable.CachedString322()),
                id = 34568,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString328(),
                tn = StringTable.CachedString321(),
                set = Guid.Parse(StringTable.CachedString322()),
                id = 34572,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString329(),
                tn = StringTable.CachedString321(),
                set = Guid.Parse(StringTable.CachedString322()),
                id = 34566,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString330(),
                tn = StringTable.CachedString321(),
                set = Guid.Parse(StringTable.CachedString322()),
                id = 34560,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString331(),
                tn = StringTable.CachedString321(),
                set = Guid.Parse(StringTable.CachedString322()),
                id = 34578,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString332(),
                tn = StringTable.CachedString333(),
                set = Guid.Parse(StringTable.CachedString334()),
                id = 35584,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString335(),
                tn = StringTable.CachedString333(),
                set = Guid.Parse(StringTable.CachedString334()),
                id = 35587,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString336(),
                tn = StringTable.CachedString333(),
                set = Guid.Parse(StringTable.CachedString334()),
                id = 35586,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString337(),
                tn = StringTable.CachedString333(),
                set = Guid.Parse(StringTable.CachedString334()),
                id = 35588,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString338(),
                tn = StringTable.CachedString333(),
                set = Guid.Parse(StringTable.CachedString334()),
                id = 35589,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString339(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33026,
                type = StringTable.CachedString342(),
                typename = StringTable.CachedString343(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString344(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33066,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString345(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33032,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString346(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33040,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString347(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33057,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString348(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33047,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString349(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33052,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString350(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33081,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString351(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33039,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString352(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33033,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString353(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33029,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString354(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33041,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString355(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33054,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString356(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33068,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString357(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33062,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString358(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33050,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString359(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33061,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString360(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33045,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString361(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33058,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString362(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33056,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString363(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33060,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString364(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33059,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString365(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33055,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString366(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33065,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString367(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33046,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString368(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33031,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString369(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33063,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString370(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33028,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString371(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33043,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString372(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33025,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString373(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33049,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString374(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33051,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString375(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33042,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString376(),
                tn = StringTable.CachedString340(),
                set = Guid.Parse(StringTable.CachedString341()),
                id = 33027,
                type = StringTable.CachedString62(),
                typename = StringTable.CachedString63(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString377(),
                tn = StringTable.CachedString378(),
                set = Guid.Parse(StringTable.CachedString379()),
                id = 35076,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString380(),
                tn = StringTable.CachedString378(),
                set = Guid.Parse(StringTable.CachedString379()),
                id = 35072,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString381(),
                tn = StringTable.CachedString378(),
                set = Guid.Parse(StringTable.CachedString379()),
                id = 35075,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString382(),
                tn = StringTable.CachedString378(),
                set = Guid.Parse(StringTable.CachedString379()),
                id = 35074,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString383(),
                tn = StringTable.CachedString378(),
                set = Guid.Parse(StringTable.CachedString379()),
                id = 35073,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString384(),
                tn = StringTable.CachedString378(),
                set = Guid.Parse(StringTable.CachedString379()),
                id = 35077,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString385(),
                tn = StringTable.CachedString378(),
                set = Guid.Parse(StringTable.CachedString379()),
                id = 35078,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString386(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35353,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString389(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35373,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString390(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35409,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString391(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35351,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString392(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35364,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString393(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35397,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString394(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35396,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString395(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35371,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString396(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35361,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString397(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35347,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString398(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35338,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString399(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35352,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString400(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35349,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString401(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35374,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString402(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35337,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString403(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35335,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString404(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35336,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString405(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35356,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString406(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35413,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString407(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35359,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString408(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35405,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString409(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35363,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString410(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35343,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString411(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35342,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString412(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35401,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString413(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35348,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString414(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35344,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString415(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35369,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString416(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35420,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString417(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35358,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString418(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35355,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString419(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35339,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString420(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35329,
                type = StringTable.CachedString59(),
                typename = StringTable.CachedString60(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString421(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35330,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString422(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35331,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString423(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35399,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString424(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35398,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString425(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35354,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString426(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35403,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString427(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35375,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString428(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35404,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString429(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35362,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString430(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35407,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString431(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35333,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString432(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35341,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString433(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35332,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString434(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35400,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString435(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35357,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString436(),
                tn = StringTable.CachedString437(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35334,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString438(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35340,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString439(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35419,
                type = StringTable.CachedString56(),
                typename = StringTable.CachedString57(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString440(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35368,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString441(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35367,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString442(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35406,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString443(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35365,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString444(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35328,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString445(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35366,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString446(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35424,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString447(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35370,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString448(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35372,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString449(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35414,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString450(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35394,
                type = StringTable.CachedString50(),
                typename = StringTable.CachedString51(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString451(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35393,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString452(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35392,
                type = StringTable.CachedString66(),
                typename = StringTable.CachedString67(),
            },
            new TagDefinition
            {
                tag = StringTable.CachedString453(),
                tn = StringTable.CachedString387(),
                set = Guid.Parse(StringTable.CachedString388()),
                id = 35395,
                type = StringTable.CachedString2(),
                typename = StringTable.CachedString2(),
            },
        };
        }
    }
}
