/*
 * Holds a named list of tag objects that can be filled from a database table, from a name-only
 * string or one tag at a time. It can also be searched by name or turned into a dictionary keyed
 * by lower-cased name. ToDatabase compares this list with a previously stored table using those
 * dictionaries. It inserts new tags, updates changed ones, and asks the user through a dialog what
 * to do with tags that have disappeared. Every public method except ToString and FromString first
 * calls cCommonFunctions.LogAndCheck and returns early when it yields false. Exceptions are passed
 * to cErrorHandling and swallowed, so callers see a null, false or unchanged result instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime;
using System.Text;
using System.Web.Script.Serialization;
using bs365;
namespace TCCommonCode
{
    public class cTagList
    {
        /// <summary>
        /// Class name passed to every LogAndCheck call in this type.
        /// </summary>
        private const string consClass = "TCCommoncode.cTagList";

        public cTagList()
        {
            // Starts with an empty list so AddTag, ToString and the loops can run on a new
            // instance without a null check.
            Tags = new List<cTag>();
        }
        ~cTagList()
        {
            Tags = null;
        }

        #region properties
        public List<cTag> Tags { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Public field rather than a property, so serializers that only read properties will skip
        /// it; defaults to zero.
        /// </summary>
        public int ID = 0;
        public string Caption { get; set; }
        public bool InUse { get; set; }
        /// <summary>
        /// Break down of what tag template is used
        /// </summary>
        public string TagTypeCaption { get; set; }
        /// <summary>
        /// Break down of what category the tag is used
        /// </summary>
        public string TagCategoryCaption { set; get; }
        #endregion
        #region methods
        /// <summary>
        /// The hourly rate is stored on the tag as text from decimal.ToString, so its scale is
        /// kept: 12.50m becomes "12.50" and 12.5m becomes "12.5".
        /// </summary>
        public void AddTag(string TagName, string TagType, decimal HourlyRate, long ID, string TagCategory, bool Enabled)
        {
            if (!cCommonFunctions.LogAndCheck("AddTag", consClass, "", "")) return;
            try
            {
                // Null or empty names are silently dropped; FromString relies on this to discard
                // the empty piece after a trailing semicolon.
                if (!string.IsNullOrEmpty(TagName))
                {
                    cTag cTag = new cTag();
                    cTag.Name = TagName;
                    cTag.TagType = TagType;
                    cTag.HourlyRate = HourlyRate.ToString();
                    cTag.ID = ID;
                    cTag.TagCategory = TagCategory;
                    cTag.Enabled = Enabled;
                    Tags.Add(cTag);
                }
            }
            catch (Exception e)
            {
                // Builds the error record from the caller's frame (skipping one frame) and
                // swallows the exception, so a partly built tag is never added.
                cErrorHandling t = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
            }
        }
        /// <summary>
        /// Populates the current collection of Tags from a datatable
        /// </summary>
        public void FromDataTable(DataTable objTagTable)
        {
            // Tags are appended to the existing list, not replacing it, so calling this twice
            // duplicates entries.
            if (!cCommonFunctions.LogAndCheck("FromDataTable", consClass, "", "")) return;
            try
            {
                if (objTagTable.Rows.Count == 0)
                {
                    return;
                }
                foreach (DataRow varDataRow in objTagTable.Rows)
                {
                    // The ID is read by position from the first column, while every other field is
                    // read by column name.
                    long varID = System.Convert.ToInt64(varDataRow[0].ToString());
                    string varName;
                    // Each nullable column falls back to a default when it holds DBNull: empty
                    // text, a zero rate, or enabled.
                    if (varDataRow["strName"] != System.DBNull.Value)
                    {
                        varName = SafeValue(varDataRow["strName"], false);
                    }
                    else
                    {
                        varName = "";
                    }
                    decimal varHourlyRate;
                    if (varDataRow["curRate"] != System.DBNull.Value)
                    {
                        varHourlyRate = System.Convert.ToDecimal(SafeValue(varDataRow["curRate"], true));
                    }
                    else
                    {
                        varHourlyRate = 0;
                    }
                    string varTagCategory;
                    if (varDataRow["strCategory"] != System.DBNull.Value)
                    {
                        varTagCategory = SafeValue(varDataRow["strCategory"], false);
                    }
                    else
                    {
                        varTagCategory = "";
                    }
                    string varTagType;
                    if (varDataRow["strSuperCategory"] != System.DBNull.Value)
                    {
                        varTagType = SafeValue(varDataRow["strSuperCategory"], false);
                    }
                    else
                    {
                        varTagType = "";
                    }
                    bool TagEnabled;
                    if (varDataRow["blnEnabled"] != System.DBNull.Value)
                    {
                        TagEnabled = System.Convert.ToBoolean(varDataRow["blnEnabled"]);
                    }
                    else
                    {
                        TagEnabled = true;
                    }
                    // A row whose name is DBNull or empty is skipped here by AddTag's empty-name
                    // check.
                    AddTag(varName, varTagCategory, varHourlyRate, varID, varTagType, TagEnabled);
                }
            }
            catch (Exception e)
            {
                cErrorHandling t = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
            }
        }
        /// <summary>
        /// Creates a dictionary of KVP of all the tags with key being tag name and the values concerned the tag object
        /// </summary>
        /// <returns>Tags dictionary cTag object(by name) </returns>
        public Dictionary<string, cTag> ToDictionary()
        {
            // Returns null, not an empty dictionary, when logging blocks the call or an exception
            // occurs; ToDatabase would then fail on the null and land in its own catch.
            if (!cCommonFunctions.LogAndCheck("ToDictionary", consClass, "", "")) return null;
            try
            {
                Dictionary<string, cTag> varDictionary = new Dictionary<string, cTag>();
                foreach (cTag objTag in Tags)
                {
                    // Keys are lower-cased and assigned with the indexer, so tags whose names
                    // differ only by case collapse into one entry and the later tag wins.
                    varDictionary[objTag.Name.ToLower()] = objTag;
                }
                return varDictionary;
            }
            catch (Exception e)
            {
                cErrorHandling t = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
                return null;
            }
        }
        /// <summary>
        /// Stores the tag list and tag category information into database and makes a crosscheck to see if any items were deleted from hub
        /// and Handles the move and delete forms with the help of frmResolveRemovedItem form
        /// </summary>
        public void ToDatabase(DataTable dtPreviousList, int intTagCounter)
        {
            // Holds the previously stored tags parsed from dtPreviousList; this is created before
            // the log check, unlike in other methods.
            cTagList objTCTagList = new cTagList();

            if (!cCommonFunctions.LogAndCheck("ToDatabase", consClass, "", "")) return;
            try
            {

                Dictionary<string, cTag> varDictionary;
                Dictionary<string, cTag> varDictionaryTC;
                JavaScriptSerializer Js = new JavaScriptSerializer();
                Js.MaxJsonLength = Int32.MaxValue;
                objTCTagList.FromDataTable(dtPreviousList);
                varDictionary = this.ToDictionary();
                varDictionaryTC = objTCTagList.ToDictionary();
                if (Tags != null)
                {
                    // First pass: tags present now. Names found in the previous list
                    // (case-insensitively) are written only when some detail differs. Unknown
                    // names get ID 0 before AddEditTag, which receives the tag by reference.
                    foreach (string varTagKey in varDictionary.Keys)
                    {
                        cTag varCurrentTag = varDictionary[varTagKey];
                        if (varDictionaryTC.ContainsKey(varCurrentTag.Name.ToLower()))
                        {
                            //found for update
                            if (TCStatic.objDataLayer != null)
                            {
                                // varTagKey is already lower-cased, so it matches the key in the
                                // previous dictionary that the ContainsKey check above found.
                                if (!IsSimilarTagObjects(varCurrentTag, varDictionaryTC[varTagKey]))
                                {
                                    TCStatic.objDataLayer.AddEditTag(ref varCurrentTag, intTagCounter);
                                }
                            }
                        }
                        else
                        {
                            //not found insert new
                            varCurrentTag.ID = 0;
                            if (TCStatic.objDataLayer != null)
                            {
                                TCStatic.objDataLayer.AddEditTag(ref varCurrentTag, intTagCounter);
                            }
                        }
                    }

                    // Second pass: tags in the previous list whose lower-cased name is absent from
                    // the current list are treated as removed.
                    foreach (cTag varNewTag in objTCTagList.Tags)
                    {
                        if (!varDictionary.ContainsKey(varNewTag.Name.ToLower()))
                        {
                            if (TCStatic.objDataLayer != null)
                            {
                                // When the current list is empty no dialog appears, so removed
                                // tags are left in the database untouched.
                                if (Tags.Count > 0) //Check if there is a current tag chain
                                {
                                    TCCommonCode.Forms.frmResolveRemovedItem varFrmResolveRemovedItem = new TCCommonCode.Forms.frmResolveRemovedItem(varNewTag.Name, Tags);
                                    varFrmResolveRemovedItem.ShowDialog();
                                    // Cancel leaves the removed tag in place. Move reassigns its
                                    // data to the tag chosen in the dialog, then deletes it from
                                    // the tag table. Remove deletes its report rows before
                                    // deleting the tag itself.
                                    switch (varFrmResolveRemovedItem.returnoption)
                                    {
                                        case TCCommonCode.Forms.frmResolveRemovedItem.enConflictChoice.TCCancel:
                                            break;
                                        case TCCommonCode.Forms.frmResolveRemovedItem.enConflictChoice.TCMove:
                                            // The target ID comes from looking up the dialog's
                                            // combo text, lower-cased, in the current dictionary;
                                            // text not matching a current name throws and ends the
                                            // whole sync in the catch below.
                                            TCStatic.objDataLayer.MoveTag(varNewTag.ID, varDictionary[varFrmResolveRemovedItem.cmbMoveChoice.Text.ToLower()].ID, intTagCounter);
                                            TCStatic.objDataLayer.DeleteTagfromTagTable(varNewTag.ID, intTagCounter);
                                            break;
                                        case TCCommonCode.Forms.frmResolveRemovedItem.enConflictChoice.TCRemove:
                                            TCStatic.objDataLayer.DeleteTagfromReportTable(varNewTag.ID, intTagCounter);
                                            TCStatic.objDataLayer.DeleteTagfromTagTable(varNewTag.ID, intTagCounter);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                cErrorHandling t = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
            }
        }
        /// <summary>
        /// Replaces a null value with an empty string, or with zero when numeric
        /// </summary>
        private dynamic SafeValue(dynamic varValue, bool blnNumeric)
        {
            if (!cCommonFunctions.LogAndCheck("SafeValue", consClass, "", "")) return null;
            try
            {
                object varNewValue = varValue;
                if (!blnNumeric)
                {
                    // Non-numeric null becomes an empty string.
                    if (varValue == null) { varNewValue = "";}
                }
                else
                {
                    // Numeric null becomes integer zero, which Convert.ToDecimal in FromDataTable
                    // accepts.
                    if (varValue == null) { varNewValue = 0; }
                }
                return varNewValue;
            }
            catch (Exception e)
            {
                cErrorHandling t = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
                return null;
            }
        }
        /// <summary>
        /// Checks to see if any of the details are different and thus need an update
        /// </summary>
        /// <param name="objCurrentTag">tag from hub</param>
        /// <param name="objExistingTag">tag from cache</param>
        private bool IsSimilarTagObjects(cTag objCurrentTag, cTag objExistingTag)
        {
            // Returns false (meaning different) when logging blocks the call or a compared field
            // is null, so the caller will then write the tag.
            if (!cCommonFunctions.LogAndCheck("GetTagbyName", consClass, "", "")) return false;
            try
            {
                // Tags count as the same only when name, category, type and rate text all match
                // ignoring case and the enabled flags are equal. Because the rate is compared as
                // text, "12.5" and "12.50" count as different.
                if (objCurrentTag.Name.ToLower() == objExistingTag.Name.ToLower() && objCurrentTag.TagCategory.ToLower() == objExistingTag.TagCategory.ToLower() && objCurrentTag.TagType.ToLower() == objExistingTag.TagType.ToLower() && objCurrentTag.HourlyRate.ToLower() == objExistingTag.HourlyRate.ToLower() && objCurrentTag.Enabled == objExistingTag.Enabled)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                cErrorHandling t = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
                return false;
            }
        }

        /// <summary>
        /// Retrieves the tag object based on the tag name
        /// </summary>
        public cTag GetTagbyName(string TagName)
        {
            if (!cCommonFunctions.LogAndCheck("GetTagbyName", consClass, "", "")) return null;
            try
            {
                cTag varCTag = null;

                // Linear, case-insensitive search that returns the first match; null when nothing
                // matches.
                foreach (cTag objCTag in Tags)
                {
                    if (objCTag.Name.ToLower() == TagName.ToLower())
                    {
                        varCTag = objCTag;
                        break;
                    }

                }
                return varCTag;
            }
            catch (Exception e)
            {
                cErrorHandling t = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
                return null;
            }
        }
        public override string ToString()
        {
            StringBuilder varSB = new StringBuilder();
            // Output looks like "Caption:name1;name2;" with a trailing semicolon, which FromString
            // reads back. Only names survive this round trip.
            varSB.Append(Caption + ":");
            foreach (cTag varCTag in Tags)
            {
                varSB.Append(varCTag.Name + ";");
            }
            return varSB.ToString();
        }

        /// <summary>
        /// Expects "Caption:names" with a colon. Text without a colon makes the strArr[1] access
        /// throw, because this method has no try/catch. With an empty caption part nothing is read
        /// at all.
        /// </summary>
        public void FromString(string strTaglist)
        {
            if (!string.IsNullOrEmpty(strTaglist))
            {
                // Only the first two colon-separated parts are used, so anything after a second
                // colon is ignored.
                string[] strArr = strTaglist.Split(':');
                if (!string.IsNullOrEmpty(strArr[0]))
                {
                    Caption = strArr[0];
                    string[] strTasklist = strArr[1].Split(';');
                    foreach (string strTag in strTasklist)
                    {
                        // Each tag is rebuilt from its name alone, with empty type and category,
                        // zero rate and ID, and enabled; "Work:A;B;" gives caption "Work" and tags
                        // A and B.
                        AddTag(strTag, "", 0, 0, "", true);
                    }
                }
            }
        }
        #endregion
    }
}
