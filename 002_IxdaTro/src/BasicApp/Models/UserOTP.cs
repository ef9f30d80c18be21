/*
 * Carries a mobile number with the device's id, model and OS.
 */
namespace BasicApp.Models
{
    public class UserOTP
    {
        public string mobile { get; set; }
        public string deviceID { get; set; }
        public string deviceModel { get; set; }
        public string deviceOS { get; set; }

    }
}
