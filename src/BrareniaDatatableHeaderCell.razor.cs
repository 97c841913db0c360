/*
 * Renders one header cell of the generic data table, adding a valueless sortable attribute when
 * its column is sortable. After the first render it loads the shared script module, then registers
 * with script through initBrareniaDataTableHeaderRow. Script calls OnSort with a direction, which
 * is wrapped together with this cell's column and sent to SortEventHandler.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MireVel;

public class BrareniaDatatableHeaderCell<TTableItem> : ComponentBase, IDisposable
{
    //Parameters
    [Parameter]
    public string Id { get; set; } = Guid.NewGuid().ToString();

    [Parameter]
    public cBrareniaDatatableColumn<TTableItem> Item { get; set; }

    [Parameter]
    public EventCallback<DataTableSortEventArgs<TTableItem>> SortEventHandler { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Item must be set before rendering. The two branches use separate sequence numbers, so a
        // cell that switches between sortable and not sortable is rebuilt rather than patched.
        if (Item.Sortable)
        {
            builder.OpenElement(0, "brarenia-datatable-header-cell");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "sortable");
            builder.AddContent(3, Item.label);
            builder.CloseElement();
            return;
        }

        builder.OpenElement(4, "brarenia-datatable-header-cell");
        builder.AddAttribute(5, "id", Id);
        builder.AddContent(6, Item.label);
        builder.CloseElement();
    }

    private DotNetObjectReference<BrareniaDatatableHeaderCell<TTableItem>> dotNetHelper;
    public void Dispose() => dotNetHelper?.Dispose();
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await JsInteroptCreateJsScript.LoadJS(JSRuntime);

            // The reference lets script call OnSort with the chosen direction; it is released in Dispose.
            dotNetHelper = DotNetObjectReference.Create(this);
            // Once LoadJS has returned normally with a runtime, the shared flag is already set, so
            // this wait is skipped.
            if (!JsInteroptCreateJsScript.wasSet)
                await Task.Delay(1000);
            await JSRuntime.InvokeVoidAsync("initBrareniaDataTableHeaderRow", Id, dotNetHelper);
        }
    }

    [JSInvokable]
    public Task<bool> OnSort(string sortDirection)
    {
        SortEventHandler.InvokeAsync(new DataTableSortEventArgs<TTableItem>(sortDirection, Item));
        return Task.FromResult(true);
    }



    [Inject]
    IJSRuntime JSRuntime { get; set; }

}
