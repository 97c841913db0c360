// MireVel's own script: joins each brarenia-* element to its Blazor component through JS interop.
// JsInteroptCreateJsScript.LoadJS (called by Init.StartUp) imports this module, which puts the
// functions on window, where the components call them by name.
//
// The Brarenia elements' events it listens for, each a CustomEvent raised on the element:
//   close           brarenia-modal, brarenia-alert    no detail
//   help            brarenia-box                      no detail
//   select          brarenia-content-switcher         detail { index, value } of the chosen item
//   sort            brarenia-datatable-header-cell    detail { direction: "asc" or "desc" }
//   menu, profile   brarenia-header-new               no detail
//   change          brarenia-checkbox                 detail { checked }
//   change          brarenia-input                    detail { value }: the text
//   change          brarenia-select                   detail { value }: the chosen values

function listen(id, type, handler) {
    document.getElementById(id)?.addEventListener(type, handler);
}

window.initBrareniaModal = (id, dotNetHelper) =>
    listen(id, "close", () => dotNetHelper.invokeMethodAsync("OnCloseClicked"));

window.initBrareniaBox = (id, dotNetHelper) =>
    listen(id, "help", () => dotNetHelper.invokeMethodAsync("OnHelpClicked"));

window.initBrareniaContentSwitcher = (id, dotNetHelper) =>
    listen(id, "select", e => dotNetHelper.invokeMethodAsync("OnContentSwitcherSelected", e.detail.index, e.detail.value));

window.initBrareniaDataTableHeaderRow = (id, dotNetHelper) =>
    listen(id, "sort", e => dotNetHelper.invokeMethodAsync("OnSort", e.detail.direction));

window.initBrareniaHeader = (id, dotNetHelper) => {
    listen(id, "menu", () => dotNetHelper.invokeMethodAsync("OnMenuClicked"));
    listen(id, "profile", () => dotNetHelper.invokeMethodAsync("OnProfileClicked"));
};

window.initBrareniaInputCheckbox = (id, dotNetHelper) =>
    listen(id, "change", e => dotNetHelper.invokeMethodAsync("OnUpdateValue", e.detail.checked));

window.initBrareniaInput = (id, dotNetHelper) =>
    listen(id, "change", e => dotNetHelper.invokeMethodAsync("OnUpdateValue", e.detail.value));

// Unset numbers arrive as 0 and unset flags as false: neither is applied. Height and width are
// pixels.
window.setBrareniaInput = (id, inputProps) => {
    const element = document.getElementById(id);
    for (const [name, value] of Object.entries(inputProps)) {
        if (!value)
            continue;
        if (name === "height" || name === "width")
            element.style[name] = value + "px";
        else
            element.setAttribute(name, value === true ? "" : value);
    }
};

window.setBrareniaSelect = (id, items) => {
    document.getElementById(id).items = items;
};

window.setBrareniaDatatable = (id, data, columns, pageSizeList) => {
    const element = document.getElementById(id);
    const create = (tag, text) => {
        const child = document.createElement(tag);
        if (text !== undefined)
            child.textContent = text;
        return child;
    };
    // The cell of a column is the row's property whose name is the column's key, ignoring case.
    const cellText = (row, key) => {
        const name = Object.keys(row).find(property => property.toLowerCase() === key.toLowerCase());
        return name === undefined || row[name] === null ? "" : String(row[name]);
    };
    const header = create("brarenia-datatable-header-row");
    for (const column of columns ?? [])
        header.append(create("brarenia-datatable-header-cell", column.label));
    const rows = (data ?? []).map(row => {
        const tableRow = create("brarenia-datatable-row");
        for (const column of columns ?? [])
            tableRow.append(create("brarenia-datatable-cell", cellText(row, column.key)));
        return tableRow;
    });
    element.replaceChildren(header, ...rows);
    element.pageSizeList = pageSizeList;
};

// Shows the image in the element's slot of that name, in place of one shown there before.
function setImage(id, slot, image, cssStyle) {
    const element = document.getElementById(id);
    const img = document.createElement("img");
    img.slot = slot;
    img.src = image.src;
    img.alt = image.alt;
    img.style.cssText = cssStyle ?? "";
    element.querySelector(`:scope > img[slot="${slot}"]`)?.remove();
    element.append(img);
    return 0;
}

window.setBrareniaFooter = (id, logoImg, cssStyle) => setImage(id, "logo", logoImg, cssStyle);
window.setBrareniaHeaderLogo = (id, img, cssStyle) => setImage(id, "logo", img, cssStyle);
window.setBrareniaHeaderUserPhoto = (id, img, cssStyle) => setImage(id, "photo", img, cssStyle);
