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
    class BL_IMEI
    {
        public static string Secondimei(string IMEIFull)
        {

            string masterimei = "";
            for (int i = 1; i <= 50; i++)
            {
                // Candidates are worked out on the whole number, so a carry past 999 or a borrow
                // below 0 reaches the digits before the last three, and leading zeros keep the
                // IMEI's length.
                string add = (Convert.ToInt64(IMEIFull) + i).ToString("D" + IMEIFull.Length);
                if (PassesTheLuhnCheck(add))
                {
                    masterimei = masterimei + System.Environment.NewLine + add;
                    break;
                }
            }

            for (int j = 1; j <= 50; j++)
            {
                string minus = (Convert.ToInt64(IMEIFull) - j).ToString("D" + IMEIFull.Length);

                if (PassesTheLuhnCheck(minus))
                {
                    masterimei = masterimei + System.Environment.NewLine + minus;
                    break;
                }

            }

            return "IMEI:  " + IMEIFull + System.Environment.NewLine + "Possible IMEI's" + System.Environment.NewLine + masterimei;
        }
        public static string Secondimeisamsung(string IMEIFull)
        {

            string IMEI = IMEIFull.Substring(IMEIFull.Length - 3);
            IMEI = IMEI.Substring(0, 2) + "0";
            string Start = IMEIFull.Substring(0, 5) + (Convert.ToInt32(IMEIFull.Substring(5, 1)) - 1).ToString() + IMEIFull.Substring(6, IMEIFull.Length - 9);
            if (Start.Contains("-1"))
            {
                Start = Start.Replace("-1", "9");
            }
            string End = IMEIFull.Substring(0, 5) + (Convert.ToInt32(IMEIFull.Substring(5, 1)) + 1).ToString() + IMEIFull.Substring(6, IMEIFull.Length - 9);
            string masterimei = "";
            for (int i = 1; i <= 50; i++)
            {
                string add = Start + (Convert.ToInt32(IMEI) + i).ToString("000");
                if (PassesTheLuhnCheck(add))
                {
                    masterimei = masterimei + System.Environment.NewLine + add;
                    break;
                }
            }

            for (int j = 1; j <= 50; j++)
            {
                string minus = End + (Convert.ToInt32(IMEI) + j).ToString("000");

                if (PassesTheLuhnCheck(minus))
                {
                    masterimei = masterimei + System.Environment.NewLine + minus;
                    break;
                }

            }

            return "Possible IMEI's For Samsung" + System.Environment.NewLine + masterimei;
        }
        public static bool PassesTheLuhnCheck(string Number)
        {
            int Sum = 0;
            bool Alternate = false;
            char[] Digits = Number.ToCharArray();

            for (int i = Digits.Length - 1; i >= 0; i--)
            {
                int n = (int)Char.GetNumericValue(Digits[i]);

                if (Alternate)
                {
                    n *= 2;

                    if (n > 9)
                    {
                        n -= 9;
                    }
                }

                Sum += n;
                Alternate = !Alternate;
            }

            return (Sum % 10 == 0);
        }

        private static int LuhnChecksum(string input)
        {
            var parity = input.Length % 2; // reverse even <-> odd, to avoid checking length

            var s = 0;
            for (var i = input.Length - 1; i >= 0; i--)
            {
                int k = int.Parse(input[i].ToString());
                if (i % 2 == parity) k *= 2;
                if (k > 9) k -= 9;

                s += k;
            }

            return s % 10;
        }

        // The Luhn check works for any arbitrary many-digit number
        // Can also work with all-zeros as a solution for empty input
        public static int LuhnCalculateLastDigit(string input)
        {
            var checksum = LuhnChecksum(input + "0");
            if (checksum != 0)
            {
                return 10 - checksum;
            }
            else
            {
                return 0;
            }
        }



        public async Task IMEIHandsetSearchBulkAndSaveAsync(string searchdataids)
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

        public async Task<List<IMEIHandset>> IMEIHandsetSearch(string searchdataids)
        {

            searchdataids = searchdataids.Replace("\r\n", ",").Replace(" ", "");

            searchdataids = STRTCryptorEngine.Encrypt(searchdataids);
            List<IMEIHandset> flist = new List<IMEIHandset>();
            string url = PublicVariables.AuthSiteDomain() + "type=IMEISearch";
            HttpClient client = new HttpClient();
            var result = await (await client.PostAsync(url, new StringContent(searchdataids, Encoding.UTF8, "application/text"))).Content.ReadAsStringAsync();

            result = STRTCryptorEngine.Decrypt(result);
            try
            {
                if (result != "")
                {
                    flist = JsonConvert.DeserializeObject<List<IMEIHandset>>(result.Replace(@"\", ""));
                }

            }
            catch (Exception ex)
            {
            }
            return flist;
        }





    }
}
