/*
 * XAML markup extension that turns its Text key into a string from the platform's AppResources
 * resource set, looked up in the culture reported by CrossMultilingual. The resource name is
 * chosen on each call from Device.RuntimePlatform: iOS uses the iOS name, and any other platform
 * uses the Droid one.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Resx
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        /// <summary>
        /// Static, so it is shared by all instances and rewritten on every ProvideValue call.
        /// </summary>
        private static string ResourceId;

        public string Text { get; set; }

        public object ProvideValue (IServiceProvider serviceProvider)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                ResourceId = "SELRIREN.iOS.Resx.AppResources";
            }
            else
            {
                ResourceId = "SELRIREN.Droid.Resx.AppResources";
            }

            // A new ResourceManager is built inside each call, and only when Value is first read
            // below.
            var resMgr = new Lazy<ResourceManager> (() => new ResourceManager (ResourceId, typeof (TranslateExtension).GetTypeInfo ().Assembly));

			// A null key yields an empty string before any resource set is loaded.
			if (Text == null)
                return "";
			
			CultureInfo ci = CrossMultilingual.Current.CurrentCultureInfo;

            var translation = resMgr.Value.GetString (Text, ci);
            if (translation == null) {
				translation = Text; // returns the key, which GETS DISPLAYED TO THE USER
            }


            return translation;
        }
    }
}
