/*
 * Builds the vision and mission page, setting its title bar and choosing an Arabic or default
 * image from the current multilingual culture.
 */
namespace SELRIREN.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class VisionMissionPage : global::Xamarin.Forms.ContentPage {

        public VisionMissionPage() {
            InitializeComponent();
            NavigationPage.SetTitleView(this, new SELRIREN.Controls.TitleView(Resx.AppResources.VisionAndMissionText));
            // Copies the plugin's current culture into the resource class, so later resource
            // lookups and the image choice below follow it.
            Resx.AppResources.Culture = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
            
            var HomePage = new HomePage();
            
            
            // This is a substring test, so a culture name such as "ar-SA" selects the Arabic PNG
            // and any other name, such as "en-US", falls through to the JPG.
            if (Resx.AppResources.Culture.Name.Contains("ar"))
            {
                ImgVisionMission.Source = "vision_mission_ar.png";
            }
            else
            {
                ImgVisionMission.Source = "vision_mission.jpg";
            }
        }
    }
}
