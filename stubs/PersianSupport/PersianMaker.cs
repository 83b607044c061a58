// Replacement for the Persian text shaping library (PersianSupportForSilverlight), with only the
// member that the game's scripts call. A label draws left to right, letter by letter, so the text
// is given each Persian letter in its joined form and then reversed.
using System.Collections.Generic;
using System.Text;

namespace PersianSupportForSilverlight
{
    public class PersianMaker
    {
        /// <summary>Each letter's first presentation form; the forms follow it in the order isolated, final, initial, medial.</summary>
        private static readonly Dictionary<char, int> firstForm = new Dictionary<char, int>();

        /// <summary>Letters that join only to the letter before them.</summary>
        private const string rightJoining = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648\u0649\u0698";

        static PersianMaker()
        {
            // The Arabic letters' forms stand in one run, from U+FE80, in the letters' own order.
            int form = 0xFE80;
            for (char c = '\u0621'; c <= '\u064A'; c++)
            {
                if (c >= '\u063B' && c <= '\u0640')
                {
                    continue;
                }
                firstForm[c] = form;
                form += c == '\u0621' ? 1 : rightJoining.IndexOf(c) >= 0 ? 2 : 4;
            }
            firstForm['\u067E'] = 0xFB56;
            firstForm['\u0686'] = 0xFB7A;
            firstForm['\u0698'] = 0xFB8A;
            firstForm['\u06A9'] = 0xFB8E;
            firstForm['\u06AF'] = 0xFB92;
            firstForm['\u06CC'] = 0xFBFC;
        }

        /// <summary>
        /// The text shaped and reversed for a left-to-right label, after one leading mark
        /// (U+200F) that callers drop.
        /// </summary>
        public string ToPersian(string s)
        {
            var shaped = new StringBuilder(s.Length + 1);
            for (int i = s.Length - 1; i >= 0; i--)
            {
                char c = s[i];
                if (!firstForm.ContainsKey(c))
                {
                    shaped.Append(c);
                    continue;
                }
                bool joinsBefore = i > 0 && JoinsNext(s[i - 1]);
                bool joinsAfter = i < s.Length - 1 && JoinsNext(c) && firstForm.ContainsKey(s[i + 1]);
                int offset = joinsBefore ? (joinsAfter ? 3 : 1) : (joinsAfter ? 2 : 0);
                shaped.Append((char)(firstForm[c] + offset));
            }
            return "\u200F" + shaped;
        }

        private static bool JoinsNext(char c)
        {
            return firstForm.ContainsKey(c) && c != '\u0621' && rightJoining.IndexOf(c) < 0;
        }
    }
}
