// bs365 language text: reads the ini-form language text (";comment", "[LCID]" sections, "KEY=Phrase" lines).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace bs365
{
    /// <summary>
    /// One language text: its key and the phrase for the chosen language.
    /// </summary>
    public class clsPhrase
    {
        public string Key { get; set; }
        public string LangPhrase { get; set; }
    }

    /// <summary>Phrases by key; a key that is not in the text reads as an empty phrase.</summary>
    public class clsPhrases : Dictionary<string, clsPhrase>
    {
        /// <summary>
        /// Keys are compared ignoring case, so "ok" and "OK" are the same phrase.
        /// </summary>
        public clsPhrases() : base(StringComparer.OrdinalIgnoreCase) { }

        /// <summary>
        /// This indexer hides the Dictionary one. A missing or null key returns a new phrase with
        /// empty text and no KeyNotFoundException, and that phrase is not stored.
        /// </summary>
        public new clsPhrase this[string strKey]
        {
            get
            {
                clsPhrase objPhrase;
                if (strKey != null && TryGetValue(strKey, out objPhrase)) return objPhrase;
                return new clsPhrase { Key = strKey, LangPhrase = "" };
            }
            set { base[strKey] = value; }
        }
    }

    public class clsMultiLang
    {
        public const int DefaultLCID = 1033;
        /// <summary>
        /// Sections by LCID. Each maps keys, compared ignoring case, to phrases.
        /// </summary>
        private readonly Dictionary<int, Dictionary<string, string>> dicSections = new Dictionary<int, Dictionary<string, string>>();
        public clsPhrases Phrases = new clsPhrases();
        public int LCID { get; private set; }

        public clsMultiLang(string strResource)
        {
            // Stays null until the first numeric section header, so lines before any header are
            // ignored.
            Dictionary<string, string> dicCurrent = null;
            using (StringReader objReader = new StringReader(strResource ?? ""))
            {
                string strLine;
                while ((strLine = objReader.ReadLine()) != null)
                {
                    strLine = strLine.Trim();
                    if (strLine.Length == 0 || strLine.StartsWith(";")) continue;
                    if (strLine.StartsWith("[") && strLine.EndsWith("]"))
                    {
                        int intLCID;
                        // A header that is not a number, such as "[General]", leaves this null, so
                        // its lines are skipped until the next numeric header.
                        dicCurrent = null;
                        if (int.TryParse(strLine.Substring(1, strLine.Length - 2).Trim(), out intLCID))
                        {
                            // A repeated header for the same LCID continues that section, and
                            // later keys overwrite earlier ones.
                            if (!dicSections.TryGetValue(intLCID, out dicCurrent))
                            {
                                dicCurrent = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                                dicSections.Add(intLCID, dicCurrent);
                            }
                        }
                        continue;
                    }
                    int intEq = strLine.IndexOf('=');
                    // Lines without '=' or starting with '=' are skipped. The key is trimmed but
                    // the value is not: "OK = Yes" stores key "OK" with value " Yes".
                    if (dicCurrent == null || intEq <= 0) continue;
                    dicCurrent[strLine.Substring(0, intEq).Trim()] = strLine.Substring(intEq + 1);
                }
            }
        }

        /// <summary>Fills Phrases for the language; 0 means the user's language. Keys the language lacks come from 1033.</summary>
        public void subReadPhrases(int intLCID)
        {
            // 0 selects the current UI language.
            if (intLCID == 0) intLCID = CultureInfo.CurrentUICulture.LCID;
            // A language with no section falls back to 1033.
            if (!dicSections.ContainsKey(intLCID)) intLCID = DefaultLCID;
            LCID = intLCID;
            // A new dictionary replaces the old one, so references taken earlier keep the previous
            // phrases.
            Phrases = new clsPhrases();
            Dictionary<string, string> dicSection;
            // 1033 is loaded first and the chosen language then overwrites it, so keys that
            // language lacks keep their 1033 phrase.
            if (intLCID != DefaultLCID && dicSections.TryGetValue(DefaultLCID, out dicSection)) AddPhrases(dicSection);
            if (dicSections.TryGetValue(intLCID, out dicSection)) AddPhrases(dicSection);
        }

        private void AddPhrases(Dictionary<string, string> dicSection)
        {
            foreach (KeyValuePair<string, string> objPair in dicSection)
                Phrases[objPair.Key] = new clsPhrase { Key = objPair.Key, LangPhrase = objPair.Value };
        }

        /// <summary>The LCID for a language given as a number, a culture name ("de-DE") or a language name ("German"); 1033 when unknown.</summary>
        public int GetLanguageFromString(string strLanguage)
        {
            if (string.IsNullOrEmpty(strLanguage)) return DefaultLCID;
            strLanguage = strLanguage.Trim();
            int intLCID;
            // Any integer is returned as it is, even one with no section; subReadPhrases falls
            // back to 1033 for it.
            if (int.TryParse(strLanguage, out intLCID)) return intLCID;
            foreach (int intSection in dicSections.Keys)
            {
                try
                {
                    // Only languages that have a section can match. The parent culture is also
                    // compared, so "German" matches 1031 through its parent, whose English name is
                    // "German".
                    CultureInfo objCulture = new CultureInfo(intSection);
                    foreach (CultureInfo objName in new CultureInfo[] { objCulture, objCulture.Parent })
                    {
                        if (string.Equals(objName.Name, strLanguage, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(objName.EnglishName, strLanguage, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(objName.NativeName, strLanguage, StringComparison.OrdinalIgnoreCase))
                            return intSection;
                    }
                }
                catch (CultureNotFoundException)
                {
                }
            }
            return DefaultLCID;
        }

        /// <summary>Replaces every caption (form and controls) that is a phrase key by its phrase.</summary>
        public void SetFormCaptions(Form objForm)
        {
            // A caption is replaced only when the whole trimmed text is a key. Recursion reaches
            // controls nested in containers.
            objForm.Text = Translate(objForm.Text);
            SetControlCaptions(objForm.Controls);
        }

        private void SetControlCaptions(Control.ControlCollection colControls)
        {
            foreach (Control objControl in colControls)
            {
                objControl.Text = Translate(objControl.Text);
                SetControlCaptions(objControl.Controls);
            }
        }

        private string Translate(string strText)
        {
            clsPhrase objPhrase;
            // TryGetValue is used instead of the indexer so that text which is not a key stays
            // unchanged rather than becoming empty.
            if (!string.IsNullOrEmpty(strText) && Phrases.TryGetValue(strText.Trim(), out objPhrase)) return objPhrase.LangPhrase;
            return strText;
        }
    }
}
