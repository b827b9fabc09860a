/*
 * A view with a one-way bindable Uri and three optional callbacks: one taking a string payload and
 * two taking a navigation flag. Callers register each callback through its setter method, which
 * replaces any earlier one, and fire it through the matching Invoke method. Cleanup drops all
 * three, after which every Invoke call returns without doing anything.
 */
using System;
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class HBWebView : View
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(
           propertyName: "Uri",
           returnType: typeof(string),
           declaringType: typeof(HBWebView),
           defaultValue: default(string),
           defaultBindingMode: BindingMode.OneWay);
        private Action<string> _jsCallBack;
        private Action<bool> _navigating;
        private Action<bool> _navigated;
        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
        public void JSCallBack(Action<string> callback)
        {
            _jsCallBack = callback;
        }
        public void Navigating(Action<bool> callback)
        {
            _navigating = callback;
        }
        public void Navigated(Action<bool> callback)
        {
            _navigated = callback;
        }
        public void Cleanup()
        {
            _jsCallBack = null;
            _navigating = null;
            _navigated = null;
        }
        public void InvokeJSMethod(string data)
        {
            // A null payload is dropped just like a missing callback, so a registered handler is
            // never passed null.
            if (_jsCallBack == null || data == null)
                return;

            _jsCallBack.Invoke(data);

        }
        /// <summary>
        /// When no argument is given, the registered callback receives true; the same holds for
        /// InvokeNavigated.
        /// </summary>
        public void InvokeNavigating(bool isNavigating = true)
        {
            if (_navigating == null)
                return;
            _navigating.Invoke(isNavigating);
        }
        public void InvokeNavigated(bool isNavigated = true)
        {
            if (_navigated == null)
                return;
            _navigated.Invoke(isNavigated);
        }
    }
}
