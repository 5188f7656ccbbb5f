// bs365 text helpers for SharePoint values: the XMLTZone rule of a time zone, XML entity decoding, HTML to plain text.
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace bs365
{
    public class SPTimeZone
    {
        private static readonly string[] arrWeeks = { "", "first", "second", "third", "fourth" };
        private static readonly string[] arrDays = { "su", "mo", "tu", "we", "th", "fr", "sa" };

        /// <summary>The SharePoint timeZoneRule (bias in minutes west of UTC, standard and daylight transitions) of the zone with this standard name (else the local zone).</summary>
        public string GetXMLTZone(string strStandardName)
        {
            if (!cCommonFunctions.LogAndCheck("GetXMLTZone", "bs365.SPTimeZone", strStandardName))
                return "";
            try
            {
                TimeZoneInfo objZone = TimeZoneInfo.Local.StandardName == strStandardName ? TimeZoneInfo.Local : TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(z => z.StandardName == strStandardName || z.Id == strStandardName) ?? TimeZoneInfo.Local;
                // The year's switches are found hour by hour (the zone's rules differ by platform).
                TimeSpan tsStandard = objZone.BaseUtcOffset, tsDelta = TimeSpan.Zero;
                DateTime dtDaylight = DateTime.MinValue, dtStandard = DateTime.MinValue;
                for (DateTime dtUtc = new DateTime(DateTime.Today.Year, 1, 1, 1, 0, 0, DateTimeKind.Utc); dtUtc.Year == DateTime.Today.Year; dtUtc = dtUtc.AddHours(1))
                {
                    TimeSpan tsNow = objZone.GetUtcOffset(dtUtc), tsBefore = objZone.GetUtcOffset(dtUtc.AddHours(-1));
                    if (tsNow != tsStandard && tsBefore == tsStandard)
                    {
                        dtDaylight = dtUtc + tsStandard;
                        tsDelta = tsNow - tsStandard;
                    }
                    else if (tsNow == tsStandard && tsBefore != tsStandard)
                        dtStandard = dtUtc + tsBefore;
                }
                string strXml = "<timeZoneRule><standardBias>" + (int)-tsStandard.TotalMinutes + "</standardBias><additionalDaylightBias>" + (int)-tsDelta.TotalMinutes + "</additionalDaylightBias>";
                if (dtDaylight == DateTime.MinValue || dtStandard == DateTime.MinValue)
                    return strXml + "</timeZoneRule>";
                return strXml + "<standardDate>" + Transition(dtStandard) + "</standardDate><daylightDate>" + Transition(dtDaylight) + "</daylightDate></timeZoneRule>";
            }
            catch (Exception ex)
            {
                cErrorHandling objEH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return "";
        }

        // A local switch time as a floating rule: month, weekday, its week in the month (last when no later one), time.
        private static string Transition(DateTime dtLocal)
        {
            string strWeek = dtLocal.Day + 7 > DateTime.DaysInMonth(dtLocal.Year, dtLocal.Month) ? "last" : arrWeeks[(dtLocal.Day - 1) / 7 + 1];
            return "<transitionRule month='" + dtLocal.Month + "' day='" + arrDays[(int)dtLocal.DayOfWeek] + "' weekdayOfMonth='" + strWeek + "' />"
                + "<transitionTime>" + dtLocal.Hour + ":" + dtLocal.Minute + ":" + dtLocal.Second + "</transitionTime>";
        }
    }

    public class cXMLHelper
    {
        /// <summary>Replaces XML entities (&amp;lt; &amp;gt; &amp;quot; &amp;apos; &amp;amp; and numeric references) with their characters.</summary>
        public string XMLDecode(string strText)
        {
            if (string.IsNullOrEmpty(strText))
                return strText;
            return Regex.Replace(strText, "&(lt|gt|quot|apos|amp|#[0-9]+|#x[0-9a-fA-F]+);", m =>
            {
                string strName = m.Groups[1].Value;
                switch (strName)
                {
                    case "lt": return "<";
                    case "gt": return ">";
                    case "quot": return "\"";
                    case "apos": return "'";
                    case "amp": return "&";
                }
                int intCode = strName[1] == 'x' ? Convert.ToInt32(strName.Substring(2), 16) : int.Parse(strName.Substring(1));
                return char.ConvertFromUtf32(intCode);
            });
        }
    }

    public class cHTMLProcessor
    {
        /// <summary>Plain text of an HTML fragment: line breaks and block ends become new lines, tags go, entities are decoded. Text without tags only has its entities decoded.</summary>
        public string HTMLtoTextUsingDoc(string strHtml)
        {
            if (string.IsNullOrEmpty(strHtml))
                return strHtml;
            try
            {
                string strText = strHtml;
                if (Regex.IsMatch(strText, @"</?[a-zA-Z][^>]*>"))
                {
                    strText = Regex.Replace(strText, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    strText = Regex.Replace(strText, @"<\s*/?\s*br\s*/?\s*>", "\r\n", RegexOptions.IgnoreCase);
                    strText = Regex.Replace(strText, @"</\s*(p|div|li|tr|h[1-6])\s*>", "\r\n", RegexOptions.IgnoreCase);
                    strText = Regex.Replace(strText, @"</?[a-zA-Z][^>]*>", "");
                }
                return WebUtility.HtmlDecode(strText);
            }
            catch (Exception ex)
            {
                cErrorHandling objEH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return strHtml;
        }
    }
}
