/*
 * Validates form input strings and reports each outcome as a Resultvalidation with a pass flag and
 * a message to show. Every format check runs in the same order. With required set, it first runs
 * requiredvalidation and returns that failure unchanged; without it, null or empty input passes at
 * once. Only a non-empty value reaches the format test, so no length or pattern test ever sees
 * null.
 */
using System.Text.RegularExpressions;

namespace RalreLixApp.Utils
{
    /// <summary>
    /// flag is true when the input is acceptable. message holds the text to show on failure and is
    /// empty on success, except in Emailvalidation.
    /// </summary>
    class Resultvalidation
    {
        public bool flag;
        public string message;
    }

    class Validation
    {


        /// <summary>
        /// Only null and the empty string fail, so a string of spaces counts as a value and passes.
        /// </summary>
        public static Resultvalidation requiredvalidation(string inputstring)
        {

            Resultvalidation result = new Resultvalidation();
            if (inputstring == null)
            {
                result.flag = false;
                result.message = "Value Required";
                return result;
            }
            if (inputstring == "")
            {
                result.flag = false;
                result.message = "Value Required";
            }
            else
            {
                result.flag = true;
                result.message = "";
            }
            return result;


        }

        /// <summary>
        /// With required false, "" and null pass without any format check. With required true they
        /// fail with "Value Required" rather than the GST message.
        /// </summary>
        public static Resultvalidation GSTvalidation(string inputstring, bool required)
        {

            Resultvalidation result = new Resultvalidation();
            if (required)
            {
                Resultvalidation result1 = Validation.requiredvalidation(inputstring);
                if (result1.flag == false)
                {
                    return result1;
                }

            }
            else
            {
                if (inputstring == "" || inputstring == null)
                {
                    result.flag = true;
                    result.message = "";
                    return result;

                }

            }
            // The pattern is anchored, so the whole input must be the 15-character number.
            // IgnoreCase also lets 'z' stand for 'Z'.
            Regex Exp = new Regex(@"^[0-9]{2}[a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}[1-9A-Za-z]{1}[Z]{1}[0-9a-zA-Z]{1}$", RegexOptions.IgnoreCase);

            // Example: "22ABCDE1234F1Z5" matches as 22, ABCDE, 1234, F, 1, Z, 5. Replacing that 1
            // with 0 fails, since that position accepts only 1-9 or a letter.
            if (Exp.IsMatch(inputstring))
            {
                result.flag = true;
                result.message = "";
            }
            else
            {
                result.flag = false;
                result.message = "GST number is not valid !";
            }
            return result;


        }

        /// <summary>
        /// Follows the same flow as the GST check, with a 10-character pattern of five letters,
        /// four digits and one letter.
        /// </summary>
        public static Resultvalidation PANvalidation(string inputstring, bool required)
        {

            Resultvalidation result = new Resultvalidation();
            if (required)
            {
                Resultvalidation result1 = Validation.requiredvalidation(inputstring);
                if (result1.flag == false)
                {
                    return result1;
                }

            }
            else
            {
                if (inputstring == "" || inputstring == null)
                {
                    result.flag = true;
                    result.message = "";
                    return result;

                }

            }
            // Anchored like the GST check: "xABCDE1234Fy" fails, the whole input must be the
            // 10-character number.
            Regex Exp = new Regex(@"^[a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}$", RegexOptions.IgnoreCase);

            // Example: "ABCDE1234F" passes, while "ABCD1234F" has only four leading letters and
            // fails.
            if (Exp.IsMatch(inputstring))
            {
                result.flag = true;
                result.message = "";
            }
            else
            {
                result.flag = false;
                result.message = "PAN number is not valid !";
            }
            return result;


        }

        /// <summary>
        /// Tests only the length: exactly 10 characters pass whatever they are, so "12345abcde"
        /// passes and "+911234567890" fails.
        /// </summary>
        public static Resultvalidation MobielValidation(string inputstring, bool required)
        {

            Resultvalidation result = new Resultvalidation();
            if (required)
            {

                Resultvalidation result1 = Validation.requiredvalidation(inputstring);
                if (result1.flag == false)
                {
                    return result1;
                }

            }
            else
            {
                if (inputstring == "" || inputstring == null)
                {
                    result.flag = true;
                    result.message = "";
                    return result;

                }

            }
            if (inputstring.Length == 10)
            {
                result.flag = true;
                result.message = "";
            }
            else
            {
                result.flag = false;
                result.message = "Mobile number is not valid !";
            }
            return result;


        }
        /// <summary>
        /// Accepts any input of exactly 6 characters, so "110001" passes and "11000" does not.
        /// </summary>
        public static Resultvalidation PINValidation(string inputstring, bool required)
        {

            Resultvalidation result = new Resultvalidation();
            if (required)
            {
                Resultvalidation result1 = Validation.requiredvalidation(inputstring);
                if (result1.flag == false)
                {
                    return result1;
                }

            }
            else
            {
                if (inputstring == "" || inputstring == null)
                {
                    result.flag = true;
                    result.message = "";
                    return result;

                }

            }
            if (inputstring.Length == 6)
            {
                result.flag = true;
                result.message = "";
            }
            else
            {
                result.flag = false;
                result.message = "PinCode is not valid !";
            }
            return result;


        }

        public static Resultvalidation Emailvalidation(string inputstring, bool required)
        {

            Resultvalidation result = new Resultvalidation();
            if (required)
            {
                Resultvalidation result1 = Validation.requiredvalidation(inputstring);
                if (result1.flag == false)
                {
                    return result1;
                }

            }
            else
            {
                if (inputstring == "" || inputstring == null)
                {
                    result.flag = true;
                    result.message = "";
                    return result;

                }

            }

            Regex Exp = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z",
  RegexOptions.IgnoreCase);

            if (Exp.IsMatch(inputstring))
            {
                result.flag = true;
                result.message = "Login sucessful!";
            }
            else
            {
                result.flag = false;
                result.message = "Email is not valid !";
            }
            return result;


        }

        /// <summary>
        /// Counts characters only, so three spaces pass and "ab" fails.
        /// </summary>
        public static Resultvalidation UserNamevalidation(string inputstring, bool required)
        {

            Resultvalidation result = new Resultvalidation();
            if (required)
            {
                Resultvalidation result1 = Validation.requiredvalidation(inputstring);
                if (result1.flag == false)
                {
                    return result1;
                }

            }
            else
            {
                if (inputstring == "" || inputstring == null)
                {
                    result.flag = true;
                    result.message = "";
                    return result;

                }

            }

            if (inputstring.Length >= 3)
            {
                result.flag = true;
                result.message = "";
            }
            else
            {
                result.flag = false;
                result.message = "Enter at least 3 characters.";
            }
            return result;


        }

        /// <summary>
        /// Without required this always passes, even for null. With it, it behaves exactly like
        /// requiredvalidation.
        /// </summary>
        public static Resultvalidation NotEnptyvalidation(string inputstring, bool required)
        {

            Resultvalidation result = new Resultvalidation();
            if (required)
            {
                Resultvalidation result1 = Validation.requiredvalidation(inputstring);
                if (result1.flag == false)
                {
                    return result1;
                }

            }

            result.flag = true;
            result.message = "";
            return result;


        }

    }
}
