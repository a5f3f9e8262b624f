/*
 * Registers the terminal's services, all as singletons, and adds the JSON settings file as a
 * configuration source.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using QManagement.Contracts;
using QManagement.Services;
using QManagement.Services.PrinterStatusService;
using System.Net.Http;

namespace QManagement.Extensions
{
    public static class HostExtensions
    {
        public static IServiceCollection AddTerminalServices(this IServiceCollection services)
        {
            // One shared HttpClient serves every client here; the tests register their own
            // HttpClient after this call, and the container resolves the last registration.
            return services.AddSingleton<HttpClient>()
                .AddSingleton<IDisplayClient, DisplayClient>()
                .AddSingleton<ITerminalConfigurationProvider, TerminalConfigurationProvider>()
                .AddSingleton<IPrinterStatusHandler, PrinterStatusHandler>()
                .AddSingleton<IPrinterStatusScanner, PrinterStatusScanner>()
                .AddSingleton<IWebView2CallbackHandler, WebView2CallbackHandler>();
        }

        public static IServiceCollection AddBackgroundServices(this IServiceCollection services)
        {
            return services.AddSingleton<IDisplaysBackgroundService, DisplaysBackgroundService>();
        }

        public static IConfigurationBuilder AddFileConfiguration(this IConfigurationBuilder configurationBuilder, string? filePath = null)
        {
            // Optional, so a missing file gives empty settings rather than an error;
            // reloadOnChange lets TerminalConfigurationProvider raise its update event when the
            // file is edited.
            return configurationBuilder.AddJsonFile(filePath ?? Globals.ConfigFilePath, optional: true, reloadOnChange: true);
        }
    }
}
