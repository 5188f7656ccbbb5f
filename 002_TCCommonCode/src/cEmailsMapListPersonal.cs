/*
 * Flattens a dictionary of cEmailsMapping entries into one string and rebuilds it. ToString writes
 * each entry as its e-mail and three tags joined by "#@#", each entry ending with "#$@$".
 * FromString splits on those two delimiters and keys the rebuilt entries by lower-cased e-mail.
 * IDs are not part of the string, so a round trip keeps only e-mail and tags.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using bs365;


namespace TCCommonCode
{
    public class cEmailsMapListPersonal
    {
        /// <summary>
        /// FromString fills this with lower-cased e-mail keys, while the dictionary itself compares
        /// keys case-sensitively.
        /// </summary>
        public Dictionary<string, cEmailsMapping> DicList;
        //================================static variables=====================
        const string EmailNameDelimeter = "#$@$";                   // used internally only
        /// <summary>
        /// Regex.Split treats these delimiters as regular expressions, so FromString escapes the
        /// name delimiter, whose '$' characters would act as anchors rather than literal text.
        /// </summary>
        const string EmailMetadataDelimeter = "#@#";        // used internally only
        //=====================================================================
        public cEmailsMapListPersonal()
        {
            DicList = new Dictionary<string, cEmailsMapping>();
        }

        ~cEmailsMapListPersonal()
        {
            DicList = null;
        }

        public override string ToString()
        {
            if (cCommonFunctions.LogAndCheck("ToString", "TCCommonCode.cEmailsMapListPersonal", ""))
            {
                try
                {
                    string value = "";
                    if (DicList != null)
                    {
                        foreach (cEmailsMapping ccc in DicList.Values)
                        {
                            value = value + ccc.Email;
                            value = value + EmailMetadataDelimeter + ccc.Tag1;
                            value = value + EmailMetadataDelimeter + ccc.Tag2;
                            value = value + EmailMetadataDelimeter + ccc.Tag3;
                            value = value + EmailNameDelimeter;
                        }
                    }
                    return value;
                }
                catch (Exception ex)
                {
                    cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                    return "";
                }
            }
            
            return "";
        }


        public void FromString(string StringValue)
        {
            if (!cCommonFunctions.LogAndCheck("FromString", "TCCommonCode.cEmailsMapListPersonal", ""))
                return;

            try
            {
                if (string.IsNullOrEmpty(StringValue))
                {
                    return;
                }

                // Clearing happens only after the empty check, so null or "" leaves the current
                // entries untouched instead of emptying the list.
                DicList.Clear();
                cEmailsMapping objTagList;

                string[] pstr_ColumnArray = Regex.Split(StringValue, Regex.Escape(EmailNameDelimeter));
                string[] Columns;

                foreach (string s in pstr_ColumnArray)
                {
                    // The trailing "#$@$" that ToString writes leaves an empty last piece, which
                    // is skipped here.
                    if (!String.IsNullOrEmpty(s))
                    {
                        // "#@#" contains no regex metacharacters, so it splits literally without
                        // escaping.
                        Columns = Regex.Split(s, EmailMetadataDelimeter);
                        objTagList = new cEmailsMapping();

                        // A piece with fewer than four parts throws IndexOutOfRangeException,
                        // which the catch below handles. Parsing stops there, and entries added
                        // before it stay. Parts beyond the fourth are ignored.
                        objTagList.Email = Columns[0];                        
                        objTagList.Tag1 = Columns[1];
                        objTagList.Tag2 = Columns[2];
                        objTagList.Tag3 = Columns[3];

                        if (!DicList.ContainsKey(objTagList.Email.ToLower()))
                        {
                            DicList.Add(objTagList.Email.ToLower(), objTagList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }
    }

}
