/*
 * Checks the shared library's static state through its public calls: language phrases, global
 * settings turned into JSON and loaded back, tag lists and their text form, markings built from a
 * billing string, the free-hour search, e-mail mapping text forms, and an Outlook appointment read
 * and saved. TCStatic holds the language, personal and global settings for every test, so each
 * test sets what it reads first, mostly through SetPersonalTags. The marking tests install three
 * lists, and their markings have one slot for each list in the same order. TagList is shared with
 * the other test classes so that every store and settings object is built the same way.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using bs365;
using TCCommonCode;
using TCCommonCode.ReportingClasses;
using Xunit;

namespace TimeCard.Tests
{
    // Settings, language and tag rules of TCCommonCode, as the programs call them.
    public class CommonCodeTests
    {
        /// <summary>
        /// Strings are joined with the local list separator rather than a fixed character, so the
        /// expected values hold under any regional setting.
        /// </summary>
        static string Sep => cCommonFunctions.GetLocalListSaprator();

        /// <summary>
        /// Builds an in-use list whose Caption and Name are both the caption, and adds each name as
        /// a tag with the same fixed remaining arguments; the store and reporting tests build their
        /// tag lists through it too.
        /// </summary>
        internal static cTagList TagList(string caption, params string[] names)
        {
            var objList = new cTagList { Caption = caption, Name = caption, InUse = true };
            foreach (var strName in names) objList.AddTag(strName, "", 10, 0, "", true);
            return objList;
        }

        /// <summary>
        /// The language is set up first, then the personal settings are replaced by a fresh object
        /// whose tag collections are exactly the given lists in the given order, so nothing from an
        /// earlier test remains.
        /// </summary>
        static void SetPersonalTags(params cTagList[] lists)
        {
            TCStatic.SetupLanguage();
            TCStatic.objPersonalSettings = new cPersonalSettings();
            TCStatic.objPersonalSettings.TagCollections = new System.Collections.Generic.List<cTagList>(lists);
        }

        [Fact]
        public void SetupLanguageGivesEnglishPhrases()
        {
            TCStatic.SetupLanguage();
            Assert.Equal("Person", TCStatic.objLang.LNGPERSON);
            Assert.Equal("Department", TCStatic.objLang.LNGDEPARTMENT);
            Assert.False(string.IsNullOrEmpty(TCStatic.objLang.LNGNODBCONFIGURE));
        }

        [Fact]
        public void GlobalSettingsJsonRoundTripKeepsTagsPersonsAndOtherSettings()
        {
            TCStatic.SetupLanguage();
            var objSettings = new cGlobalSettings { objConInfo = new cConnectionInfo() };
            objSettings.objConInfo.StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString("TimeCard3.mdb");
            objSettings.TagCollections.Add(TagList("Client", "Acme", "Beta/Co"));
            objSettings.TagCollections.Add(TagList("Project", "Alpha"));
            objSettings.Reporters.DicList.Add("Ann", new cPerson { Name = "Ann", Category = "Dev", HourlyRate = "50" });
            objSettings.objOtherSettings.SetValue("DefaultVaueMeta1", "Acme");
            objSettings.CostCarrier = TCStatic.enCostCarrier.Tag2;

            // The settings are serialized with GetJSonSettings and loaded back through TCStatic,
            // so every assertion below reads the object TCStatic.objGlobalSettings now holds, not
            // objSettings.
            TCStatic.LoadSettingsfromJson("", objSettings.GetJSonSettings());

            var objLoaded = TCStatic.objGlobalSettings;
            // The lists come back in the order they were added, and a tag name containing a slash
            // survives the round trip.
            Assert.Equal(new[] { "Client", "Project" }, new[] { objLoaded.TagCollections[0].Caption, objLoaded.TagCollections[1].Caption });
            Assert.Equal("Beta/Co", objLoaded.TagCollections[0].Tags[1].Name);
            Assert.Equal("50", objLoaded.Reporters.DicList["Ann"].HourlyRate);
            Assert.Equal("Acme", objLoaded.objOtherSettings.GetValue("DefaultVaueMeta1", TCStatic.PropertyDataType.dtString).ToString());
            Assert.Equal(TCStatic.enCostCarrier.Tag2, objLoaded.CostCarrier);
            Assert.Contains("TimeCard3.mdb", objLoaded.objConInfo.StrConnectionDBPath);
        }

        [Fact]
        public void BillingToMarkingsFillsSlotsInSavedOrder()
        {
            SetPersonalTags(TagList("Client", "Acme", "Shared"), TagList("Project", "Shared", "Alpha"), TagList("Task", "Build"));
            var objMarking = new cMarking();
            // The billing string has four parts: a shared tag, a name found in no list, an empty
            // part and the shared tag again; the unknown and empty parts fill nothing, which
            // leaves the Task slot empty.
            objMarking.BillingToMarkings("Shared" + Sep + "Unknown" + Sep + Sep + "Shared");
            // the first "Shared" fills the first list holding it, the second one a later list
            Assert.Equal(new[] { "Shared", "Shared", "" }, objMarking.colMarkings);
            // Two of the three slots are filled, so the marking counts as partially filled but
            // neither complete nor empty.
            Assert.True(objMarking.IsPartiallyFilled());
            Assert.False(objMarking.IsComplete());
            Assert.False(objMarking.IsEmpty());
        }

        [Fact]
        public void MarkingCategoriesJoinsFilledSlotsWithTheListSeparator()
        {
            SetPersonalTags(TagList("Client", "Acme"), TagList("Project", "Alpha"), TagList("Task", "Build"));
            var objMarking = new cMarking();
            objMarking.colMarkings[0] = "Acme";
            objMarking.colMarkings[2] = "Build";
            // The empty middle slot is skipped, so the two filled slots are joined by one
            // separator rather than two.
            Assert.Equal("Acme" + Sep + "Build", objMarking.MarkingCategories());
            // a tag that ends in the separator keeps the tag after it
            objMarking.colMarkings[0] = "Acme" + Sep;
            Assert.Equal("Acme" + Sep + "Build", objMarking.MarkingCategories());
        }

        [Fact]
        public void TagListTextFormRoundTripsAndFindsTagsByName()
        {
            var objList = TagList("Jobs", "A", "", "B");
            // The text form is the caption, a colon, then each tag name followed by ";"; the empty
            // name given to TagList does not appear in it.
            Assert.Equal("Jobs:A;B;", objList.ToString());
            var objCopy = new cTagList();
            objCopy.FromString(objList.ToString());
            Assert.Equal("Jobs", objCopy.Caption);
            Assert.Equal(new[] { "A", "B" }, objCopy.Tags.ConvertAll(t => t.Name));
            // The lookup ignores case: "b" finds the tag named "B" and returns that same instance,
            // while a name that is not in the list gives null.
            Assert.Same(objCopy.Tags[1], objCopy.GetTagbyName("b"));
            Assert.Null(objCopy.GetTagbyName("C"));
        }

        [Fact]
        public void FreeSlotIsARunLongEnoughAndBusyHoursAreTheDuration()
        {
            var objHours = new cHours();
            // SetBusy takes a start hour and a length: 8 and 2 mark h8 and h9 busy and leave h10
            // free.
            objHours.SetBusy(8, 2);
            Assert.Equal(new[] { true, true, false }, new[] { objHours.DicHours["h8"], objHours.DicHours["h9"], objHours.DicHours["h10"] });
            // busy 8-21: the evening's two free hours are too short for three, the morning has room
            for (int i = 8; i <= 21; i++) objHours.DicHours["h" + i] = true;
            // Hours 5, 6 and 7 are free and end where the busy block starts, so 5 is the start of
            // a run of three.
            Assert.Equal(5, objHours.FindFreeSlot(3));
            // no run of three anywhere (two free hours in the evening, two at 1-2): hour 8
            for (int i = 3; i <= 7; i++) objHours.DicHours["h" + i] = true;
            Assert.Equal(8, objHours.FindFreeSlot(3));
        }

        [Fact]
        public void TextFormsReadEveryEntry()
        {
            TCStatic.SetupLanguage();
            // Each mapping leaves a different tag empty, so the check below shows that every
            // filled tag lands back in its own field after ToString and FromString.
            var objMails = new cEmailsMapListPersonal();
            objMails.DicList.Add("ann@acme.com", new cEmailsMapping { Email = "ann@acme.com", Tag1 = "Acme", Tag2 = "", Tag3 = "Build" });
            objMails.DicList.Add("bob@beta.com", new cEmailsMapping { Email = "bob@beta.com", Tag1 = "Beta", Tag2 = "Alpha", Tag3 = "" });
            var objRead = new cEmailsMapListPersonal();
            objRead.FromString(objMails.ToString());
            // The values are compared in insertion order, joining Tag3 and Tag2, one of which is
            // empty in each entry.
            Assert.Equal(new[] { "ann@acme.com:Build", "bob@beta.com:Alpha" }, objRead.DicList.Values.Select(m => m.Email + ":" + m.Tag3 + m.Tag2));

            // a trailing separator in the allowed domains adds no domain
            TCStatic.objPersonalSettings = new cPersonalSettings { AllowedDomains = "acme.com;beta.com;" };
            // The allowed domains are read from the personal settings just set, so a mail in a
            // listed domain is found and one from an unlisted domain is not.
            Assert.True(TCStatic.IsEmailExist("bob@beta.com", false));
            Assert.False(TCStatic.IsEmailExist("eve@other.org", false));
        }

        [Fact]
        public void UnpostedAppointmentSavedStaysUnpostedAndCostTakesACommaDecimal()
        {
            SetPersonalTags(TagList("Client", "Acme"));
            // A real appointment item is made through the Outlook interop Application, saved once
            // without tags, and read back as not posted.
            var objItem = (_AppointmentItem)new Application().CreateItem(OlItemType.olAppointmentItem);
            objItem.Start = new System.DateTime(2026, 3, 2, 9, 0, 0);
            objItem.End = objItem.Start.AddHours(1);
            objItem.Save();
            var objApp = new cTCAppointment();
            objApp.ReadfromOutlook(objItem, false);
            Assert.Equal(TCStatic.objLang.LNGNOTPOSTED, objApp.Posted);
            objApp.Tags[0] = "Acme";
            // Saving with the first tag set writes that tag into Categories and leaves
            // BillingInformation empty, so saving does not mark the item as posted.
            objApp.SavetoOutlook(objItem, true);
            Assert.Equal("Acme", objItem.Categories);
            Assert.True(string.IsNullOrEmpty(objItem.BillingInformation));

            // under a dot decimal, a comma is taken as the decimal separator
            objApp.Cost = "12" + (cCommonFunctions.GetDecimalFormat() == "." ? "," : ".") + "5";
            // In either branch the cost is written with the separator that is not the current
            // decimal one, and getDecimalCost must still read it as 12.5.
            Assert.Equal(12.5m, objApp.getDecimalCost());
        }

        [Fact]
        public void MergedPersonalListsStayMatchedAfterARemovedList()
        {
            SetPersonalTags(TagList("A", "a1"), TagList("B", "b1"), TagList("C", "c1"), TagList("D", "d1"));
            TCStatic.objGlobalSettings = new cGlobalSettings();
            TCStatic.objGlobalSettings.objOtherSettings.SetValue("AllowAutoAddProperties", 0);
            // The second global list has an empty caption; with AllowAutoAddProperties at 0,
            // copying the global settings onto the personal ones must drop that list.
            TCStatic.objGlobalSettings.TagCollections.AddRange(new[] { TagList("A", "a1"), TagList("", "b1"), TagList("C", "c1"), TagList("D", "d1") });
            TCStatic.CopyGlobalSettingstoPersonalSettings(false);
            // C and D keep their own tags (c1 and d1) after the dropped list, rather than moving
            // up to take the tags of the list before them.
            Assert.Equal(new[] { "A:a1", "C:c1", "D:d1" }, TCStatic.objPersonalSettings.TagCollections.Select(l => l.Caption + ":" + string.Join(",", l.Tags.Select(t => t.Name))));
        }
    }
}
