/*
 * Hosts the example app. It registers Razor components with interactive server rendering and
 * serves the stubs folder, which sits one level above the content root, under /stubs. It then maps
 * the App component as the root.
 */
using Microsoft.Extensions.FileProviders;
using MireVel.Example.Components;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

var app = builder.Build();
// The stand-in Brarenia web components, served from stubs/ beside this project.
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.GetFullPath(Path.Combine(app.Environment.ContentRootPath, "..", "stubs"))),
    RequestPath = "/stubs"
});
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
