using SELRIREN.Validators.Contracts;
using System.Text.RegularExpressions;

namespace SELRIREN.Validators.Implementations
{
    public class FormatValidator : IValidator
    {
        public string Message { get; set; } = Resx.AppResources.InvalidFormatText;

        public string Format { get; set; }

        public string Type { get; set; }


        public bool Check(string value)
        {

            // A null or empty value fails this check.
            if (!string.IsNullOrEmpty(value))
            {
                // Any Type containing "Email" replaces Format, so a Format set by the caller is
                // ignored; the e-mail pattern takes letters in either case. Without a Type, Format
                // is used as set.
                if (Type != null && Type.Contains("Email"))
                {
                    Format = @"(?i)\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
                }
                // Without anchors in Format, IsMatch succeeds on a match anywhere in the value.
                Regex regex = new Regex(Format);
                return regex.IsMatch(value);
            }
            else
                return false;
        }
    }
}
