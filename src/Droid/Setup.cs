/*
 * MvvmCross Android setup that ties CoreApp to the Forms App at start-up.
 */
using Android.Content;
using MvvmCross;
using MvvmCross.Forms.Platforms.Android.Core;
using MvvmCross.ViewModels;
using SELRIREN;


namespace SELRIREN.Droid
{
    public class Setup : MvxFormsAndroidSetup<CoreApp, App>
    {
        public Setup()
        {
           

        }
    }
}
