/*
 * Supplies the menu of tools that the app shows, grouped by category. It is built in memory and
 * never reads the database. Each call to GetSheetMenu builds the full list again, sorts it by Id,
 * and keeps the entries in the given category whose name contains the search text, ignoring case.
 * Entries with MenuType web carry a page address in MenuUrl to open. Entries with MenuType app
 * leave MenuUrl empty and stand for screens inside the app. The last entry sets neither MenuType
 * nor MenuUrl, so both keep the model's defaults.
 */
using System;
using SQLite;
using Xamarin.Forms;
using IxdaTro;
using System.Collections.Generic;
using System.Linq;
using IxdaTro.Model;


namespace IxdaTro.DB
{
    /// <summary>
    /// Holds no state that the menu depends on.
    /// </summary>
    public class DB_SheetMenu
    {

        readonly SQLiteAsyncConnection database;
        /// <summary>
        /// Has nothing to set up, since the list is written in code.
        /// </summary>
        public DB_SheetMenu()
        {

        }

        /// <summary>
        /// Category must match exactly, including case and punctuation such as "Mobile No." or "IP
        /// / Domain". The search text is compared as a substring after both sides are lowered, so
        /// an empty search returns the whole category. A null search throws when ToLower runs on it
        /// during ToList.
        /// </summary>
        public List<SheetMenu> GetSheetMenu(string Category, string search)
        {

            // The entries fall under five categories: Information, Mobile No., IP / Domain, Tower
            // and CDR. The CDR entries use Ids 21 to 31, 101 and 404, and the other categories use
            // Ids below 21.
            List<SheetMenu> LMenu = new List<SheetMenu>
            {
                
                new SheetMenu { Id=1,MenuType="web",MenuUrl="https://electoralsearch.in/",MenuCategory = "Information",MenuName="Voter ID Search",MenuIcon="summery.png",MenuDescription="All India Voter Search" },
                new SheetMenu { Id=2,MenuType="web",MenuUrl="https://myaadhaar.uidai.gov.in/verifyAadhaar", MenuCategory = "Information",MenuName="Aadhar Card Search",MenuIcon="corrected.png",MenuDescription="Verify an Aadhaar Number - UIDAI" },
                new SheetMenu { Id=3,MenuType="web",MenuUrl="https://indiapincodes.net/", MenuCategory = "Information",MenuName="Pin Code Search",MenuIcon="maxall.png",MenuDescription="All India Pincode Data Search" },
                new SheetMenu { Id=4,MenuType="web",MenuUrl="https://tis.nhai.gov.in/map1.htm", MenuCategory = "Information",MenuName="Toll Information",MenuIcon="maxlocation.png",MenuDescription="Toll Information System -NHAI" },
                new SheetMenu { Id=5,MenuType="web",MenuUrl="https://vahan.nic.in/nrservices/faces/user/citizen/searchstatus.xhtml", MenuCategory = "Information",MenuName="Vehicle Information",MenuIcon="maxcirclecall.png",MenuDescription="Vahan Search -  Ministry of Road Transport & Highways" },
                new SheetMenu { Id=5,MenuType="web",MenuUrl="https://parivahan.gov.in/rcdlstatus/?pur_cd=101", MenuCategory = "Information",MenuName="Driving Licence Information",MenuIcon="roamingcalls.png",MenuDescription="Know  Driving Licence Status" },
                new SheetMenu { Id=6,MenuType="app",MenuUrl="",MenuCategory = "Mobile No.",MenuName="True Caller",MenuIcon="dailyfirstlastcall.png",MenuDescription="Search Detail in TrueCaller" },
                new SheetMenu { Id=7,MenuType="app",MenuUrl="",MenuCategory = "Mobile No.",MenuName="MSC Search",MenuIcon="maxduration.png",MenuDescription="Search ALl India Mobile Switching Center (MSC) Code" },
                new SheetMenu { Id=8,MenuCategory = "Mobile No.",MenuType="web",MenuUrl="https://rajasthanpuc.in/ReportingUser/Scgr1.aspx",MenuName="Vehicle Mobile No - Rajasthan",MenuIcon="maximei.png",MenuDescription="Vehicle Mobile No - Rajasthan" },
                new SheetMenu { Id=9,MenuCategory = "Mobile No.",MenuType="web",MenuUrl="http://etc.karnataka.gov.in/ReportingUser/Scgr1.aspx",MenuName="Vehicle Mobile No - Karnataka",MenuIcon="maximei.png",MenuDescription="Vehicle Mobile No - Karnataka" },
                new SheetMenu { Id=10,MenuType="web",MenuUrl="https://www.ding.com/topup",MenuCategory = "Mobile No.",MenuName="Port Enquiry",MenuIcon="dailyfirstlastlocation.png",MenuDescription="All India Mobile No. Port Enquiry" },
                new SheetMenu { Id=11,MenuType="web",MenuUrl="http://dndsearch.in/",MenuCategory = "Mobile No.",MenuName="DND Check",MenuIcon="roamingcalls.png",MenuDescription="All India Mobile No. DND Status" },
                new SheetMenu { Id=12 ,MenuCategory = "IP / Domain",MenuType="web",MenuUrl="https://ipinfo.io/", MenuName="IP Search",MenuIcon="googlelocationmap.png",MenuDescription="All World IP data Search " },
                new SheetMenu { Id=13,MenuCategory = "IP / Domain",MenuType="web",MenuUrl="https://who.is/", MenuName="Domain Who Is",MenuIcon="maxcirclecall.png",MenuDescription="Website Domain Details" },
                new SheetMenu { Id=14,MenuType="app",MenuUrl="",MenuCategory = "Tower",MenuName="Tower Search By Cell ID Code",MenuIcon="maxlocation.png",MenuDescription="All India Tower Data Search " },
                new SheetMenu { Id=15,MenuType="app",MenuUrl="",MenuCategory = "Tower",MenuName="Tower Search By CGI",MenuIcon="maxlocation.png",MenuDescription="All India Tower Data Search " },
                new SheetMenu { Id=16,MenuType="app",MenuUrl="",MenuCategory = "Tower",MenuName="MCC MNC Search",MenuIcon="dailyfirstlastcall.png",MenuDescription="All India MCC - MNC Code Search" },
                new SheetMenu { Id=21,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Summary",MenuIcon="summery.png",MenuDescription="Totals of the sheet by call type" },
                new SheetMenu { Id=22,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Corrected",MenuIcon="corrected.png",MenuDescription="Records with names, operators and tower addresses" },
                new SheetMenu { Id=23,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Max Call",MenuIcon="maxall.png",MenuDescription="Numbers by count of calls" },
                new SheetMenu { Id=24,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Max Circle Call",MenuIcon="maxcirclecall.png",MenuDescription="Calls by circle" },
                new SheetMenu { Id=25,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Daily First Last Call",MenuIcon="dailyfirstlastcall.png",MenuDescription="First and last call of each day" },
                new SheetMenu { Id=26,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Max Duration",MenuIcon="maxduration.png",MenuDescription="Numbers by total call duration" },
                new SheetMenu { Id=27,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Max IMEI",MenuIcon="maximei.png",MenuDescription="Handsets by count of calls" },
                new SheetMenu { Id=28,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Daily IMEIA Tracking",MenuIcon="maximei.png",MenuDescription="Handsets used each day" },
                new SheetMenu { Id=29,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Max Location",MenuIcon="maxlocation.png",MenuDescription="Towers by count of calls" },
                new SheetMenu { Id=30,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Daily First Last Location",MenuIcon="dailyfirstlastlocation.png",MenuDescription="First and last tower of each day" },
                new SheetMenu { Id=31,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Roaming Calls",MenuIcon="roamingcalls.png",MenuDescription="Calls made or taken while roaming" },
                new SheetMenu { Id=101,MenuType="app",MenuUrl="",MenuCategory = "CDR",MenuName="Google Location Map",MenuIcon="googlelocationmap.png",MenuDescription="Towers of the sheet on the map" },
                new SheetMenu { Id=404,MenuCategory = "CDR",MenuName="Filter / Search",MenuIcon="filtter.png",MenuDescription="Search Data by Date and other data" }
            };
           // The single & evaluates both tests for every entry. For example, Category "Tower" with
           // search "cgi" keeps only Id 15. The same category with search "search" keeps Ids 14,
           // 15 and 16, since "MCC MNC Search" contains it as well.
           return LMenu.OrderBy(a => a.Id).Where(i => i.MenuName.ToLower().Contains(search.ToLower()) & i.MenuCategory == Category).ToList();

        }
    }
}
