using Xamarin.Forms;

namespace SELRIREN.Validators.Contracts
{
    /// <summary>
    /// Shows a field's validation message, and takes it away once the field passes.
    /// </summary>
    public interface IErrorStyle
    {
        void ShowError(View view, string message);

        void RemoveError(View view);
    }
}
