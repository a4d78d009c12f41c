/*
 * Registers ModalService as a singleton, so every resolution of IModalService shares one instance.
 */
using com.evrivo.lib.modals.Abstractions.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace com.evrivo.lib.modals.Extents;

public static class ServiceCollectionExtent
{
    public static void RegisterModalServices(this IServiceCollection services)
    {
        services.AddSingleton<IModalService, ModalService>();
    }
}
