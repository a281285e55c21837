using System.Collections.Generic;
using System.Linq;

namespace Telvibex.Standard.ProducerProducts
{
    /// <summary>
    /// Replaces the German texts of a diagram's SVG markup by their English ones, from a German →
    /// English dictionary (e.g. HandelsprodukteDiagrammTexte.DiagrammTexteDeEn).
    /// </summary>
    public class SvgImageTextTranslator
    {
        private readonly Dictionary<string, string> _textsDeEn;

        public SvgImageTextTranslator(Dictionary<string, string> textsDeEn)
        {
            _textsDeEn = textsDeEn;
        }

        /// <summary>
        /// Returns the markup with every German text of the dictionary, and of additionalTexts
        /// when given, replaced by its English text. Longer texts go first, so a text that
        /// contains a shorter one ("Spannung-Dehnung (TPE)" and "Spannung-Dehnung") is replaced whole.
        /// </summary>
        public string ReplaceWithEnglishText(string svgText, Dictionary<string, string> additionalTexts)
        {
            if (string.IsNullOrEmpty(svgText))
            {
                return svgText;
            }

            var texts = _textsDeEn.Concat(additionalTexts ?? new Dictionary<string, string>())
                .OrderByDescending(m => m.Key.Length);
            foreach (var text in texts)
            {
                svgText = svgText.Replace(text.Key, text.Value);
            }

            return svgText;
        }
    }
}
