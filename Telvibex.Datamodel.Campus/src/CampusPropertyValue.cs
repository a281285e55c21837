using System.Collections.Generic;
using System.Text.RegularExpressions;
using Telvibex.Datamodel.Common;

namespace Telvibex.Datamodel.Campus
{
    /// <summary>
    /// Value of a property for a product. Value is the text as shown ("dry / conditioned", e.g.
    /// "80 / 55", or one value for both); ValueDry and ValueCond hold the two parts.
    /// </summary>
    public class CampusPropertyValue : ObjBase
    {
        public enum ETypeOfCampusValue
        {
            Double = 10
        }

        /// <summary>
        /// One number text: an optional '&lt;' or '&gt;' marker, a number ('.' or ',' as decimal
        /// separator), then optionally '-' and an upper number; anything after it (e.g. a unit
        /// letter as in "230C") is ignored.
        /// </summary>
        private static readonly Regex NumberText =
            new Regex(@"^\s*(?<marker>[<>])?\s*(?<von>[-+]?[0-9]+(?:[.,][0-9]+)?)\s*(?:(?<bis>-)\s*(?<bisWert>[0-9]+(?:[.,][0-9]+)?)?)?");

        public CampusProperty Property { get; set; }

        public List<CampusPropertyConditionValue> PropertyConditionValues { get; set; } = new List<CampusPropertyConditionValue>();

        public CampusProduct Product { get; set; }

        public ETypeOfCampusValue TypeOfCampusValueCond { get; set; }

        public ETypeOfCampusValue TypeOfCampusValueDry { get; set; }

        public string Value { get; set; }

        public string ValueCond { get; set; }

        public string ValueDry { get; set; }

        /// <summary>
        /// The number of a dry or conditioned value text, without its marker: "&gt;50" and "50-60"
        /// give 50, "&lt;5" gives 5. False and null when the text holds no number.
        /// </summary>
        public static bool GetDoubleValue(string text, out double? value)
        {
            ParseValue(text, out var von, out var obererGrenzwert);
            value = von ?? obererGrenzwert;
            return value.HasValue;
        }

        /// <summary>
        /// Splits "dry / conditioned" (one part stands for both) and sets all four numbers on
        /// every call. Each part gives a value and an upper limit: "80" gives 80 and 80, "50-60"
        /// gives 50 and 60, "&gt;50" or "50-" gives 50 and no upper limit, "&lt;5" no value and
        /// 5; a part without a number gives null for both.
        /// </summary>
        public static void ParseTrockenUndKonditioniertValues(string value, ref double? trockenValue, ref double? trockenValueObererGrenzwert,
            ref double? konditioniertValue, ref double? konditioniertValueObererGrenzwert)
        {
            var parts = (value ?? string.Empty).Split('/');
            ParseValue(parts[0], out trockenValue, out trockenValueObererGrenzwert);
            ParseValue(parts.Length > 1 ? parts[1] : parts[0], out konditioniertValue, out konditioniertValueObererGrenzwert);
        }

        private static void ParseValue(string text, out double? value, out double? obererGrenzwert)
        {
            value = obererGrenzwert = null;
            var match = NumberText.Match(text ?? string.Empty);
            if (!match.Success)
            {
                return;
            }

            var von = ConvertToDouble(match.Groups["von"].Value);
            switch (match.Groups["marker"].Value)
            {
                case ">":
                    value = von;
                    return;
                case "<":
                    obererGrenzwert = von;
                    return;
            }

            value = von;
            if (match.Groups["bisWert"].Success)
            {
                obererGrenzwert = ConvertToDouble(match.Groups["bisWert"].Value);
            }
            else if (!match.Groups["bis"].Success)
            {
                obererGrenzwert = von;
            }
        }
    }
}
