/*
 * Static helpers that forward alerts and action sheets to the application's current main page, so
 * code without a page reference can show dialogs.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SELRIREN.Views
{
    public class PopUp
    {
        public static Task DisplayAlert(string title, string message, string cancel)
        {
            return Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, cancel);
        }

        /// <summary>
        /// The task's result is true when the accept button is chosen and false when cancel is
        /// chosen.
        /// </summary>
        public static Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
        }

        /// <summary>
        /// The task's result is the text of the button the user picked.
        /// </summary>
        public static Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            return Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(title, cancel, destruction, buttons);
        }
    }
}
