/*
 * Groups the cost carrier choice, a list of tag collections and further settings. A new instance
 * starts with Tag1 as cost carrier, an empty tag list and a new cOtherSettings.
 */
using System.Collections.Generic;

namespace TCCommonCode
{
    public class cSPGlobalSettings
    {

        public TCStatic.enCostCarrier CostCarrier;
        public List<cTagList> TagCollections;
        public cOtherSettings objOtherSettings;


        public cSPGlobalSettings()
        {
            TagCollections = new List<cTagList>();
            objOtherSettings = new cOtherSettings();
            CostCarrier = TCStatic.enCostCarrier.Tag1;

        }

    }
}
