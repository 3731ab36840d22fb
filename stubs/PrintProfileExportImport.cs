// Stand-in for the online profile server, which cannot be had here: an uploaded profile is written
// as <ProfileFor>_<ProfileID>_<ProfileName>.xml into the folder of the ProfileServerFolder setting.
namespace Calleria.PrintExport
{
    using System.Configuration;
    using System.IO;

    public static class PrintProfileExportImport
    {
        public enum PrintProfileProcessType { Upload }

        /// <summary>
        /// Stores StrXml as the profile's file; true when it is written.
        /// </summary>
        public static object PrintProfileUpDownLoad(PrintProfileProcessType ProcessType, string StrProfileFor, int IntProfileID, string StrProfileName, string StrXml)
        {
            string StrFolder = Directory.CreateDirectory(ConfigurationManager.AppSettings["ProfileServerFolder"]).FullName;
            string StrFile = Path.Combine(StrFolder, StrProfileFor + "_" + IntProfileID + "_" + StrProfileName + ".xml");
            File.WriteAllText(StrFile, StrXml);
            return File.Exists(StrFile);
        }
    }
}
