/*
 * Required-field check: passes any value with a non-whitespace character, so null, empty and
 * all-space input fail.
 */
using SELRIREN.Validators.Contracts;

namespace SELRIREN.Validators.Implementations
{
    public class RequiredValidator : IValidator
    {
        public string Message { get; set; } = Resx.AppResources.ThisShouldBeRequiredText;

        public bool Check(string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
