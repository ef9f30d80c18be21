/*
 * Pairs a response string with a message string and nothing more.
 */
namespace BasicApp.Models
{
    public class UserMessage
    {
        public string response { get; set; }
        public string message { get; set; }


    }

}
