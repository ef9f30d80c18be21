/*
 * Carries a mobile number and the device's id, model and OS, together with profile fields, all
 * held as strings: name, department, designation, email id, state and city, plus regfrom and
 * regid.
 */
namespace BasicApp.Models
{
    public class UserSave
    {
        public string mobile { get; set; }
        public string deviceID { get; set; }
        public string deviceModel { get; set; }
        public string deviceOS { get; set; }
        public string name { get; set; }
        public string department { get; set; }
        public string designation { get; set; }
        public string emailid { get; set; }
        public string state { get; set; }
        public string city { get; set; }
        public string regfrom { get; set; }
        public string regid { get; set; }

    }
}
