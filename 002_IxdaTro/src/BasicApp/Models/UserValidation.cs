/*
 * Pairs a mobile number with a device id, both held as strings.
 */
namespace BasicApp.Models
{
    public class UserValidation
    {
        public string mobile { get; set; }
        public string deviceID { get; set; }

    }

}
