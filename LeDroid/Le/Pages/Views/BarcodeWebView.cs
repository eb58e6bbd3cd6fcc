using System;
using Xamarin.Forms;

namespace Le.Pages.Views
{
    /// <summary>
    /// Web view whose page reads barcodes and hands the data to the app
    /// </summary>
    public class BarcodeWebView : WebView
    {
        private Action<string> action;

        public string Uri { get; set; }

        public Action<string> ExecuteJs { get; set; }

        public bool IsActivated { get; set; }

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void Cleanup()
        {
            action = null;
            IsActivated = false;
        }

        public void InvokeAction(string data)
        {
            action?.Invoke(data);
        }
    }
}
