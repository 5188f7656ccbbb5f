/*
 * Keeps one chosen tag name per tag collection of the personal settings, in the same order as
 * TCStatic.objPersonalSettings.TagCollections. BillingToMarkings fills those slots from a
 * separator-joined string. MarkingCategories joins the filled slots back into such a string.
 * IsComplete, IsPartiallyFilled and IsEmpty classify how many slots hold a value. The slot count
 * is fixed when the object is built, so the tag collections must already be loaded by then.
 */
using bs365;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace TCCommonCode
{
    public class cMarking
    {
        /// <summary>
        /// Creates one empty slot per tag collection present at construction; BillingToMarkings
        /// writes into slot i for collection i, so a collection added to the settings afterwards
        /// has no slot here.
        /// </summary>
        public cMarking()
        {

            colMarkings = new Collection<string>();
            foreach (var objTagList in TCStatic.objPersonalSettings.TagCollections)
            {
                colMarkings.Add("");
            }
        }
        /// <summary>
        /// One entry per tag collection, in collection order; an empty string means nothing is
        /// chosen for that collection, and that is what the three Is... checks count.
        /// </summary>
        public Collection<string> colMarkings;

        /// <summary>
        /// Puts each entry of the saved text into the slot of the first tag collection holding a
        /// tag of that name, searching only collections after the one where the previous entry
        /// matched, so entries keep their saved collection order. Slots with no matching entry keep
        /// their current value.
        /// </summary>
        public void BillingToMarkings(string strBillingInformation)
        {
            string MethodName = "BillingToMarkings";
            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cMarking", "", "")) { return; }

            try
            {
                //if this string has been populated, then we have saved info.
                if (!string.IsNullOrEmpty(strBillingInformation))
                {
                    // The separator from GetLocalListSaprator is passed to Regex.Split, so it is
                    // read as a regular-expression pattern, not as plain text.
                    string[] lines = Regex.Split(strBillingInformation, cCommonFunctions.GetLocalListSaprator());
                    int TagIndex;
                    // NumIndex is the 1-based position of the collection where the last entry
                    // matched, 0 before any match. Example: collections A {x, y} and B {y, z} with
                    // text "y;y": the first y matches A, setting slot 0 to "y" and NumIndex to 1;
                    // the second y skips A and matches B, setting slot 1 to "y".
                    int NumIndex = 0;
                    bool blnFound;
                    foreach (var obj in lines)
                    {
                        //now populate with any tags found in the same order as they were setup on the appointment.
                        if (!string.IsNullOrEmpty(obj))
                        {
                            var strCurrentTag = obj.Trim();
                            TagIndex = 0;
                            blnFound = false;
                            foreach (var ColTags in TCStatic.objPersonalSettings.TagCollections)
                            {
                                TagIndex += 1;
                                if (TagIndex > NumIndex)
                                {
                                    foreach (var tag in ColTags.Tags)
                                    {
                                        // Names are compared exactly, so case and inner spaces
                                        // must match; only the billing entry is trimmed.
                                        if (tag.Name == strCurrentTag)
                                        {
                                            // Needs colMarkings to have at least as many slots as
                                            // there are collections; an index past the end raises
                                            // an exception that ends the whole loop through the
                                            // catch below, keeping the slots already set.
                                            colMarkings[TagIndex - 1] = strCurrentTag;
                                            blnFound = true;
                                            break;
                                        }
                                    }
                                }
                                if (blnFound)
                                {
                                    break;
                                }
                            }
                            // An entry that matches no remaining collection leaves NumIndex where
                            // it was, so the next entry searches from the same point.
                            if (blnFound)
                            {
                                NumIndex = TagIndex;
                            }
                        }

                    }
                }

            }
            catch (System.Exception ex)
            {
                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Joins the non-empty slots in slot order with the local list separator; for slots ["x",
        /// "", "z"] and ";" the result is "x;z". Returns an empty string when nothing is chosen,
        /// when LogAndCheck refuses, or on error.
        /// </summary>
        public string MarkingCategories()
        {
            string MethodName = "IsComplete";
            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cMarking", "", "")) { return ""; }
            try
            {
                string strCurrentMarks = "";
                string strLocalListSaprator = cCommonFunctions.GetLocalListSaprator();
                foreach (var strCurrent in colMarkings)
                {
                    if (!string.IsNullOrEmpty(strCurrent))
                    {
                        if (!string.IsNullOrEmpty(strCurrentMarks))
                        {
                            strCurrentMarks = strCurrentMarks + strLocalListSaprator + strCurrent;
                        }
                        else
                        {
                            strCurrentMarks = strCurrent;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(strCurrentMarks))
                {
                    //remove the trailing seperator
                    if (strCurrentMarks.Substring(strCurrentMarks.Length - 1) == strLocalListSaprator)
                    {
                        strCurrentMarks = strCurrentMarks.Substring(0, strCurrentMarks.Length - 1);
                    }

                }
                // Collapses a doubled separator, which can only come from a tag that itself ends
                // in the separator, to one.
                strCurrentMarks = strCurrentMarks.Replace(strLocalListSaprator + strLocalListSaprator, strLocalListSaprator);
                return strCurrentMarks;
            }
            catch (System.Exception ex)
            {
                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// True only when no slot is empty; with no tag collections there are no slots, and the
        /// result stays true.
        /// </summary>
        public bool IsComplete()
        {
            string MethodName = "IsComplete";
            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cMarking", "", "")) { return false; }
            try
            {
                bool blnResult = true;
                foreach (string objMeta in this.colMarkings)
                {

                    if (string.IsNullOrEmpty(objMeta))
                    {
                        blnResult = false;
                        break;
                    }
                }
                return blnResult;
            }
            catch (System.Exception ex)
            {
                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
        }
        /// <summary>
        /// True when at least one slot but not every slot is filled: with three slots, one filled
        /// gives true, while zero or three filled give false. With no slots it is false.
        /// </summary>
        public bool IsPartiallyFilled()
        {
            string MethodName = "IsPartiallyFilled";
            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cMarking", "", "")) { return false; }
            try
            {
                int NumFilled = 0;
                bool blnResult = false;
                foreach (string objMeta in this.colMarkings)
                {

                    if (!string.IsNullOrEmpty(objMeta))
                    {
                        ++NumFilled;
                    }
                }
                if (NumFilled < this.colMarkings.Count && NumFilled > 0)
                {
                    blnResult = true;
                }
                else{
                    blnResult = false;
                }
                return blnResult;
            }
            catch (System.Exception ex)
            {
                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
        }
        /// <summary>
        /// True when every slot is empty, which includes having no slots at all; a LogAndCheck
        /// refusal or an error gives false.
        /// </summary>
        public bool IsEmpty()
        {
            string MethodName = "IsEmpty";
            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cMarking", "", "")) { return false; }
            try
            {
                int NumFilled = 0;
                bool blnResult = false;
                foreach (string objMeta in this.colMarkings)
                {

                    if (string.IsNullOrEmpty(objMeta))
                    {
                        ++NumFilled;
                    }
                }
                if (NumFilled == this.colMarkings.Count)
                {
                    blnResult = true;
                }
                else
                {
                    blnResult = false;
                }
                return blnResult;
            }
            catch (System.Exception ex)
            {
                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
        }
    }
}
