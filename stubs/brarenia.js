// STAND-IN: a plain stand-in for the Brarenia design system's web components, which cannot be had
// here. It defines only the elements that need behaviour for MireVel's jobs; each reads the
// attributes that the components render, draws itself in a shadow root with a slot for what Blazor
// puts inside, and raises exactly the events that src/wwwroot/MireVel.js names at its top.

class BrareniaElement extends HTMLElement {
    constructor(markup) {
        super();
        this.attachShadow({ mode: "open" }).innerHTML = markup;
    }
    connectedCallback() { this.update(); }
    attributeChangedCallback() { this.update(); }
    update() { }
    part(selector) { return this.shadowRoot.querySelector(selector); }
    flag(name) { return this.hasAttribute(name) && this.getAttribute(name) !== "false"; }
    raise(type, detail) { this.dispatchEvent(new CustomEvent(type, { detail })); }
}

// brarenia-alert (visible, view) and brarenia-modal (open): content only while shown, and a close
// control that raises close.
const closable = shownBy => class extends BrareniaElement {
    static observedAttributes = [shownBy, "view"];
    constructor() {
        super(`<div part="panel" style="border:1px solid #888;padding:8px;margin:4px 0">
            <button part="close" style="float:right">×</button><slot></slot></div>`);
        this.part("button").addEventListener("click", () => this.raise("close"));
    }
    update() {
        this.part("div").hidden = !this.flag(shownBy);
        this.part("div").dataset.view = this.getAttribute("view") ?? "";
    }
};
customElements.define("brarenia-alert", closable("visible"));
customElements.define("brarenia-modal", closable("open"));

customElements.define("brarenia-box", class extends BrareniaElement {
    static observedAttributes = ["header", "header-color", "collapsable", "open", "help"];
    constructor() {
        super(`<div style="border:1px solid #888;margin:4px 0"><div part="header" style="padding:4px">
            <span></span> <button part="help">?</button></div><div part="content" style="padding:4px"><slot></slot></div></div>`);
        this.part("span").addEventListener("click", () => {
            if (this.flag("collapsable")) {
                this.isOpen = !this.isOpen;
                this.part("[part=content]").hidden = !this.isOpen;
            }
        });
        this.part("[part=help]").addEventListener("click", () => this.raise("help"));
    }
    update() {
        this.isOpen = this.flag("open");
        this.part("span").textContent = this.getAttribute("header") ?? "";
        this.part("[part=header]").style.background = { aquamarine: "aquamarine", grey: "#ccc", "light-blue": "lightblue", pink: "pink" }[this.getAttribute("header-color")] ?? "";
        this.part("[part=help]").hidden = !this.flag("help");
        this.part("[part=content]").hidden = this.flag("collapsable") && !this.isOpen;
    }
});

customElements.define("brarenia-content-switcher", class extends BrareniaElement {
    constructor() {
        super(`<style>::slotted(*) { border:1px solid #888; padding:2px 8px; cursor:pointer }
            ::slotted([selected]) { background:#ccc } ::slotted([disabled]) { opacity:.5; cursor:default }</style><slot></slot>`);
        this.addEventListener("click", e => {
            const items = [...this.querySelectorAll("brarenia-content-switcher-item")];
            const item = e.target.closest("brarenia-content-switcher-item");
            if (!item || item.hasAttribute("disabled"))
                return;
            items.forEach(other => other.toggleAttribute("selected", other === item));
            this.raise("select", { index: items.indexOf(item), value: item.getAttribute("value") });
        });
    }
});

customElements.define("brarenia-datatable-header-cell", class extends BrareniaElement {
    constructor() {
        super(`<slot></slot> <span></span>`);
        this.addEventListener("click", () => {
            if (!this.hasAttribute("sortable"))
                return;
            this.direction = this.direction === "asc" ? "desc" : "asc";
            this.part("span").textContent = this.direction === "asc" ? "▲" : "▼";
            this.raise("sort", { direction: this.direction });
        });
    }
});

customElements.define("brarenia-header-new", class extends BrareniaElement {
    static observedAttributes = ["header", "user-initials"];
    constructor() {
        super(`<div style="display:flex;gap:8px;align-items:center;border-bottom:1px solid #888;padding:4px">
            <button part="menu">☰</button><slot name="logo"></slot><strong></strong>
            <slot name="photo"></slot><button part="profile"></button></div>`);
        this.part("[part=menu]").addEventListener("click", () => this.raise("menu"));
        this.part("[part=profile]").addEventListener("click", () => this.raise("profile"));
    }
    update() {
        this.part("strong").textContent = this.getAttribute("header") ?? "";
        this.part("[part=profile]").textContent = this.getAttribute("user-initials") ?? "";
    }
});

customElements.define("brarenia-footer-new", class extends BrareniaElement {
    static observedAttributes = ["text-label"];
    constructor() {
        super(`<div style="border-top:1px solid #888;padding:4px"><slot name="logo"></slot> <span></span><slot></slot></div>`);
    }
    update() { this.part("span").textContent = this.getAttribute("text-label") ?? ""; }
});

customElements.define("brarenia-checkbox", class extends BrareniaElement {
    static observedAttributes = ["checked", "disabled", "label-position"];
    constructor() {
        super(`<label style="display:inline-flex;gap:4px"><input type="checkbox"><slot></slot></label>`);
        this.part("input").addEventListener("change", e => this.raise("change", { checked: e.target.checked }));
    }
    update() {
        this.part("input").checked = this.flag("checked");
        this.part("input").disabled = this.flag("disabled");
        this.part("label").style.flexDirection = this.getAttribute("label-position") === "left" ? "row-reverse" : "row";
    }
});

// brarenia-input and brarenia-select show their warning or error text under the control.
const message = element => element.getAttribute("error") || element.getAttribute("warning") || "";

customElements.define("brarenia-input", class extends BrareniaElement {
    static observedAttributes = ["type", "value", "placeholder", "disabled", "warning", "error", "text-align",
        "autofocus", "min", "max", "minlength", "maxlength", "readonly", "required", "step"];
    constructor() {
        super(`<input style="width:100%;box-sizing:border-box"><div part="message"></div>`);
        this.part("input").addEventListener("input", e => this.raise("change", { value: e.target.value }));
    }
    update() {
        const input = this.part("input");
        input.type = this.getAttribute("type") ?? "text";
        // While the user types, the value coming back from .NET lags behind the input's own.
        if (this.shadowRoot.activeElement !== input)
            input.value = this.getAttribute("value") ?? "";
        input.placeholder = this.getAttribute("placeholder") ?? "";
        input.disabled = this.flag("disabled");
        input.style.textAlign = this.getAttribute("text-align") ?? "";
        for (const name of ["autofocus", "min", "max", "minlength", "maxlength", "readonly", "required", "step"])
            this.hasAttribute(name) ? input.setAttribute(name, this.getAttribute(name)) : input.removeAttribute(name);
        this.part("[part=message]").textContent = message(this);
    }
});

customElements.define("brarenia-select", class extends BrareniaElement {
    static observedAttributes = ["multiselect", "disabled", "placeholder", "warning", "error"];
    constructor() {
        super(`<select></select><div part="message"></div>`);
        this.part("select").addEventListener("change", e =>
            this.raise("change", { value: [...e.target.selectedOptions].map(option => option.value) }));
    }
    // The options, as { text, value } objects.
    set items(items) {
        this.part("select").replaceChildren(...items.map(item => new Option(item.text, item.value)));
    }
    update() {
        this.part("select").multiple = this.flag("multiselect");
        this.part("select").disabled = this.flag("disabled");
        this.part("select").title = this.getAttribute("placeholder") ?? "";
        this.part("[part=message]").textContent = message(this);
    }
});
