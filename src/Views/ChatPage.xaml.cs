/*
 * Shows the chat screen as a compiled XAML page bound to ChatViewModel through MvvmCross, with a
 * custom navigation-bar title view.
 */
using MvvmCross.Forms.Views;
using SELRIREN.Controls;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : MvxContentPage<ChatViewModel>
    {
        public ChatPage()
        {
            InitializeComponent();
            // The title text comes from localized resources.
            NavigationPage.SetTitleView(this, new TitleView(AppResources.ChatWithUsText));
        }
    }
}
