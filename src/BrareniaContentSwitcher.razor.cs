/*
 * Renders a brarenia-content-switcher element with one child item element per entry of
 * ContentSwitcherItems, marking items selected or disabled through valueless attributes. After the
 * first render it registers with script through initBrareniaContentSwitcher, passing its Id and a
 * .NET reference. Script reports a choice by calling OnContentSwitcherSelected, which forwards the
 * item's value to ContentSwitcherSelected. Dispose releases the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MireVel;

public class BrareniaContentSwitcher : ComponentBase, IDisposable
{
    //Parameters
    [Parameter]
    public string Id { get; set; } = Guid.NewGuid().ToString();

    [Parameter]
    public List<BrareniaContentSwitcherItem> ContentSwitcherItems { get; set; }

    [Parameter]
    public EventCallback<object> ContentSwitcherSelected { get; set; }

    public class BrareniaContentSwitcherItem
    {
        public string Text { get; set; } = "";
        public object Value { get; set; }
        public bool Selected { get; set; } = false;
        public bool Disabled { get; set; } = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "brarenia-content-switcher");
        builder.AddAttribute(1, "id", Id);
        // ContentSwitcherItems has no default, so it must be set before the first render. A null
        // list throws here, while an empty list renders a switcher with no items.
        foreach (var item in ContentSwitcherItems)
        {
            // Each flag combination uses its own block of sequence numbers: selected and disabled
            // 10-14, selected 2-5, disabled 6-9, neither 15-17. Because of this, Blazor's diff
            // treats an item whose flags change as a different element.
            if (item.Selected && item.Disabled)
            {
                builder.OpenElement(10, "brarenia-content-switcher-item");
                builder.AddAttribute(11, "value", item.Value);
                builder.AddAttribute(12, "selected");
                builder.AddAttribute(13, "disabled");
                builder.AddContent(14, item.Text);
                builder.CloseElement();
            }
            else if (item.Selected)
            {
                builder.OpenElement(2, "brarenia-content-switcher-item");
                builder.AddAttribute(3, "value", item.Value);
                builder.AddAttribute(4, "selected");
                builder.AddContent(5, item.Text);
                builder.CloseElement();
            }
            else if (item.Disabled)
            {
                builder.OpenElement(6, "brarenia-content-switcher-item");
                builder.AddAttribute(7, "value", item.Value);
                builder.AddAttribute(8, "disabled");
                builder.AddContent(9, item.Text);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(15, "brarenia-content-switcher-item");
                builder.AddAttribute(16, "value", item.Value);
                builder.AddContent(17, item.Text);
                builder.CloseElement();
            }
        }
        builder.CloseElement();
    }

    [JSInvokable]
    public Task<bool> OnContentSwitcherSelected(int? index, object value)
    {
        // A null index is ignored. Otherwise the value sent by script is raised as it is, without
        // matching it against the list, and true is returned without awaiting the handler.
        if (index != null)
            ContentSwitcherSelected.InvokeAsync(value);
        return Task.FromResult(true);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            dotNetHelper = DotNetObjectReference.Create(this);
            if (!JsInteroptCreateJsScript.wasSet)
                await Task.Delay(1000);
            await JSRuntime.InvokeVoidAsync("initBrareniaContentSwitcher", Id, dotNetHelper);
        }
    }

    #region Internal

    private DotNetObjectReference<BrareniaContentSwitcher> dotNetHelper;
    public void Dispose() => dotNetHelper?.Dispose();

    [Inject]
    IJSRuntime JSRuntime { get; set; }

    #endregion

}
