/*
 * Holds a response, a message and a list of user detail records.
 */
using System.Collections.Generic;

namespace BasicApp.Models
{
    public class UserDataWithMessage
    {
        public string response { get; set; }
        public string message { get; set; }
        public List<UserDetail> userDetails { get; set; }

    }

}
