/*
 * Runs JavaScript in the web view given to its constructor, calling page functions or removing the
 * action-bar element.
 */
using Microsoft.Web.WebView2.Wpf;
using QManagement.Contracts;

namespace QManagement
{
    public class SimpleScriptExecutions : IExecuteScript
    {
        private readonly WebView2 webView;

        public SimpleScriptExecutions(WebView2 webView)
        {
            this.webView = webView;
        }

        public async Task StartTelemetryWithInterval(int interval)
        {
            // The integer is concatenated into the call, so the page function receives a number
            // literal.
            await webView.ExecuteScriptAsync("startTelemetry(" + interval + ")");
        }

        public async Task UpdateTelemetryInterval(int interval)
        {
            await webView.ExecuteScriptAsync("updateTelemetryInterval(" + interval + ")");
        }

        public async Task RemoveActionBar()
        {
            // Optional chaining leaves pages without an action-bar element unchanged.
            await webView.ExecuteScriptAsync("document.getElementById('action-bar')?.remove()");
        }
    }
}
