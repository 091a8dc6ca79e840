// Stands in for the Arabic text-shaping plugin (namespace ArabicSupport), written from its callers
// (PersianTextFixed, OS_Purchase) and the Unicode standard: the game's text renderer draws one glyph
// per character, left to right, so Fix turns each line of logical Arabic/Persian text into
// presentation forms in display order.
//  - each Arabic-script letter takes its isolated, final, initial or medial form (Presentation
//    Forms-B, and Forms-A for the Persian letters) by whether it joins its neighbours; harakat are
//    transparent for joining and kept only when showTashkeel is set; lam + alef become one ligature;
//  - the line is put in right-to-left order: runs of Latin letters and digits keep their
//    left-to-right order, brackets are mirrored;
//  - useHinduNumbers turns 0-9 into the Persian digits U+06F0-U+06F9.
// Lines are shaped one by one ('\n' stays where it is); a line with no Arabic-script letter is
// returned unchanged.

using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ArabicSupport
{
    public class ArabicFixer
    {
        private const char Lam = '\u0644';
        private const char Tatweel = '\u0640';
        private const char ZeroWidthNonJoiner = '\u200C';
        private const char ZeroWidthJoiner = '\u200D';

        // Letter -> its presentation forms in the standard's order: isolated, final[, initial, medial].
        // Two forms: right-joining (joins only the letter before it). Four forms: dual-joining.
        private static readonly Dictionary<char, string> forms = new Dictionary<char, string>
        {
            { '\u0622', Forms(0xFE81, 2) }, // alef with madda above
            { '\u0623', Forms(0xFE83, 2) }, // alef with hamza above
            { '\u0624', Forms(0xFE85, 2) }, // waw with hamza above
            { '\u0625', Forms(0xFE87, 2) }, // alef with hamza below
            { '\u0626', Forms(0xFE89, 4) }, // yeh with hamza above
            { '\u0627', Forms(0xFE8D, 2) }, // alef
            { '\u0628', Forms(0xFE8F, 4) }, // beh
            { '\u0629', Forms(0xFE93, 2) }, // teh marbuta
            { '\u062A', Forms(0xFE95, 4) }, // teh
            { '\u062B', Forms(0xFE99, 4) }, // theh
            { '\u062C', Forms(0xFE9D, 4) }, // jeem
            { '\u062D', Forms(0xFEA1, 4) }, // hah
            { '\u062E', Forms(0xFEA5, 4) }, // khah
            { '\u062F', Forms(0xFEA9, 2) }, // dal
            { '\u0630', Forms(0xFEAB, 2) }, // thal
            { '\u0631', Forms(0xFEAD, 2) }, // reh
            { '\u0632', Forms(0xFEAF, 2) }, // zain
            { '\u0633', Forms(0xFEB1, 4) }, // seen
            { '\u0634', Forms(0xFEB5, 4) }, // sheen
            { '\u0635', Forms(0xFEB9, 4) }, // sad
            { '\u0636', Forms(0xFEBD, 4) }, // dad
            { '\u0637', Forms(0xFEC1, 4) }, // tah
            { '\u0638', Forms(0xFEC5, 4) }, // zah
            { '\u0639', Forms(0xFEC9, 4) }, // ain
            { '\u063A', Forms(0xFECD, 4) }, // ghain
            { '\u0641', Forms(0xFED1, 4) }, // feh
            { '\u0642', Forms(0xFED5, 4) }, // qaf
            { '\u0643', Forms(0xFED9, 4) }, // kaf
            { '\u0644', Forms(0xFEDD, 4) }, // lam
            { '\u0645', Forms(0xFEE1, 4) }, // meem
            { '\u0646', Forms(0xFEE5, 4) }, // noon
            { '\u0647', Forms(0xFEE9, 4) }, // heh
            { '\u0648', Forms(0xFEED, 2) }, // waw
            { '\u0649', "\uFEEF\uFEF0\uFBE8\uFBE9" }, // alef maksura (initial and medial are in Forms-A)
            { '\u064A', Forms(0xFEF1, 4) }, // yeh
            { '\u067E', Forms(0xFB56, 4) }, // peh
            { '\u0686', Forms(0xFB7A, 4) }, // tcheh
            { '\u0698', Forms(0xFB8A, 2) }, // jeh
            { '\u06A9', Forms(0xFB8E, 4) }, // keheh (Persian kaf)
            { '\u06AF', Forms(0xFB92, 4) }, // gaf
            { '\u06C0', Forms(0xFBA4, 2) }, // heh with yeh above
            { '\u06CC', Forms(0xFBFC, 4) }, // farsi yeh
        };

        // Alef after lam -> the lam-alef ligature, isolated and final.
        private static readonly Dictionary<char, string> lamAlef = new Dictionary<char, string>
        {
            { '\u0622', Forms(0xFEF5, 2) },
            { '\u0623', Forms(0xFEF7, 2) },
            { '\u0625', Forms(0xFEF9, 2) },
            { '\u0627', Forms(0xFEFB, 2) },
        };

        private const string mirrored = "()[]{}<>\u00AB\u00BB";

        public static string Fix(string str)
        {
            return Fix(str, false, false);
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            string[] lines = str.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                string lineEnd = line.EndsWith("\r") ? "\r" : string.Empty;
                line = line.Substring(0, line.Length - lineEnd.Length);

                if (HasArabicLetter(line))
                    lines[i] = Reorder(Shape(line, showTashkeel, useHinduNumbers)) + lineEnd;
            }
            return string.Join("\n", lines);
        }

        // One pass in logical order: letters to their joining forms, lam-alef ligatures, harakat kept
        // or dropped, joiner controls dropped once used, digits to Persian digits when asked.
        private static string Shape(string line, bool showTashkeel, bool useHinduNumbers)
        {
            StringBuilder shaped = new StringBuilder(line.Length);
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                string letterForms;

                if (IsTashkeel(c))
                {
                    if (showTashkeel)
                        shaped.Append(c);
                }
                else if (c == ZeroWidthNonJoiner || c == ZeroWidthJoiner)
                {
                    // only steer the joining; the font has no glyph for them
                }
                else if (c >= '0' && c <= '9' && useHinduNumbers)
                {
                    shaped.Append((char)('\u06F0' + (c - '0')));
                }
                else if (forms.TryGetValue(c, out letterForms))
                {
                    bool joinsBefore = JoinsToNext(Neighbour(line, i, -1));
                    int next = NeighbourIndex(line, i, 1);
                    char nextChar = next < 0 ? '\0' : line[next];
                    string ligature;

                    if (c == Lam && lamAlef.TryGetValue(nextChar, out ligature))
                    {
                        shaped.Append(ligature[joinsBefore ? 1 : 0]);
                        // harakat between lam and alef follow the ligature
                        for (int m = i + 1; m < next; m++)
                        {
                            if (showTashkeel)
                                shaped.Append(line[m]);
                        }
                        i = next;
                        continue;
                    }

                    bool joinsAfter = letterForms.Length == 4 && JoinsToPrevious(nextChar);
                    shaped.Append(letterForms[(joinsBefore ? 1 : 0) + (joinsAfter ? 2 : 0)]);
                }
                else
                {
                    shaped.Append(c);
                }
            }
            return shaped.ToString();
        }

        // One pass to display order: the line read right to left, a run of Latin letters and digits
        // (with what lies between them) kept whole, a letter's harakat kept right after it.
        private static string Reorder(string line)
        {
            List<string> clusters = new List<string>();
            for (int i = 0; i < line.Length; i++)
            {
                if (clusters.Count > 0 && IsTashkeel(line[i]))
                    clusters[clusters.Count - 1] += line[i];
                else
                    clusters.Add(line[i].ToString());
            }

            List<string> pieces = new List<string>();
            for (int i = 0; i < clusters.Count; i++)
            {
                if (IsLeftToRight(clusters[i][0]))
                {
                    int last = i;
                    for (int j = i + 1; j < clusters.Count && !IsRightToLeft(clusters[j][0]); j++)
                    {
                        if (IsLeftToRight(clusters[j][0]))
                            last = j;
                    }
                    pieces.Add(string.Concat(clusters.GetRange(i, last - i + 1)));
                    i = last;
                }
                else
                {
                    int m = clusters[i].Length == 1 ? mirrored.IndexOf(clusters[i][0]) : -1;
                    pieces.Add(m < 0 ? clusters[i] : mirrored[m ^ 1].ToString());
                }
            }

            pieces.Reverse();
            return string.Concat(pieces);
        }

        private static string Forms(int first, int count)
        {
            char[] result = new char[count];
            for (int i = 0; i < count; i++)
                result[i] = (char)(first + i);
            return new string(result);
        }

        // The nearest character before (step -1) or after (step 1), harakat skipped; -1 at the line's end.
        private static int NeighbourIndex(string line, int index, int step)
        {
            for (int i = index + step; i >= 0 && i < line.Length; i += step)
            {
                if (!IsTashkeel(line[i]))
                    return i;
            }
            return -1;
        }

        private static char Neighbour(string line, int index, int step)
        {
            int i = NeighbourIndex(line, index, step);
            return i < 0 ? '\0' : line[i];
        }

        // A dual-joining letter, tatweel or zero width joiner joins the letter after it.
        private static bool JoinsToNext(char c)
        {
            string letterForms;
            return c == Tatweel || c == ZeroWidthJoiner || (forms.TryGetValue(c, out letterForms) && letterForms.Length == 4);
        }

        // Every joining letter, tatweel or zero width joiner joins the letter before it.
        private static bool JoinsToPrevious(char c)
        {
            return c == Tatweel || c == ZeroWidthJoiner || forms.ContainsKey(c);
        }

        private static bool IsArabicScript(char c)
        {
            return (c >= '\u0600' && c <= '\u06FF') || (c >= '\u0750' && c <= '\u077F')
                || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
        }

        // Harakat and the other Arabic combining marks.
        private static bool IsTashkeel(char c)
        {
            return IsArabicScript(c) && CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark;
        }

        private static bool HasArabicLetter(string line)
        {
            foreach (char c in line)
            {
                if (IsRightToLeft(c))
                    return true;
            }
            return false;
        }

        private static bool IsRightToLeft(char c)
        {
            return char.IsLetter(c) && IsArabicScript(c);
        }

        // Latin (and other non-Arabic) letters and any digits, Persian digits included.
        private static bool IsLeftToRight(char c)
        {
            return char.IsDigit(c) || (char.IsLetter(c) && !IsArabicScript(c));
        }
    }
}
