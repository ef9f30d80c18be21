using IxdaTro.DB;
using IxdaTro.Model;
using IxdaTro.Util;
using Newtonsoft.Json;
using DORVILIX;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace IxdaTro.BL
{
    public class BL_TrueCallerData
    {
        public async Task TrueCallerSearchBulkAndSaveAsync(string searchdataids)
        {

            searchdataids = searchdataids.Replace("\r\n", ",").Replace(" ", "");

            searchdataids = STRTCryptorEngine.Encrypt(searchdataids);
            List<TrueCaller> flist = new List<TrueCaller>();
            string url = PublicVariables.AuthSiteDomain() + "type=TrueSearchsql";
            HttpClient client = new HttpClient();
            var result = await (await client.PostAsync(url, new StringContent(searchdataids, Encoding.UTF8, "application/text"))).Content.ReadAsStringAsync();

            result = STRTCryptorEngine.Decrypt(result);
            try
            {
                if (result != "")
                {
                    flist = JsonConvert.DeserializeObject<List<TrueCaller>>(result.Replace(@"\", ""));
                }
                DB_MobileData obj = new DB.DB_MobileData();
                await obj.SaveAllMobileDataBytrueCallerAsync(flist);

            }
            catch (Exception ex)
            {
            }
        }

        public async Task<List<TrueCaller>> TrueCallerSearch(string searchdataids)
        {

            searchdataids = searchdataids.Replace("\r\n", ",").Replace(" ", "");

            searchdataids = STRTCryptorEngine.Encrypt(searchdataids);
            List<TrueCaller> flist = new List<TrueCaller>();
            string url = PublicVariables.AuthSiteDomain() + "type=TrueSearchsql";
            HttpClient client = new HttpClient();
            var result = await (await client.PostAsync(url, new StringContent(searchdataids, Encoding.UTF8, "application/text"))).Content.ReadAsStringAsync();

            result = STRTCryptorEngine.Decrypt(result);
            try
            {
                if (result != "")
                {
                    flist = JsonConvert.DeserializeObject<List<TrueCaller>>(result.Replace(@"\", ""));
                }

            }
            catch (Exception ex)
            {
            }
            return flist;
        }

    }
}
