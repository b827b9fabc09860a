/*
 * Builds a page whose five social media icons each react to a tap by playing a short bounce
 * animation and then opening an outside web page. The constructor does all the wiring. It loads
 * the layout, sets a custom title view, and then gives each named icon its own tap recognizer.
 * Every recognizer's command runs the same sequence: animate, wait, open the address.
 */
using System;
using MvvmCross.Forms.Views;
using SELRIREN.Controls;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace SELRIREN.Views
{
    public partial class SocialMediaPage : MvxContentPage<SocialMediaViewModel>
    {
        public SocialMediaPage()
        {
            // Must run first because it creates the named icons that the recognizers below are
            // attached to.
            InitializeComponent();
            NavigationPage.SetTitleView(this, new TitleView(AppResources.SocialMediaText));
            OpenFacebook.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(
                    async () => {
                        // Scale jumps to 0.5 and springs back to 1, so the tapped icon visibly
                        // shrinks and bounces back to full size.
                        Animation animation1 = new Animation(d => OpenFacebook.Scale = d, 0.5, 1, Easing.SpringOut);
                        // Runs at one frame per 16 ms for 250 ms under the name "Loop". The null
                        // arguments pass no extra easing, finished callback or repeat check.
                        animation1.Commit(OpenFacebook, "Loop", 16, 250, null, null, null);
                        // Waiting the animation's full 250 ms lets the bounce finish before the
                        // address is opened.
                        await Task.Delay(250);

                        // Device.OpenUri hands the address to the platform, which opens it in a
                        // browser or a matching app.
                        Device.OpenUri(new Uri(@"https://www.facebook.com/ExampleCouncil/"));
                    }                    
                    )
            });
            // The remaining handlers repeat the sequence above, changing only the icon and the
            // address.
            OpenTwitter.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(
                    async () => {
                        Animation animation1 = new Animation(d => OpenTwitter.Scale = d, 0.5, 1, Easing.SpringOut);
                        animation1.Commit(OpenTwitter, "Loop", 16, 250, null, null, null);
                        await Task.Delay(250);

                        Device.OpenUri(new Uri(@"https://twitter.com/ExampleCouncil"));
                    }                    
                    )
            });
            OpenInstagram.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(
                    async () => {
                        Animation animation1 = new Animation(d => OpenInstagram.Scale = d, 0.5, 1, Easing.SpringOut);
                        animation1.Commit(OpenInstagram, "Loop", 16, 250, null, null, null);
                        await Task.Delay(250);

                        Device.OpenUri(new Uri(@"https://www.instagram.com/examplecouncil/"));
                    }                    
                    )
            });
            OpenLinkedIn.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(
                    async () => {
                        Animation animation1 = new Animation(d => OpenLinkedIn.Scale = d, 0.5, 1, Easing.SpringOut);
                        animation1.Commit(OpenLinkedIn, "Loop", 16, 250, null, null, null);
                        await Task.Delay(250);

                       Device.OpenUri(new Uri(@"https://www.linkedin.com/company/example-council"));
                    }
                    )
            });
            OpenYoutube.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(
                    async () => {

                        Animation animation1 = new Animation(d => OpenYoutube.Scale = d, 0.5, 1, Easing.SpringOut);
                        animation1.Commit(OpenYoutube, "Loop", 16, 250, null, null, null);
                        await Task.Delay(250);

                        Device.OpenUri(new Uri(@"https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID"));
                    }                    
                    )
            });
        }
    }
}
