/*
 * Renders a generic data table: a header row of header cells, then one row element per item with
 * one cell per column. When no columns are given, it renders a skeleton placeholder instead. Rows
 * come from Items or ItemsQueryable through GetData, which applies the last sort chosen in a
 * header cell; UpdateAsync stores the result in FilteredItems and queues a re-render. Parameter
 * changes and sort events both go through UpdateAsync, and clicking a row sets SelectedItem and
 * raises SelectedItemChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Diagnostics;
using System.Linq.Expressions;

namespace MireVel;

public class BrareniaDatatable<TTableItem> : ComponentBase
{
    #region Parameters

    [Parameter]
    public string Id { get; set; } = Guid.NewGuid().ToString();

    [Parameter]
    public int PageSize { get; set; } = 10;

    [Parameter]
    public int[] PageSizeList { get; set; } = new int[] { 10, 25, 50 };

    [Parameter]
    public bool Pagination { get; set; } = true;

    [Parameter]
    public bool PageSizeMenu { get; set; } = true;

    [Parameter]
    public bool Selectable { get; set; } = true;

    [Parameter]
    public string CssStyle { get; set; } = "";

    [Parameter]
    public TTableItem SelectedItem { get; set; }

    [Parameter]
    public EventCallback<TTableItem> SelectedItemChanged { get; set; }

    [Parameter]
    public IQueryable<TTableItem> ItemsQueryable { get; set; }
    
    /// <summary>
    /// Set only by UpdateAsync. BuildRenderTree reads it and renders no rows while it is null.
    /// </summary>
    public IEnumerable<TTableItem> FilteredItems { get; private set; }

    [Parameter]
    public IEnumerable<TTableItem> Items { get; set; }

    [Parameter]
    public cBrareniaDatatableColumn<TTableItem>[] Columns { get; set; }

    /// <summary>
    /// The last sort event from any header cell. It is kept across parameter updates, so each later
    /// GetData applies it again.
    /// </summary>
    private DataTableSortEventArgs<TTableItem> sortArgs;
    private async Task OnSortEvent(DataTableSortEventArgs<TTableItem> args)
    {
        sortArgs = args;
        await UpdateAsync().ConfigureAwait(false);
    }

    IEnumerable<TTableItem> GetData()
    {
        if (Items != null)
        {
            // Items takes precedence: when set, it replaces ItemsQueryable on every call, so each
            // sort starts from the order of Items.
            ItemsQueryable = Items.AsQueryable();
        }

        // Any direction other than "asc" or "desc" leaves the order unchanged. Sorting is applied
        // to ItemsQueryable, so with no Items it stacks on the previous sort; with neither set
        // there is nothing to sort yet.
        if (sortArgs != null && ItemsQueryable != null)
        {
            if (sortArgs.SortDirection == "asc")
            {
                // OrderBy receives the column's expression, not the compiled delegate, so a
                // queryable provider gets the expression tree to translate.
                ItemsQueryable = ItemsQueryable.OrderBy(sortArgs.Item.Field);
            }
            else if (sortArgs.SortDirection == "desc")
            {
                ItemsQueryable = ItemsQueryable.OrderByDescending(sortArgs.Item.Field);
            }
        }
        return ItemsQueryable;
    }
    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Columns == null || Columns.Length == 0)
        {
            // With no columns, no rows are rendered either, even when items are present.
            builder.AddMarkupContent(0, "<brarenia-datatable-skeleton rows=\"5\" cells=\"5\"></brarenia-datatable-skeleton>");
            return;
        }

        builder.OpenElement(1, "brarenia-datatable");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => Trace.WriteLine("DataTableOnClick " + e.Detail)));
        builder.AddAttribute(3, "id", Id);
        builder.AddAttribute(4, "pageSize", PageSize);
        builder.AddAttribute(5, "pagination", Pagination);
        builder.AddAttribute(6, "pageSizeMenu", PageSizeMenu);
        builder.AddAttribute(7, "selectable", Selectable);
        // This value is the literal string OnRowSelected, not a delegate. Row clicks are handled
        // by each row's own onclick below.
        builder.AddAttribute(8, "rowSelected", "OnRowSelected");
        builder.AddAttribute(9, "style", CssStyle);

        builder.OpenElement(10, "brarenia-datatable-header-row");
        foreach (var column in Columns)
        {
            builder.OpenComponent<BrareniaDatatableHeaderCell<TTableItem>>(11);
            builder.AddComponentParameter(12, "Item", column);
            builder.AddComponentParameter(13, "SortEventHandler", EventCallback.Factory.Create<DataTableSortEventArgs<TTableItem>>(this, OnSortEvent));
            builder.CloseComponent();
        }
        builder.CloseElement();

        if (FilteredItems != null)
        {
            foreach (var item in FilteredItems)
            {
                builder.OpenElement(14, "brarenia-datatable-row");
                // The lambda captures this loop's item, so each row's handler selects its own
                // item.
                builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e =>
                {
                    SelectedItem = item;
                    return SelectedItemChanged.InvokeAsync(SelectedItem);
                }));
                // Selection uses the default equality comparer. For a reference type without an
                // Equals override, only the same instance is marked selected.
                builder.AddAttribute(16, "selected", EqualityComparer<TTableItem>.Default.Equals(item, SelectedItem));
                foreach (var column in Columns)
                {
                    builder.OpenElement(17, "brarenia-datatable-cell");
                    builder.AddContent(18, CellValue(column, item));
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
        }
        builder.CloseElement();
    }

    protected override async Task OnParametersSetAsync()
    {
        await UpdateAsync().ConfigureAwait(false);      
    }

    public async Task UpdateAsync()
    { 
        FilteredItems = GetData();
        Refresh();
    }

    public void Refresh()
    {
        // InvokeAsync runs StateHasChanged on the renderer's dispatcher. Its task is not awaited,
        // so Refresh returns before the render happens.
        InvokeAsync(StateHasChanged);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await JsInteroptCreateJsScript.LoadJS(JSRuntime);
            if (!JsInteroptCreateJsScript.wasSet)
                await Task.Delay(1000);
        }
    }

    public string CellValue(cBrareniaDatatableColumn<TTableItem> col, TTableItem item)
    {
        // A null row or a column without a Field gives an empty cell. A NullReferenceException
        // inside the selector also gives empty text, for example x => x.Address.City when Address
        // is null.
        if (item == null || col.Field == null)
            return string.Empty;

        object? value = null;
        try
        {
            value = col.CompiledField.Invoke(item);
        }
        catch (NullReferenceException) { }

        return value != null ? value.ToString() : string.Empty;
    }

    #region Internal

    [Inject]
    IJSRuntime JSRuntime { get; set; }

    #endregion
}
