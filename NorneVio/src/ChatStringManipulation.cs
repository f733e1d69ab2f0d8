/*
 * Wraps bare web addresses and email addresses in rendered chat markup with anchor tags, and
 * builds the keys under which unsent text is stored for a circle and channel. MakeLinksClickable
 * works on the rendered text but uses the source markup only to decide whether to touch it at all.
 * The logger is created on first use and shared by all calls.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography.X509Certificates;

namespace NorneVio
{
    public class ChatStringManipulation
    {
        static IPALog m_log = null;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger(string.Empty);

                return m_log;
            }
        }

        public static string MakeLinksClickable(string markupText, string originalMarkup)
        {
            string returnValue = markupText;
            try
            {
                // When either string fails this check, the rendered text comes back unchanged.
                if (markupText.NotNullEmpty() && originalMarkup.NotNullEmpty())
                {
                    // Source markup that already has images, links or src attributes is left as
                    // rendered.
                    if (Regex.IsMatch(originalMarkup, "<img|href=|src=") == false)
                    {
                        int pipeCount = originalMarkup.Count(f => f == '|');
                        bool containsCodeBlock = originalMarkup.Contains("```");
                        // Two or more pipes, or a fenced code block, also skip linking, so "a|b|c"
                        // is returned untouched.
                        if (pipeCount < 2 && containsCodeBlock == false)
                        {
                            List<Tuple<string, string>> urlRegexs = new List<Tuple<string, string>>();
                            urlRegexs.Add(new Tuple<string, string>(@"(?<!(?:href='|<a[^>]*>))(http|https|ftp|ftps)://([\w+?\.\w+])+([a-zA-Z0-9\~\!\@\#\$\%\^\&amp;\*\(\)_\-\=\+\\\/\?\.\:\;\'\,]*)?", "<a href='"));

                            // The URL pass runs first; this lookbehind skips addresses that follow
                            // href=' or an opening anchor, so an address already wrapped in a URL
                            // link is not wrapped again.
                            urlRegexs.Add(new Tuple<string, string>(@"(?<!(?:href='|<a[^>]*>)[^<]*)\b[A-Za-z0-9._%-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,4}\b", @"<a class='pa-mailto' href='mailto:"));

                            foreach (Tuple<string, string> urlRegexPair in urlRegexs)
                            {
                                Regex regx = new Regex(urlRegexPair.Item1, RegexOptions.IgnoreCase);

                                MatchCollection collMatch = regx.Matches(markupText);

                                // Replacing from the last match backwards keeps the Index of
                                // earlier matches valid even though each insertion lengthens the
                                // string.
                                for (int i = collMatch.Count - 1; i >= 0; i--)
                                {
                                    // Apostrophes become &#39; so they cannot close the
                                    // single-quoted href, while the visible link text keeps the
                                    // original characters.
                                    string hrefValue = collMatch[i].Value.Replace("'", "&#39;");
                                    string link = urlRegexPair.Item2 + hrefValue + @"'>" + collMatch[i].Value + @"</a>";
                                    markupText = markupText.Remove(collMatch[i].Index, collMatch[i].Length).Insert(collMatch[i].Index, link);
                                }
                            }

                            // returnValue is assigned only here, so an exception part-way discards
                            // any partial rewrites and the original text is returned.
                            returnValue = markupText;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => markupText, false));
            }
            return returnValue;
        }

        public static string GetUnsentKeyForContext(string circleID, string channelID, string objectPath = null, string context = null)
        {
            // For circle "5", channel "7" and context "x" the key is "CR:5 CH:7 CTX:x"; only null
            // parts are omitted, so an empty objectPath still adds " OP:".
            string unsentKey = string.Format("CR:{0} CH:{1}", circleID, channelID);
            if (objectPath != null)
                unsentKey += " OP:" + objectPath;
            if (context != null)
                unsentKey += " CTX:" + context;

            return unsentKey;
        }
    }
}
