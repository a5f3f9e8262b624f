/*
 * Registers the main window as one instance shared across the container.
 */
using Microsoft.Extensions.DependencyInjection;

namespace QManagement.Extensions
{
    public static class WindowExtensions
    {
        public static IServiceCollection AddWpfWindows(this IServiceCollection services)
        {
            return services.AddSingleton<MainWindow>();
        }
    }
}
