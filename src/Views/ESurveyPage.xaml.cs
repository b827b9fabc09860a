/*
 * Builds a survey form page whose pickers, suggestion box, participate button, loader and
 * per-option error labels are bound to the view model each time the page appears. The constructor
 * loads the XAML-defined controls and sets a localized title view. Bindings are rebuilt on every
 * appearance instead of once in the constructor.
 */
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Views;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESurveyPage : MvxContentPage<HappinessSurveyViewModel>
    {
        /// <summary>
        /// Binding The View
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing first keeps repeated appearances from stacking duplicate bindings on the
            // same controls.
            this.ClearAllBindings();
            var bindingSet = this.CreateBindingSet<ESurveyPage, HappinessSurveyViewModel>();
            bindingSet.Bind(Option1).For(v => v.SelectedItem).To(vm => vm.Option1);
            bindingSet.Bind(Option2).For(v => v.SelectedItem).To(vm => vm.Option2);
            bindingSet.Bind(Option3).For(v => v.SelectedItem).To(vm => vm.Option3);
            bindingSet.Bind(Option4).For(v => v.SelectedItem).To(vm => vm.Option4);
            bindingSet.Bind(Option5).For(v => v.SelectedItem).To(vm => vm.Option5);
            bindingSet.Bind(BtnParticipate).For(v => v.Command).To(vm => vm.ParticipateCommand);
            bindingSet.Bind(TxtSuggestion).For(v => v.Text).To(vm => vm.SuggestionText);
            bindingSet.Bind(Loader).For(v => v.IsVisible).To(vm => vm.IsLoading);

            //Error Messages
            bindingSet.Bind(Lbl_ErrorOption1).For(v => v.IsVisible).To(vm => vm.Option1).WithConversion("Translate", "InvisibiltyBasedOnString");
            bindingSet.Bind(Lbl_ErrorOption2).For(v => v.IsVisible).To(vm => vm.Option2).WithConversion("Translate", "InvisibiltyBasedOnString");
            bindingSet.Bind(Lbl_ErrorOption3).For(v => v.IsVisible).To(vm => vm.Option3).WithConversion("Translate", "InvisibiltyBasedOnString");
            bindingSet.Bind(Lbl_ErrorOption4).For(v => v.IsVisible).To(vm => vm.Option4).WithConversion("Translate", "InvisibiltyBasedOnString");
            bindingSet.Bind(Lbl_ErrorOption5).For(v => v.IsVisible).To(vm => vm.Option5).WithConversion("Translate", "InvisibiltyBasedOnString");
            // None of the bindings above take effect until the set is applied.
            bindingSet.Apply();
        }

        /// <summary>
        /// Initialises the component.
        /// </summary>
        public ESurveyPage()
        {
            // Must run first, because the named controls bound in OnAppearing stay null until the
            // XAML is loaded.
            InitializeComponent();
            NavigationPage.SetTitleView(this, new Controls.TitleView(AppResources.ESurveyLabel));
        }
    }
}
