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
    public class BL_VoterData
    {
        public async Task< List<State>> AllState(string deviceid)
        {
            List<State> flist = new List<State>();

            string url = PublicVariables.AuthSiteDomain() + "type=statelist&deviceid=" + deviceid;
            HttpClient client = new HttpClient();
            var result = await (await client.GetAsync(url)).Content.ReadAsStringAsync();

         result = STRTCryptorEngine.Decrypt(result);
            try
            {
                if (result != "")
                {
                    flist = JsonConvert.DeserializeObject<List<State>>(result.Replace(@"\", ""));
                }

            }
            catch (Exception ex)
            {
            }
            return flist;
        }
        public async Task<List<District>> Alldistrict(string state)
        {
            List<District> flist = new List<District>();

            string url = PublicVariables.AuthSiteDomain() + "type=districtname&state=" + state;
            HttpClient client = new HttpClient();
            var result = await (await client.GetAsync(url)).Content.ReadAsStringAsync();

            result = STRTCryptorEngine.Decrypt(result);
            try
            {
                if (result != "")
                {
                    flist = JsonConvert.DeserializeObject<List<District>>(result.Replace(@"\", ""));
                }

            }
            catch (Exception ex)
            {
            }
            return flist;
        }
        public async Task<List<VoterData>> VoterSearch(VoterJsonModel vjm,string state)
        {
            var searchdataids = JsonConvert.SerializeObject(vjm).Replace("null", "");
            searchdataids = STRTCryptorEngine.Encrypt(searchdataids);

            List<VoterData> flist = new List<VoterData>();

            string url = PublicVariables.AuthSiteDomain() + "type=VotersearchName&state=" + state;
            HttpClient client = new HttpClient();
            client.Timeout = TimeSpan.FromMinutes(10);
            var result = await (await client.PostAsync(url, new StringContent(searchdataids, Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();

            result = STRTCryptorEngine.Decrypt(result);
            try
            {
                if (result != "")
                {
                    flist = JsonConvert.DeserializeObject<List<VoterData>>(result.Replace(@"\", ""));
                }

            }
            catch (Exception ex)
            {
            }
            return flist;
        }
        public async Task<List<VoterData>> VoterSearchFamily(VoterJsonModelFamily vjm, string state)
        {
            var searchdataids = JsonConvert.SerializeObject(vjm);
            searchdataids = STRTCryptorEngine.Encrypt(searchdataids);

            List<VoterData> flist = new List<VoterData>();

            string url = PublicVariables.AuthSiteDomain() + "type=VotersearchFamily&state=" + state;
            HttpClient client = new HttpClient();
            var result = await (await client.PostAsync(url, new StringContent(searchdataids, Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();

            result = STRTCryptorEngine.Decrypt(result);
            try
            {
                if (result != "")
                {
                    flist = JsonConvert.DeserializeObject<List<VoterData>>(result.Replace(@"\", ""));
                }

            }
            catch (Exception ex)
            {
            }
            return flist;
        }
        public async Task<List<VoterData>> VoterSearchFamilyPlot(VoterJsonModelFamilyPlot vjm, string state)
        {
            var searchdataids = JsonConvert.SerializeObject(vjm);
            searchdataids = STRTCryptorEngine.Encrypt(searchdataids);

            List<VoterData> flist = new List<VoterData>();

            string url = PublicVariables.AuthSiteDomain() + "type=VotersearchFamilyPlot&state=" + state;
            HttpClient client = new HttpClient();
            var result = await (await client.PostAsync(url, new StringContent(searchdataids, Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();

            result = STRTCryptorEngine.Decrypt(result);
            try
            {
                if (result != "")
                {
                    flist = JsonConvert.DeserializeObject<List<VoterData>>(result.Replace(@"\", ""));
                }

            }
            catch (Exception ex)
            {
            }
            return flist;
        }
    }
}
