using System;
using System.ComponentModel;
using Android.Graphics;
using Android.Webkit;
using Java.Interop;
using SELRIREN.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(HBWebView), typeof(SELRIREN.Droid.Controls.HBWebViewRenderer))]

namespace SELRIREN.Droid.Controls
{
	/// <summary>
	/// The platform side of HBWebView: an Android WebView with JavaScript on that loads the element's
	/// Uri as a whole HTML document and fires the element's callbacks through its Invoke methods.
	/// </summary>
	public class HBWebViewRenderer : ViewRenderer<HBWebView, Android.Webkit.WebView>
	{
		/// <summary>The document's origin, so that its https scripts and styles load.</summary>
		const string BaseUrl = "https://happinessmeter.gov.ae/";

		/// <summary>The page's invokeCSharpAction(data), which hands data to the bridge below.</summary>
		const string JavascriptFunction = "function invokeCSharpAction(data){jsBridge.invokeAction(data);}";

		public HBWebViewRenderer(Android.Content.Context context) : base(context)
		{		}

		protected override void OnElementChanged(ElementChangedEventArgs<HBWebView> e)
		{
			base.OnElementChanged(e);

			if (Control == null)
			{
				var webView = new Android.Webkit.WebView(Context);
				webView.Settings.JavaScriptEnabled = true;
				webView.SetWebViewClient(new HBWebViewClient(this));
				SetNativeControl(webView);
			}
			if (e.OldElement != null)
			{
				Control.RemoveJavascriptInterface("jsBridge");
				e.OldElement.Cleanup();
			}
			if (e.NewElement != null)
			{
				Control.AddJavascriptInterface(new JSBridge(this), "jsBridge");
				Load();
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == HBWebView.UriProperty.PropertyName)
				Load();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Element?.Cleanup();
			base.Dispose(disposing);
		}

		void Load()
		{
			Control.LoadDataWithBaseURL(BaseUrl, Element.Uri ?? "", "text/html", "utf-8", null);
		}

		/// <summary>Reports the page's loading to the element and gives the page invokeCSharpAction.</summary>
		class HBWebViewClient : WebViewClient
		{
			readonly WeakReference<HBWebViewRenderer> _renderer;

			public HBWebViewClient(HBWebViewRenderer renderer)
			{
				_renderer = new WeakReference<HBWebViewRenderer>(renderer);
			}

			public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
			{
				base.OnPageStarted(view, url, favicon);
				if (_renderer.TryGetTarget(out var renderer))
					renderer.Element?.InvokeNavigating();
			}

			public override void OnPageFinished(Android.Webkit.WebView view, string url)
			{
				base.OnPageFinished(view, url);
				view.EvaluateJavascript(JavascriptFunction, null);
				if (_renderer.TryGetTarget(out var renderer))
					renderer.Element?.InvokeNavigated();
			}
		}

		/// <summary>The page's jsBridge: hands what the page sends to the element's JS callback.</summary>
		class JSBridge : Java.Lang.Object
		{
			readonly WeakReference<HBWebViewRenderer> _renderer;

			public JSBridge(HBWebViewRenderer renderer)
			{
				_renderer = new WeakReference<HBWebViewRenderer>(renderer);
			}

			[JavascriptInterface]
			[Export("invokeAction")]
			public void InvokeAction(string data)
			{
				if (_renderer.TryGetTarget(out var renderer))
					renderer.Element?.InvokeJSMethod(data);
			}
		}
	}
}
