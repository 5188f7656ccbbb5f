using System.Collections.ObjectModel;
using bs365;
using TCCommonCode;
using Xunit;

namespace TimeCard.Tests
{
    // Settings, language and tag rules of TCCommonCode, as the programs call them.
    public class CommonCodeTests
    {
        static string Sep => cCommonFunctions.GetLocalListSaprator();

        internal static cTagList TagList(string caption, params string[] names)
        {
            var objList = new cTagList { Caption = caption, Name = caption, InUse = true };
            foreach (var strName in names) objList.AddTag(strName, "", 10, 0, "", true);
            return objList;
        }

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

            TCStatic.LoadSettingsfromJson("", objSettings.GetJSonSettings());

            var objLoaded = TCStatic.objGlobalSettings;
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
            objMarking.BillingToMarkings("Shared" + Sep + "Unknown" + Sep + Sep + "Shared");
            // the first "Shared" fills the first list holding it, the second one a later list
            Assert.Equal(new[] { "Shared", "Shared", "" }, objMarking.colMarkings);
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
            Assert.Equal("Acme" + Sep + "Build", objMarking.MarkingCategories());
            // a tag that ends in the separator keeps the tag after it
            objMarking.colMarkings[0] = "Acme" + Sep;
            Assert.Equal("Acme" + Sep + "Build", objMarking.MarkingCategories());
        }

        [Fact]
        public void TagListTextFormRoundTripsAndFindsTagsByName()
        {
            var objList = TagList("Jobs", "A", "", "B");
            Assert.Equal("Jobs:A;B;", objList.ToString());
            var objCopy = new cTagList();
            objCopy.FromString(objList.ToString());
            Assert.Equal("Jobs", objCopy.Caption);
            Assert.Equal(new[] { "A", "B" }, objCopy.Tags.ConvertAll(t => t.Name));
            Assert.Same(objCopy.Tags[1], objCopy.GetTagbyName("b"));
            Assert.Null(objCopy.GetTagbyName("C"));
        }
    }
}
