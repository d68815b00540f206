/*
 * Builds a table from PackIconDesignToolsKind values to strings, where each string is the result
 * of StringLookup.EwvZ9oZssu2 given an integer constant expression and the shared
 * StringLookup.M5XZ9BqlsVD value. IconPackTable.CreateIconNameMap is the only entry point: it
 * creates a new dictionary, adds 64 kind-to-string pairs one after another, and returns it. No
 * state is kept between calls, so each caller gets its own map and can change it without affecting
 * others. The only outside state read is StringLookup.M5XZ9BqlsVD, which is passed unchanged to
 * every lookup.
 */
using System.Collections.Generic;
using garriTra.Plugins.DesignTools.IconPacks;

namespace App.IconPacks
{
    /// <summary>
    /// Static and internal, so it has no instances and can be reached only from this assembly; its
    /// single method does all of the work.
    /// </summary>
    internal static class IconPackTable
    {
        /// <summary>
        /// Returns a newly built map on every call rather than a cached one, so repeated calls
        /// repeat all 64 lookups; callers that keep and reuse the result avoid that repeated work.
        /// </summary>
        internal static IDictionary<PackIconDesignToolsKind, string> CreateIconNameMap()
        {
            // A local Dictionary that uses default equality for the enum keys; if any lookup below
            // throws, this partly filled map is dropped and nothing is returned.
            var map = new Dictionary<PackIconDesignToolsKind, string>();

            // Each line follows one pattern: the first argument is an int constant expression, the
            // second is always StringLookup.M5XZ9BqlsVD, and the returned string becomes the value
            // for the named kind. The unchecked wrapper lets the sum wrap around in 32-bit
            // arithmetic, because C# otherwise rejects a constant expression that overflows int.
            map.Add(PackIconDesignToolsKind.AlignBottom, StringLookup.EwvZ9oZssu2(unchecked(-956924756 + -1940401932) ^ 1397539642, StringLookup.M5XZ9BqlsVD));
            // Dictionary.Add, unlike the indexer, throws ArgumentException when the key is already
            // present, so every kind added in this method must have a distinct enum value.
            map.Add(PackIconDesignToolsKind.AlignBottomAlt, StringLookup.EwvZ9oZssu2(-1720905223 ^ -1720738081, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.AlignCenter, StringLookup.EwvZ9oZssu2(unchecked(-(50309469)) ^ -50149393, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.AlignCenterAlt, StringLookup.EwvZ9oZssu2(-1656853503 ^ -1656947261, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.AlignLeft, StringLookup.EwvZ9oZssu2(unchecked(583762733 + -1959982507) ^ -1376118426, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.AlignLeftAlt, StringLookup.EwvZ9oZssu2(unchecked(-(1537895462)) ^ -1537800548, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.AlignMiddle, StringLookup.EwvZ9oZssu2(-1568956826 ^ -1569126054, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.AlignMiddleAlt, StringLookup.EwvZ9oZssu2(468956884 ^ 468787478, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.AlignRight, StringLookup.EwvZ9oZssu2(unchecked(-1047002783 + -1436011294) ^ 1812114611, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.AlignRightAlt, StringLookup.EwvZ9oZssu2(-2060515940 ^ -2060607804, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.AlignToObjects, StringLookup.EwvZ9oZssu2(64183952 ^ 64078822, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.AlignTop, StringLookup.EwvZ9oZssu2(1890707409 ^ 1890810385, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.AlignTopAlt, StringLookup.EwvZ9oZssu2(-2060515940 ^ -2060608602, StringLookup.M5XZ9BqlsVD));
            // Shift binds tighter than ^ in C#, so this reads as (346448331 << 1) ^ 693003202; a
            // left shift on int drops the high bits and is never overflow-checked, so it needs no
            // unchecked wrapper.
            map.Add(PackIconDesignToolsKind.AlignToSlide, StringLookup.EwvZ9oZssu2(346448331 << 1 ^ 693003202, StringLookup.M5XZ9BqlsVD));
            // The ~ operator flips every bit of the literal before the XOR, which gives the same
            // result as negating the literal and subtracting one.
            map.Add(PackIconDesignToolsKind.ArrangeBringForward, StringLookup.EwvZ9oZssu2(~1482859869 ^ -1482687526, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ArrangeBringToFront, StringLookup.EwvZ9oZssu2(~702260272 ^ -702089013, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ArrangeSendBackward, StringLookup.EwvZ9oZssu2(unchecked(-2127301914 + -940447327) ^ 1227323613, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ArrangeSendToBack, StringLookup.EwvZ9oZssu2(unchecked(-1550100863 + 957657291) ^ -592273044, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ShowShapes, StringLookup.EwvZ9oZssu2(1059622539 ^ 1059727641, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.HideShapes, StringLookup.EwvZ9oZssu2(unchecked(-1117697648 - 2020499362) ^ 1156596888, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.Copy, StringLookup.EwvZ9oZssu2(1059622539 ^ 1059732303, StringLookup.M5XZ9BqlsVD));
            // The ^ operator is left-associative, so three operands combine as (a ^ b) ^ c;
            // because XOR is associative, any grouping gives the same value.
            map.Add(PackIconDesignToolsKind.DistributeHorizontal, StringLookup.EwvZ9oZssu2(1990357699 ^ 468765503 ^ 1833963322, StringLookup.M5XZ9BqlsVD));
            // On a negative int, >> is an arithmetic shift that fills in copies of the sign bit,
            // so the shifted operand stays negative before the XOR.
            map.Add(PackIconDesignToolsKind.DistributeVertical, StringLookup.EwvZ9oZssu2(-1485014274 >> 4 ^ -92966761, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.DockBottom, StringLookup.EwvZ9oZssu2(unchecked(1436847059 - 1051322643) ^ 385357176, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.DockLeft, StringLookup.EwvZ9oZssu2(-1508737201 ^ 1451807113 ^ -258468754, StringLookup.M5XZ9BqlsVD));
            // Negating a negative literal gives back the positive value, and that value is then
            // XORed with the second literal.
            map.Add(PackIconDesignToolsKind.DockRight, StringLookup.EwvZ9oZssu2(unchecked(-(-268704513)) ^ 268871221, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.DockTop, StringLookup.EwvZ9oZssu2(1095478 << 2 ^ 4219700, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ExchangePosition, StringLookup.EwvZ9oZssu2(1990357699 ^ 468765503 ^ 1833990976, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ExpandSameHeight, StringLookup.EwvZ9oZssu2(-2142252244 >> 2 ^ -535744095, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ExpandSameSize, StringLookup.EwvZ9oZssu2(unchecked(-(-916288411)) ^ 916437283, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ExpandSameWidth, StringLookup.EwvZ9oZssu2(unchecked(-870735342 - 1381678616) ^ 2042375468, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.FlipHorizontal, StringLookup.EwvZ9oZssu2(1170172206 ^ 1170062638, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.FlipVertical, StringLookup.EwvZ9oZssu2(-1656853503 ^ -1656964247, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.Group, StringLookup.EwvZ9oZssu2(1808356352 ^ 1808502406, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.Magic, StringLookup.EwvZ9oZssu2(unchecked(-(100021854)) ^ -99937766, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.MarginBottom, StringLookup.EwvZ9oZssu2(-1670221 ^ -1810881, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.MarginLeft, StringLookup.EwvZ9oZssu2(~702260272 ^ -702118699, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.MarginRight, StringLookup.EwvZ9oZssu2(-2142252244 >> 2 ^ -535751519, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.MarginTop, StringLookup.EwvZ9oZssu2(895977274 << 2 ^ -711131846, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.Paste, StringLookup.EwvZ9oZssu2(-1834258795 >> 4 ^ -114797099, StringLookup.M5XZ9BqlsVD));
            // Subtracting a negative literal is the same as adding it, and unchecked lets that sum
            // wrap past the int range.
            map.Add(PackIconDesignToolsKind.ReleaseCompoundPath, StringLookup.EwvZ9oZssu2(unchecked(1268833316 - -2065986624) ^ -959990412, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ResizeSameBottom, StringLookup.EwvZ9oZssu2(1990357699 ^ 468765503 ^ 1833983846, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ResizeSameHeight, StringLookup.EwvZ9oZssu2(-913346508 ^ -913466594, StringLookup.M5XZ9BqlsVD));
            // Shifting left by 4 drops the top four bits and can flip the sign of the operand, but
            // it is still a plain constant expression that needs no unchecked context.
            map.Add(PackIconDesignToolsKind.ResizeSameLeft, StringLookup.EwvZ9oZssu2(1435134759 << 4 ^ 1487166588, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ResizeSameRight, StringLookup.EwvZ9oZssu2(-1834258795 >> 4 ^ -114800767, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ResizeSameSize, StringLookup.EwvZ9oZssu2(unchecked(1486301643 + 1208773952) ^ -1600035951, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ResizeSameTop, StringLookup.EwvZ9oZssu2(-818448517 ^ -818576761, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ResizeSameWidth, StringLookup.EwvZ9oZssu2(-1503376214 ^ -1503218064, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.RotateLeft, StringLookup.EwvZ9oZssu2(895977274 << 2 ^ -711138932, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.RotateRight, StringLookup.EwvZ9oZssu2(1476785961 ^ 1476856051, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.SelectionPane, StringLookup.EwvZ9oZssu2(unchecked(-(-736782255)) ^ 736716267, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.TextToVector, StringLookup.EwvZ9oZssu2(583410154 ^ 583344692, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.Ungroup, StringLookup.EwvZ9oZssu2(1657385292 ^ 347849393 ^ 1987147397, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.VectorCombine, StringLookup.EwvZ9oZssu2(574962939 >> 2 ^ 143803978, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.VectorCurve, StringLookup.EwvZ9oZssu2(1364685434 ^ 1364491186, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.IntersectShapes, StringLookup.EwvZ9oZssu2(-1062669169 ^ -1062469813, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.VectorDifferenceBa, StringLookup.EwvZ9oZssu2(1898771308 ^ 1691493210 ^ 368952570, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.VectorIntersection, StringLookup.EwvZ9oZssu2(-894656026 ^ -894454568, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.VectorSelection, StringLookup.EwvZ9oZssu2(-1275047749 ^ -1274853725, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.VectorUnion, StringLookup.EwvZ9oZssu2(-894656026 ^ -894453908, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ParagraphCombine, StringLookup.EwvZ9oZssu2(1097037277 ^ 1096835871, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.ParagraphSplit, StringLookup.EwvZ9oZssu2(unchecked(-870735342 - 1381678616) ^ 2042493552, StringLookup.M5XZ9BqlsVD));
            map.Add(PackIconDesignToolsKind.TextCombine, StringLookup.EwvZ9oZssu2(346448331 << 1 ^ 693100270, StringLookup.M5XZ9BqlsVD));
            // This is the last of the 64 entries; a new kind is added by writing another line in
            // the same pattern before the return, with a key not already used.
            map.Add(PackIconDesignToolsKind.TextSplit, StringLookup.EwvZ9oZssu2(-913346508 ^ -913551336, StringLookup.M5XZ9BqlsVD));

            // The map is returned as IDictionary, so callers can add, remove or replace entries in
            // their own copy without affecting the maps from other calls.
            return map;
        }
    }
}
