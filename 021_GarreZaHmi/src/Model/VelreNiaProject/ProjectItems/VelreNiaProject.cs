/*
 * The top of the project tree: plants, which nest hardware zones, which in turn nest sequences. It
 * also holds settings, users, a default language code and a list of language LCID codes.
 */
using System.Collections.Generic;
using GarreZa.Hmi.Common.Authentication;
using GarreZa.Hmi.Common.BridelorProject;

namespace GarreZa.Hmi.Model.VelreNiaProject.ProjectItems
{
    public class VelreNiaProject()
    {
        public List<HmiProjectItemCollectionPlant> Plants { get; set; }
        public HmiSettings Settings { get; set; }
        public string DefaultLanguageLcidCode { get; set; }
        public List<string> LanguageLcidCodes { get; set; }
        public List<HmiUser> Users { get; set; }
    }
}
