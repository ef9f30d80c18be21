/*
 * Holds state shared across the whole process as static fields, plus a small item type pairing a
 * circle code with a name.
 */
using IxdaTro.Model;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace DORVILIX
{
    /// <summary>
    /// All fields are public, static and unsynchronised, so any code can read or overwrite them and
    /// the last writer wins. Most start null until something assigns them.
    /// </summary>
    class UtilClass
    {

        public static String Name,  IMEI1, mobile;
        public static String projectcode;
        public static String projectname;
        public static String sheetid;
        public static String sheetname;
        public static String sheettabtext;
        public static String userid; 
        public static List<CircleList> _circlelist;
        public static List<District> districtlist;
        public static List<State> statelist;
        public static List<VoterData> Votersearchdata;
        public static String headername;
        public static String calltypename;
        public static String roamingname;
        public static DataTable newdt;
        public static DataTable romnewdt;
        public static DataTable dtsource;
        public static DataTable Commendt;
        public static string CommenTitle;
        public static string netw="";
        public static string network = "";
        public static Hashtable HTData;
        public static string MobileDataPath;
        public static string TowerDataPath;
        /// <summary>
        /// These flags start false each time the type is loaded.
        /// </summary>
        public static bool MFLAG = false;
        public static bool IsStep1Completed = false;
        public static bool isCDRGoRepeat = false;        
        public static DataTable Step1CompletedTable;
        public static DataTable tempnewdt;
        /// <summary>
        /// Unlike the other tables, this one starts as an empty DataTable, so its Rows can be read
        /// before anything assigns it.
        /// </summary>
        public static DataTable RoamingPopupDT = new DataTable();
        public static String FileFullPath;
    }
    class CircleList
    {
        public String circlecode { get; set; }
        public String circlename { get; set; }

        /// <summary>
        /// Returning the name lets controls that display items through ToString show the circle
        /// name instead of the type name.
        /// </summary>
        public override string ToString()
        {
            return circlename;
        }
    }

}
