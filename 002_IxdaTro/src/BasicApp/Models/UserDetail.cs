/*
 * Carries one user's profile as strings: registration number, name, designation, department,
 * mobile, email, state, city, user id and password, plus the device's id, model and OS, a regfrom
 * value and an expiry date.
 */
namespace BasicApp.Models
{
    public class UserDetail
    {
        public string RegistrationNo { get; set; }
        public string Name { get; set; }
        public string Designation { get; set; }
        public string Department { get; set; }
        public string Mobile { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        public string Deviceid { get; set; }
        public string State { get; set; }
        public string EmailId { get; set; }
        public string City { get; set; }
        public string regfrom { get; set; }
        public string deviceModel { get; set; }
        public string deviceOS { get; set; }
        public string expirydate { get; set; }

    }
}
