/*
 * Builds and runs an interactive-server Blazor app that renders the App component and registers
 * the modal library's services.
 */
using com.evrivo.lib.modals.Extents;
using Example.Components;

var builder = WebApplication.CreateBuilder(args);

builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.RegisterModalServices();

var app = builder.Build();

app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Run();
