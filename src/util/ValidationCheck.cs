/*
 * Validates form input: one check warns and focuses an empty text box, the other tests a 13-digit
 * string against a weighted mod-11 check digit.
 */
namespace CAD.util
{
    using System;
    using System.Windows.Forms;

    internal class ValidationCheck
    {
        public static bool RequiredCheck(TextBox obj, string msg)
        {
            // Only an exactly empty string fails; text made of spaces passes.
            if (obj.Text == "")
            {
                MessageBox.Show(msg);
                obj.Focus();
                return false;
            }
            return true;
        }

        public static bool IsAvailableRRN(string RRN)
        {
            RRN = RRN.Replace(" ", "");
            RRN = RRN.Replace("-", "");
            if (RRN.Length != 13)
            {
                return false;
            }
            int sum = 0;
            int index = 0;
            while (true)
            {
                if (index >= (RRN.Length - 1))
                {
                    // The check digit is (11 - sum % 11) % 10, so a remainder of 1 gives 0 and a
                    // remainder of 0 gives 1.
                    if (((11 - (sum % 11)) % 10).ToString() != RRN[RRN.Length - 1].ToString())
                    {
                        return false;
                    }
                    break;
                }
                char digit = RRN[index];
                if (digit < '0' || digit > '9')
                {
                    return false;
                }
                if (index < RRN.Length)
                {
                    // Weights run 2 through 9 for positions 0 to 7, then restart at 2 for
                    // positions 8 to 11.
                    sum += int.Parse(digit.ToString()) * ((index % 8) + 2);
                }
                index++;
            }
            return true;
        }
    }
}
