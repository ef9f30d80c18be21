using IxdaTro.DB;
using IxdaTro.Model;
using IxdaTro.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace IxdaTro.BL
{
    public class BL_TowerData
    {
        public async Task TowerSearchBulkAndSaveAsync(string searchdataids)
        {

            searchdataids = searchdataids.Replace("\r\n", ",").Replace(" ", "");

            searchdataids = STRTCryptorEngine.Encrypt(searchdataids);
            List<TowerData> flist = new List<TowerData>();
            string url = PublicVariables.AuthSiteDomain() + "type=ToweDataBulkSTRT";
            HttpClient client = new HttpClient();
            var result = await (await client.PostAsync(url, new StringContent(searchdataids, Encoding.UTF8, "application/text"))).Content.ReadAsStringAsync();

            result = STRTCryptorEngine.Decrypt(result);
            try
            {
                if (result != "")
                {
                    flist = JsonConvert.DeserializeObject<List<TowerData>>(result.Replace(@"\", ""));
                }
                DB_TowerData obj = new DB.DB_TowerData();
                await obj.SaveAllTowerDataAsync(flist);

            }
            catch (Exception ex)
            {
            }
        }
        public async Task<List<TowerData>> TowerSearchbyCGI(string searchdataids)
        {

            searchdataids = searchdataids.Replace("\r\n", ",").Replace(" ", "");

            searchdataids = STRTCryptorEngine.Encrypt(searchdataids);
            List<TowerData> flist = new List<TowerData>();
            string url = PublicVariables.AuthSiteDomain() + "type=ToweDataBulkSTRT";
            HttpClient client = new HttpClient();
            var result = await (await client.PostAsync(url, new StringContent(searchdataids, Encoding.UTF8, "application/text"))).Content.ReadAsStringAsync();

            result = STRTCryptorEngine.Decrypt(result);
            try
            {
                if (result != "")
                {
                    flist = JsonConvert.DeserializeObject<List<TowerData>>(result.Replace(@"\", ""));
                }

            }
            catch (Exception ex)
            {
            }
            return flist;
        }
        public async Task<List<TowerData>> TowerSearchByCellID(reqtowersearch reqtowersearch)
        {

            var searchdataids = JsonConvert.SerializeObject(reqtowersearch).Replace("null", "");
            List<TowerData> flist = new List<TowerData>();
            string url = PublicVariables.AuthSiteDomain() + "type=ToweDatasearch";
            HttpClient client = new HttpClient();
            var result = await (await client.PostAsync(url, new StringContent(searchdataids, Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();

            try
            {
                if (result != "")
                {
                    flist = JsonConvert.DeserializeObject<List<TowerData>>(result.Replace(@"\", ""));
                }

            }
            catch (Exception ex)
            {
            }
            return flist;
        }

    }
}
