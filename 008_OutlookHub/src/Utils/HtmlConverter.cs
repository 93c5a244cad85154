/*
 * Extension method that turns HTML into plain text by replacing line breaks, stripping tags,
 * decoding entities and trimming.
 */
using System;

namespace OutlookHub.Utils
{
    using System.Text.RegularExpressions;

    public static class HtmlConverter
    {
        public static string HtmlToAscii(this string htmlContent)
        {
            string sansHTML = htmlContent;
            sansHTML = sansHTML.Replace("<br/>", "\n");
            sansHTML = Regex.Replace(sansHTML, "<(.|\\n)*?>", string.Empty);
            // &amp; is decoded last, so "&amp;lt;" becomes "&lt;" and not "<".
            sansHTML = sansHTML.Replace("&quot;", "\"").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&nbsp;", " ").Replace("&amp;", "&");
            sansHTML = sansHTML.Trim(new[] { ' ', '\t', '\n', '\r' });
            return sansHTML;
        }

    }
}
