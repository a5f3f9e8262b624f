using Microsoft.Web.WebView2.Core;
using System;
using System.Windows;

namespace QManagement
{
    /// <summary>
    /// Administrator sign-in: closes with DialogResult true once the administrator
    /// signed in on the server's page and was led away from it.
    /// </summary>
    public partial class LogInWindow : Window
    {
        private Uri? signInUri;

        public LogInWindow()
        {
            InitializeComponent();
        }

        private void NewWebView_NavigationCompleted(object? sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (!e.IsSuccess)
            {
                return;
            }

            // The first successful page is taken as the sign-in page.
            signInUri ??= newWebView.Source;

            // Any later successful page differs from it, so sign-in is done. Failed navigations
            // never count.
            if (newWebView.Source != signInUri)
            {
                DialogResult = true;
            }
        }
    }
}
