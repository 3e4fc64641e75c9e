/*
 * Accepts any show code that is not the empty string, including null and whitespace.
 */
namespace BrameRo.Models
{
    public class ShowCodeHelper
    {
        public static bool CheckValidTextShowCode(string showCode)
        {
            if (showCode != "")
            {
                return true;
            }
            return false;
        }

        public ShowCodeHelper()
        {

        }
    }
}
