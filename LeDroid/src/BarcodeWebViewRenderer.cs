/*
 * Hosts a BarcodeWebView in an Android WebView and links page JavaScript with the Forms element in
 * both directions. When an element is attached, the renderer installs a client that injects an
 * invokeAction function after each page load, registers a JSBridge object under the name that
 * function calls, loads the element's Uri and gives the element a delegate for running script.
 * Calls from the page go from invokeAction to JSBridge, which reaches the renderer only through a
 * weak reference and forwards the data to the element. Detaching or disposing calls Cleanup on the
 * element.
 */
using Android.Content;
using Android.Webkit;

using Java.Interop;

using Le.Features.Log;
using Le.Pages.Views;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using WebView = Xamarin.Forms.WebView;

namespace Le.Droid
{
	public class BarcodeWebViewRenderer : WebViewRenderer
    {
        Context context;
        public BarcodeWebViewRenderer(Context context) : base(context)
        {
            this.context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            // The injected function forwards its argument to the object registered as JSBridge, so
            // this name must match the AddJavascriptInterface call below.
            const string JavascriptFunction = @"function invokeAction(data){window.JSBridge.invokeAction(data);}";

            if (e.OldElement != null)
            {
                Control?.RemoveJavascriptInterface("JSBridge");
                (e.OldElement as BarcodeWebView)?.Cleanup();
            }

            if (e.NewElement != null)
            {
                var baseWebView = e.NewElement as BarcodeWebView;
                if (baseWebView != null)
                {
                    // The client is set before LoadUrl, so the first page that finishes loading
                    // already gets the function injected.
                    Control?.SetWebViewClient(new JavascriptWebViewClient(this, $"javascript: {JavascriptFunction}"));
                    Control?.AddJavascriptInterface(new JSBridge(this), "JSBridge");
                    Control?.LoadUrl($"{(Element as BarcodeWebView).Uri}");
                    // After this assignment the element can run script without knowing the
                    // renderer.
                    baseWebView.ExecuteJs = ExecuteJs;
                    baseWebView.IsActivated = true;
                }
            }
            Control?.SetWebChromeClient(new WebChromeClient());
        }

        public void ExecuteJs(string js)
        {
            // Script runs by loading a javascript: URL, so no return value comes back to the
            // caller.
            Control?.LoadUrl("javascript:" + js);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                (Element as BarcodeWebView)?.Cleanup();
            }
            
            base.Dispose(disposing);
        }
    }
    //------------------------------------------------------------------------------------------------------------------

    public class JavascriptWebViewClient : FormsWebViewClient
    {
        string javascript;

        public JavascriptWebViewClient(BarcodeWebViewRenderer renderer, string javascript) : base(renderer)
        {
            this.javascript = javascript;
        }

        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);
            if (view != null)
            {
                view.EvaluateJavascript(javascript, null);
            }
        }
    }

    //------------------------------------------------------------------------------------------------------------------
   public class JSBridge : Java.Lang.Object
    {
        /// <summary>
        /// Weak because the WebView holds this bridge object; once the renderer is collected, calls
        /// from the page are dropped without error.
        /// </summary>
        readonly WeakReference<BarcodeWebViewRenderer> weakRenderer;
        public JSBridge(BarcodeWebViewRenderer barcodeRenderer)
        {
            weakRenderer = new WeakReference<BarcodeWebViewRenderer>(barcodeRenderer);
        }

        [Export("invokeAction")]
        [JavascriptInterface]
        public void InvokeAction(string data)
        {
            try
            {
                if (weakRenderer != null && weakRenderer.TryGetTarget(out BarcodeWebViewRenderer hybridRenderer))
                    (hybridRenderer?.Element as BarcodeWebView)?.InvokeAction(data);
            }
            catch (Exception ex)
            {
                Log.Error("Barcode", ex.Message, "BarcodeRenderer", 141);
            }
        }
    }
}
