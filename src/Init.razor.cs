using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace MireVel;

public static class Init
{
    /// <summary>
    /// The app's runtime, handed in before StartUp (a static is never injected).
    /// </summary>
    public static IJSRuntime JsRuntime { get; set; }
    /// <summary>
    /// Retries LoadJS until wasSet is true, giving up with false after 1000 attempts.
    /// </summary>
    public static async Task<bool> StartUp()
    {
        // Resets the flag so the loop always calls LoadJS at least once.
        JsInteroptCreateJsScript.wasSet = false;
        for (var i = 0; !JsInteroptCreateJsScript.wasSet; i++)
        {
            await JsInteroptCreateJsScript.LoadJS(JsRuntime);
            if (i == 1000)
                return false;
        }
        return JsInteroptCreateJsScript.wasSet;
    }
}

/// <summary>
/// JS management
/// </summary>
internal class JsInteroptCreateJsScript
{
    internal static bool wasSet = false;

    internal async static Task<bool> LoadJS(IJSRuntime jsRuntime)
    {
        if (jsRuntime == null)
            return false;
        if (!wasSet)
        {
            // Importing the module puts its functions on window, where the components call them.
            await jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/MireVel/MireVel.js");
            wasSet = true;
        }
        return wasSet;
    }
}
