/*
 * Carries the same mobile and device fields as UserOTP, plus an otp value.
 */
namespace BasicApp.Models
{
    public class UserOTPSubmit
    {
        public string mobile { get; set; }
        public string deviceID { get; set; }
        public string deviceModel { get; set; }
        public string deviceOS { get; set; }

        public string otp { get; set; }
    }

}
