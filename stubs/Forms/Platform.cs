// Stand-in for Xamarin.Forms.Platform.Android (Android-only, not served here): only the members
// that this code base calls. Forms.Init gives the real Xamarin.Forms its platform services, so
// Application, DependencyService and MessagingCenter run for real, and registers the renderers
// and dependencies that the loaded assemblies export.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Fixed to Light in this stub, whatever the device's theme.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            /// <summary>
            /// Runs the action at once on the calling thread, whereas Android posts it to the main
            /// looper and returns before it runs.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => null;

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

            public string GetMD5Hash(string input) => GetHash(input);

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri)
            {
            }

            /// <summary>
            /// The timer never fires in this stub, whereas Xamarin.Forms calls the callback each
            /// interval until it returns false.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
            }

            public void QuitApplication()
            {
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        }
    }

    public static class RendererFactory
    {
        /// <summary>Creates the renderer registered for the element and joins the two, as the platform does when the element is shown</summary>
        public static WebViewRenderer CreateRendererWithContext(WebView element, Context context)
        {
            Type rendererType = Registrar.Registered.GetHandlerType(element.GetType());
            WebViewRenderer renderer = (WebViewRenderer)Activator.CreateInstance(rendererType, context);
            renderer.SetElement(element);
            return renderer;
        }
    }

    public class FormsAppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        /// <summary>
        /// Only sets Application.Current here, whereas the real method also builds and shows the
        /// application's main page.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class WebViewRenderer : Java.Lang.Object
    {
        private readonly Context context;

        public WebViewRenderer(Context context)
        {
            this.context = context;
        }

        public global::Android.Webkit.WebView Control { get; private set; }

        public WebView Element { get; private set; }

        /// <summary>Joins the renderer to an element, as the platform does when the element is shown</summary>
        public void SetElement(WebView element)
        {
            WebView oldElement = Element;
            Element = element;
            if (Control == null && element != null) Control = new global::Android.Webkit.WebView(context);
            OnElementChanged(new ElementChangedEventArgs<WebView>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
        }
    }

    public class FormsWebViewClient : global::Android.Webkit.WebViewClient
    {
        public FormsWebViewClient(WebViewRenderer renderer)
        {
        }
    }
}
