using IxdaTro.DB;
using IxdaTro.Interface;
using IxdaTro.Model;
using IxdaTro.Util;
using Newtonsoft.Json;
using DORVILIX;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace IxdaTro.BL
{
    class BL_MobileData
    {
        public async Task MobileDataSearchBulkAndSaveAsync(string searchdataids, string mdpath)
        {
            searchdataids = searchdataids.Replace("\r\n", ",").Replace(" ", "");
            string ids = "";
            foreach (string s in searchdataids.Split(','))
            {
                ids += "'" + s.Replace("'", "''") + "'" + ",";
            }
            ids = ids.Remove(ids.Length - 1, 1);
            List<MobileData> mobileDatalist = new List<MobileData>();
            foreach (string currFile in Directory.GetFiles(mdpath + "/"))
            {
                var dpath = Path.GetFileName(currFile);
                var sql = " SELECT Mobile, substr(Name || ' ' ||   [CareofName]  || ' ' || Address  || ' ' ||   City,0,480) as Mobileaddress from MobileData  where  Mobile in (" + ids + ")  ";
                SQLiteDataLayer obj = new SQLiteDataLayer();
                foreach (System.Data.DataRow dr in obj.ReturnDataTableMobileData(sql, Path.Combine(mdpath, dpath)).Rows)
                {
                    MobileData dt = new MobileData();
                    dt.Mobile = dr[0].ToString();
                    dt.Name = dr[1].ToString();
                    mobileDatalist.Add(dt);
                }
            }
            DB_MobileData obj1 = new DB_MobileData();
            if (mobileDatalist.Count > 0)
                await obj1.SaveAllMobileDataAsync(mobileDatalist);

        }

        public async Task<List<MobileData>> MobileDataSearch(string searchdataids,string [] fileslist , string dpath)
        {
            searchdataids = searchdataids.Replace("\r\n", ",").Replace(" ", "");
            string ids = "";
            foreach (string s in searchdataids.Split(','))
            {
                ids += "'" + s.Replace("'", "''") + "'" + ",";
            }
            ids = ids.Remove(ids.Length - 1, 1);
            List<MobileData> mobileDatalist = new List<MobileData>();
            foreach (string currFile in fileslist)
            {
                var sql = " SELECT Mobile, substr(Name || ' ' ||   [CareofName]  || ' ' || Address  || ' ' ||   City,0,480) as Mobileaddress from MobileData  where  Mobile in (" + ids + ")  ";
                SQLiteDataLayer obj = new SQLiteDataLayer();
                foreach (System.Data.DataRow dr in obj.ReturnDataTableMobileData(sql,dpath +"/"+ Path.GetFileName(currFile)).Rows)
                {
                    MobileData dt = new MobileData();
                    dt.Mobile = dr[0].ToString();
                    dt.Name = dr[1].ToString();
                    mobileDatalist.Add(dt);
                }
            }

            return mobileDatalist;
        }
        public async Task<List<MobileData>> MobileDataSearchAllData(string searchdataids, string[] fileslist, string dpath)
        {
            searchdataids = searchdataids.Replace("\r\n", ",").Replace(" ", "");
            string ids = "";
            foreach (string s in searchdataids.Split(','))
            {
                ids += "'" + s.Replace("'", "''") + "'" + ",";
            }
            ids = ids.Remove(ids.Length - 1, 1);
            List<MobileData> mobileDatalist = new List<MobileData>();
            foreach (string currFile in fileslist)
            {
                var sql = " SELECT * from MobileData  where  Mobile in (" + ids + ")  ";
                SQLiteDataLayer obj = new SQLiteDataLayer();
                foreach (System.Data.DataRow dr in obj.ReturnDataTableMobileData(sql, dpath + "/" + Path.GetFileName(currFile)).Rows)
                {
                    MobileData dt = new MobileData();
                    dt.Mobile = dr["Mobile"].ToString();
                    dt.Name = dr["Name"].ToString();
                    dt.CareofName =  dr["CareofName"].ToString();
                    dt.Address =  dr["Address"].ToString();
                    dt.DAC= dr["DAC"].ToString();
                    dt.City = dr["City"].ToString();
                    dt.Operator = dr["operator"].ToString();
                    dt.City = dr["City"].ToString();
                    dt.AlternateNo =  dr["AlternateNo"].ToString();
                    dt.IDAddressProff = dr["IDAddressProff"].ToString();
                   dt.IDAddressProffValue = dr["IDAddressProffValue"].ToString();
                    dt.PhotoAddressProff = dr["PhotoAddressProff"].ToString();
                   dt.PhotoAddressProffValue = dr["PhotoAddressProffValue"].ToString();
                
                    mobileDatalist.Add(dt);
                }
            }

            return mobileDatalist;
        }

    }
}
