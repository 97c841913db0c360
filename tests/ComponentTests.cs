/*
 * Tests the components through bUnit with a fake JS runtime. Each test renders a component, reads
 * the attributes of the custom element it writes, and drives its script-facing callbacks by
 * pulling the component's DotNetObjectReference out of the recorded script invocations. Data
 * tables are checked in several forms: one that hands data to script, a typed one that sorts and
 * selects in .NET, and reflection ones that read properties by column key. InitTests checks that
 * StartUp imports the module only when it has a runtime.
 */
using System.Globalization;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MireVel;
using Xunit;

// Init's script flag is static: tests that reset it must not run beside the others.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MireVel.Tests;

/// <summary>
/// Age is nullable so tests can check that a missing value shows as an empty cell.
/// </summary>
public record Person(string Name, int? Age);

/// <summary>
/// Each test renders its components as a Blazor app does, after Init.StartUp has loaded the script.
/// </summary>
public class ComponentTests : BunitContext
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this setup runs before each one.
    /// </summary>
    public ComponentTests()
    {
        // Loose mode lets unplanned script calls return default results instead of failing. Each
        // call is still recorded in Invocations, which the tests inspect.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // Plans the import of the library's script module, which StartUp loads.
        JSInterop.SetupModule("./_content/MireVel/MireVel.js");
        Init.JsRuntime = JSInterop.JSRuntime;
        // StartUp is waited on through Result. If loading fails, the assert stops the test before
        // anything renders.
        Assert.True(Init.StartUp().Result);
    }

    /// <summary>
    /// Checks that the script function was called once for the element's id, and gives the component
    /// that its DotNetObjectReference hands to script.
    /// </summary>
    T Script<T>(string identifier, string id) where T : class
    {
        // Assert.Single fails if the function was called zero times or more than once for this id,
        // so every use also proves the component registered itself exactly once. Argument 0 is the
        // element id and argument 1 the reference.
        var invocation = Assert.Single(JSInterop.Invocations[identifier], i => id.Equals(i.Arguments[0]));
        // DotNetObjectReference.Value throws ObjectDisposedException once the reference is
        // disposed, which the header-cell test relies on.
        return ((DotNetObjectReference<T>)invocation.Arguments[1]!).Value;
    }

    [Fact]
    public async Task Alert_is_shown_by_Visible_and_View_and_its_close_raises_ClosedClicked()
    {
        var closed = 0;
        var cut = Render<BrareniaAlert>(p => p.Add(a => a.Id, "a1").Add(a => a.Visible, true).Add(a => a.View, eView.warning)
            .Add(a => a.ChildContent, "Saved").Add(a => a.ClosedClicked, () => closed++));

        var alert = cut.Find("brarenia-alert");
        Assert.True(alert.HasAttribute("visible"));
        Assert.Equal("warning", alert.GetAttribute("view"));
        Assert.Equal("Saved", alert.TextContent);
        // The alert registers through initBrareniaModal, the same script function the modal uses.
        await cut.InvokeAsync(() => Script<BrareniaAlert>("initBrareniaModal", "a1").OnCloseClicked());
        Assert.Equal(1, closed);
    }

    [Fact]
    public async Task Box_shows_header_and_colour_and_its_help_raises_HelpClicked()
    {
        var help = 0;
        var cut = Render<BrareniaBox>(p => p.Add(b => b.Id, "b1").Add(b => b.Header, "Details").Add(b => b.HeaderColor, eHeaderColor.LightBlue)
            .Add(b => b.Collapsable, true).Add(b => b.Help, true).Add(b => b.ChildContent, "Body").Add(b => b.HelpClicked, () => help++));

        var box = cut.Find("brarenia-box");
        Assert.Equal("Details", box.GetAttribute("header"));
        // LightBlue is written in kebab case as light-blue. The single-word colours in the theory
        // below are just lower-cased.
        Assert.Equal("light-blue", box.GetAttribute("header-color"));
        Assert.True(box.HasAttribute("collapsable") && box.HasAttribute("help"));
        await cut.InvokeAsync(() => Script<BrareniaBox>("initBrareniaBox", "b1").OnHelpClicked());
        Assert.Equal(1, help);
    }

    [Theory]
    [InlineData(eHeaderColor.Default, "default")]
    [InlineData(eHeaderColor.Aquamarine, "aquamarine")]
    [InlineData(eHeaderColor.Grey, "grey")]
    [InlineData(eHeaderColor.Pink, "pink")]
    public void Box_writes_each_header_colour_by_its_name(eHeaderColor color, string name)
    {
        var cut = Render<BrareniaBox>(p => p.Add(b => b.HeaderColor, color));
        Assert.Equal(name, cut.Find("brarenia-box").GetAttribute("header-color"));
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void Button_click_raises_OnClicked_unless_disabled(bool disabled, int expected)
    {
        var clicks = 0;
        var cut = Render<BrareniaButton>(p => p.Add(b => b.Disabled, disabled).Add(b => b.Variant, BrareniaButton.eVariant.secondary)
            .Add(b => b.ChildContent, "Save").Add(b => b.OnClicked, () => clicks++));

        var button = cut.Find("brarenia-button");
        Assert.Equal("secondary", button.GetAttribute("variant"));
        button.Click();
        Assert.Equal(expected, clicks);
    }

    [Fact]
    public async Task ContentSwitcher_raises_the_chosen_value_and_ignores_a_missing_index()
    {
        var chosen = new List<object>();
        var cut = Render<BrareniaContentSwitcher>(p => p.Add(c => c.Id, "c1").Add(c => c.ContentSwitcherSelected, v => chosen.Add(v))
            .Add(c => c.ContentSwitcherItems, new List<BrareniaContentSwitcher.BrareniaContentSwitcherItem>
            {
                new() { Text = "Day", Value = "day", Selected = true },
                new() { Text = "Week", Value = "week", Disabled = true },
            }));

        var items = cut.FindAll("brarenia-content-switcher-item");
        Assert.Equal(new[] { "Day", "Week" }, items.Select(i => i.TextContent));
        // Each item's Selected and Disabled flags become bare attributes on that item's element.
        Assert.True(items[0].HasAttribute("selected") && items[1].HasAttribute("disabled"));
        var switcher = Script<BrareniaContentSwitcher>("initBrareniaContentSwitcher", "c1");
        // A null index is ignored. Only the second call, with index 1, reaches the handler, so
        // chosen holds just "week".
        await cut.InvokeAsync(() => switcher.OnContentSwitcherSelected(null, "day"));
        await cut.InvokeAsync(() => switcher.OnContentSwitcherSelected(1, "week"));
        Assert.Equal(new object[] { "week" }, chosen);
    }

    [Fact]
    public void ScriptDatatable_hands_data_and_columns_to_script()
    {
        var data = new object[] { new Person("Ann", 31) };
        var columns = new[] { new BrareniaDatatable.Column { key = "name", label = "Name" } };
        Render<BrareniaDatatable>(p => p.Add(t => t.Id, "t1").Add(t => t.Data, data).Add(t => t.Columns, columns));

        var call = JSInterop.VerifyInvoke("setBrareniaDatatable");
        // Data and columns go to script as the same objects. The fourth argument, the page size
        // menu, equals 10, 25 and 50 when it is not set.
        Assert.Equal(new object[] { "t1", data, columns, new[] { 10, 25, 50 } }, call.Arguments);
    }

    [Fact]
    public async Task TypedDatatable_sorts_by_header_cell_and_a_row_click_raises_SelectedItemChanged()
    {
        Person selected = null;
        var cut = Render<BrareniaDatatable<Person>>(p => p
            .Add(t => t.Items, new[] { new Person("Bob", 40), new Person("Ann", null), new Person("Cy", 25) })
            .Add(t => t.Columns, new[]
            {
                new cBrareniaDatatableColumn<Person> { label = "Name", Field = x => x.Name, Sortable = true },
                new cBrareniaDatatableColumn<Person> { label = "Age", Field = x => x.Age },
            })
            .Add(t => t.SelectedItemChanged, item => selected = item));
        // Takes the first cell of each row, which is Name because cells follow column order.
        string[] Names() => cut.FindAll("brarenia-datatable-row").Select(r => r.Children[0].TextContent).ToArray();

        var cells = cut.FindAll("brarenia-datatable-header-cell");
        Assert.True(cells[0].HasAttribute("sortable"));
        Assert.False(cells[1].HasAttribute("sortable"));
        // Ann's null Age renders as an empty cell in the second row before any sort.
        Assert.Equal("", cut.FindAll("brarenia-datatable-row")[1].Children[1].TextContent);
        // The test sets no id on the header cells, so it takes the rendered id to find the cell's
        // registration.
        var nameCell = Script<BrareniaDatatableHeaderCell<Person>>("initBrareniaDataTableHeaderRow", cells[0].Id);

        // Starting from Bob, Ann, Cy, an ascending sort on Name gives Ann, Bob, Cy; a descending
        // sort then gives Cy, Bob, Ann.
        await cut.InvokeAsync(() => nameCell.OnSort("asc"));
        Assert.Equal(new[] { "Ann", "Bob", "Cy" }, Names());
        await cut.InvokeAsync(() => nameCell.OnSort("desc"));
        Assert.Equal(new[] { "Cy", "Bob", "Ann" }, Names());

        // After the descending sort, row 0 is Cy, so the click selects Cy. Selection follows the
        // displayed order, not the order of Items.
        cut.FindAll("brarenia-datatable-row")[0].Click();
        Assert.Equal("Cy", selected.Name);
        Assert.True(cut.FindAll("brarenia-datatable-row")[0].HasAttribute("selected"));

        // Leaving the page releases each header cell's reference held by script.
        await DisposeComponentsAsync();
        // The invocation record remains; only reading its reference now throws.
        Assert.Throws<ObjectDisposedException>(() => Script<BrareniaDatatableHeaderCell<Person>>("initBrareniaDataTableHeaderRow", cells[0].Id));
    }

    [Fact]
    public async Task TypedDatatable_sorted_before_its_items_arrive_shows_them_sorted()
    {
        var cut = Render<BrareniaDatatable<Person>>(p => p
            .Add(t => t.Columns, new[] { new cBrareniaDatatableColumn<Person> { label = "Name", Field = x => x.Name, Sortable = true } }));
        var id = cut.Find("brarenia-datatable-header-cell").Id;

        // The sort is chosen while Items is still unset.
        await cut.InvokeAsync(() => Script<BrareniaDatatableHeaderCell<Person>>("initBrareniaDataTableHeaderRow", id).OnSort("asc"));
        // A render with null Items neither fails nor drops the chosen sort.
        cut.Render(p => p.Add(t => t.Items, null));
        cut.Render(p => p.Add(t => t.Items, new[] { new Person("Bob", 40), new Person("Ann", 31) }));
        // Bob and Ann arrive in that order but show as Ann, Bob. Only the Name column exists, so
        // each row's text is just the name.
        Assert.Equal(new[] { "Ann", "Bob" }, cut.FindAll("brarenia-datatable-row").Select(r => r.TextContent));
    }

    [Fact]
    public void ReflectionDatatable_reads_cells_by_key_ignoring_case_and_marks_the_clicked_row()
    {
        var cut = Render<BrareniaDatatable2>(p => p
            .Add(t => t.Data, new object[] { new Person("Ann", 31), new Person("Bob", null) })
            .Add(t => t.Columns, new[]
            {
                new BrareniaDatatable.Column { key = "NAME", label = "Name" },
                new BrareniaDatatable.Column { key = "age", label = "Age" },
                new BrareniaDatatable.Column { key = "city", label = "City" },
            }));

        var rows = cut.FindAll("brarenia-datatable-row");
        // Key NAME finds the Name property despite the case. Key city matches no property and
        // yields an empty cell.
        Assert.Equal(new[] { "Ann", "31", "" }, rows[0].Children.Select(c => c.TextContent));
        // Bob's null Age also renders empty.
        Assert.Equal("", rows[1].Children[1].TextContent);
        rows[1].Click();
        // Clicking row 1 marks only that row; row 0 stays unmarked.
        Assert.True(cut.FindAll("brarenia-datatable-row")[1].HasAttribute("selected"));
        Assert.False(cut.FindAll("brarenia-datatable-row")[0].HasAttribute("selected"));
    }

    [Fact]
    public void ReflectionDatatableWithSelection_row_click_raises_SelectedItemChanged()
    {
        var ann = new Person("Ann", 31);
        Person selected = null;
        // Data is given as object[], yet the clicked row comes back as a Person.
        var cut = Render<BrareniaDatatable2<Person>>(p => p
            .Add(t => t.Data, new object[] { new Person("Bob", 40), ann })
            .Add(t => t.Columns, new[] { new BrareniaDatatable.Column { key = "name", label = "Name" } })
            .Add(t => t.SelectedItemChanged, item => selected = item));

        // The header cell shows the column's label, not its key.
        Assert.Equal("Name", cut.Find("brarenia-datatable-header-cell").TextContent);
        cut.FindAll("brarenia-datatable-row")[1].Click();
        // Assert.Same checks that the very instance from Data is handed back, not a copy.
        Assert.Same(ann, selected);
        Assert.True(cut.FindAll("brarenia-datatable-row")[1].HasAttribute("selected"));
    }

    [Fact]
    public void Footer_shows_its_label_and_logo_and_a_click_raises_Clicked()
    {
        var clicks = 0;
        var logo = new cImage { src = "logo.svg", alt = "Logo" };
        var cut = Render<BrareniaFooter>(p => p.Add(f => f.Id, "f1").Add(f => f.TextLabel, "Contact").Add(f => f.LogoImg, logo)
            .Add(f => f.CssStyle, "height:20px").Add(f => f.Clicked, () => clicks++));

        var footer = cut.Find("brarenia-footer-new");
        Assert.Equal("Contact", footer.GetAttribute("text-label"));
        // The logo and CSS style go to script in one call rather than as element attributes.
        Assert.Equal(new object[] { "f1", logo, "height:20px" }, JSInterop.VerifyInvoke("setBrareniaFooter").Arguments);
        // The whole footer element is the click target.
        footer.Click();
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void Grid_and_GridItem_write_their_layout_attributes()
    {
        var cut = Render<BrareniaGrid>(p => p.Add(g => g.Distribution, eDistribution.SpaceBetween).Add(g => g.Alignment, eAlignment.center)
            .Add(g => g.Direction, eDirection.column)
            .AddChildContent<BrareniaGridItem>(i => i.Add(x => x.Size, new BrareniaGridItem.SizeAndOffset(eGridType.md, 6))
                .Add(x => x.Gutters, new BrareniaGridItem.Gutter(eGridType.md, eGuttersSize.lg))));

        var grid = cut.Find("brarenia-grid");
        // Distribution, alignment and direction are written by name, with SpaceBetween in kebab
        // form.
        Assert.Equal(new[] { "space-between", "center", "column" },
            new[] { "distribution", "alignment", "direction" }.Select(grid.GetAttribute));
        var item = cut.Find("brarenia-grid-item");
        // Size 6 for md becomes the object-literal text { md: 6 }.
        Assert.Equal("{ md: 6 }", item.GetAttribute("size"));
        // An unset offset is written as the empty literal { }.
        Assert.Equal("{ }", item.GetAttribute("offset"));
        // A gutter size is quoted, { md: "lg" }, because it is a name rather than a number.
        Assert.Equal("{ md: \"lg\" }", item.GetAttribute("gutters"));
    }

    [Theory]
    [InlineData(eDistribution.Left, "left")]
    [InlineData(eDistribution.Right, "right")]
    [InlineData(eDistribution.Center, "center")]
    [InlineData(eDistribution.SpaceAround, "space-around")]
    [InlineData(eDistribution.SpaceEvenly, "space-evenly")]
    [InlineData(eDistribution.Default, null)]
    public void Grid_writes_each_distribution_by_its_name(eDistribution distribution, string? name)
    {
        var cut = Render<BrareniaGrid>(p => p.Add(g => g.Distribution, distribution));
        // Default writes no distribution attribute, so GetAttribute returns null.
        Assert.Equal(name, cut.Find("brarenia-grid").GetAttribute("distribution"));
    }

    [Fact]
    public async Task Header_shows_title_and_images_and_raises_MenuClicked_and_ProfileClicked()
    {
        var clicks = new List<string>();
        var logo = new cImage { src = "logo.svg" };
        var photo = new cImage { src = "me.png" };
        var cut = Render<BrareniaHeader>(p => p.Add(h => h.Id, "h1").Add(h => h.Header, "Portal").Add(h => h.UserInitials, "AB")
            .Add(h => h.HeaderLogo, logo).Add(h => h.UserPhoto, photo)
            .Add(h => h.MenuClicked, () => clicks.Add("menu")).Add(h => h.ProfileClicked, () => clicks.Add("profile")));

        var header = cut.Find("brarenia-header-new");
        Assert.Equal("Portal", header.GetAttribute("header"));
        Assert.Equal("AB", header.GetAttribute("user-initials"));
        // Logo and photo go to script in separate calls, each as the second argument.
        Assert.Same(logo, JSInterop.VerifyInvoke("setBrareniaHeaderLogo").Arguments[1]);
        Assert.Same(photo, JSInterop.VerifyInvoke("setBrareniaHeaderUserPhoto").Arguments[1]);
        var script = Script<BrareniaHeader>("initBrareniaHeader", "h1");
        await cut.InvokeAsync(() => script.OnMenuClicked());
        await cut.InvokeAsync(() => script.OnProfileClicked());
        Assert.Equal(new[] { "menu", "profile" }, clicks);
    }

    [Fact]
    public async Task Checkbox_raises_CheckedChanged_once_per_change()
    {
        var raised = new List<bool>();
        var cut = Render<BrareniaInputCheckbox>(p => p.Add(c => c.Id, "k1").Add(c => c.ChildContent, "Agree")
            .Add(c => c.CheckedChanged, v => raised.Add(v)));

        // With no label position given, the label sits on the right.
        Assert.Equal("right", cut.Find("brarenia-checkbox").GetAttribute("label-position"));
        var checkbox = Script<BrareniaInputCheckbox>("initBrareniaInputCheckbox", "k1");
        // The second true is no change and raises nothing, so three updates raise true then false.
        await cut.InvokeAsync(() => checkbox.OnUpdateValue(true));
        await cut.InvokeAsync(() => checkbox.OnUpdateValue(true));
        await cut.InvokeAsync(() => checkbox.OnUpdateValue(false));
        Assert.Equal(new[] { true, false }, raised);
    }

    [Fact]
    public async Task InputNumber_parses_invariant_text_and_ignores_bad_text()
    {
        // A German culture uses a comma as the decimal separator. Writing 2.5 as "2.5" and parsing
        // "1.25" as 1.25 shows the component uses invariant text.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        var raised = new List<double>();
        var cut = Render<BrareniaInputNumber<double>>(p => p.Add(i => i.Id, "n1").Add(i => i.Value, 2.5)
            .Add(i => i.ValueChanged, v => raised.Add(v)));

        var input = cut.Find("brarenia-input");
        Assert.Equal(new[] { "2.5", "number" }, new[] { input.GetAttribute("value"), input.GetAttribute("type") });
        var number = Script<BrareniaInputNumber<double>>("initBrareniaInput", "n1");
        await cut.InvokeAsync(() => number.OnUpdateValue("1.25"));
        // Unparseable text raises nothing and leaves Value at 1.25.
        await cut.InvokeAsync(() => number.OnUpdateValue("abc"));
        Assert.Equal(new[] { 1.25 }, raised);
        Assert.Equal(1.25, cut.Instance.Value);
    }

    [Fact]
    public async Task InputText_raises_typed_text_and_applies_InputProps()
    {
        string typed = null;
        var props = new BrareniaInputText.cInputProps { Maxlength = 10, Required = true };
        var cut = Render<BrareniaInputText>(p => p.Add(i => i.Id, "i1").Add(i => i.Placeholder, "Name").Add(i => i.InputProps, props)
            .Add(i => i.ValueChanged, v => typed = v));

        Assert.Equal("Name", cut.Find("brarenia-input").GetAttribute("placeholder"));
        // InputProps reach script through setBrareniaInput as the same instance, not as
        // attributes.
        Assert.Equal(new object[] { "i1", props }, JSInterop.VerifyInvoke("setBrareniaInput").Arguments);
        await cut.InvokeAsync(() => Script<BrareniaInputText>("initBrareniaInput", "i1").OnUpdateValue("Ann"));
        Assert.Equal("Ann", typed);
    }

    [Fact]
    public async Task Modal_is_shown_by_Open_and_its_close_raises_ClosedClicked()
    {
        var closed = 0;
        var cut = Render<BrareniaModal>(p => p.Add(m => m.Id, "m1").Add(m => m.Open, true).Add(m => m.Animation, eAnimation.fade)
            .Add(m => m.ClosedClicked, () => closed++));

        var modal = cut.Find("brarenia-modal");
        Assert.True(modal.HasAttribute("open"));
        Assert.Equal("fade", modal.GetAttribute("animation"));
        await cut.InvokeAsync(() => Script<BrareniaModal>("initBrareniaModal", "m1").OnCloseClicked());
        Assert.Equal(1, closed);
    }

    [Fact]
    public async Task MultiSelect_hands_its_options_to_script_and_raises_the_chosen_values()
    {
        object chosen = null;
        var items = new[] { new BrareniaSelect.cItems { Text = "Red", Value = "r" }, new BrareniaSelect.cItems { Text = "Blue", Value = "b" } };
        var cut = Render<BrareniaMultiSelect>(p => p.Add(s => s.Id, "s1").Add(s => s.Items, items).Add(s => s.ValueChanged, v => chosen = v));

        // multiselect is written as the text "true", not as a bare attribute.
        Assert.Equal("true", cut.Find("brarenia-select").GetAttribute("multiselect"));
        Assert.Equal(new object[] { "s1", items }, JSInterop.VerifyInvoke("setBrareniaSelect").Arguments);
        var values = new[] { "r", "b" };
        // The multi-select registers under initBrareniaInput and passes the value array through
        // unchanged.
        await cut.InvokeAsync(() => Script<BrareniaMultiSelect>("initBrareniaInput", "s1").OnUpdateValue(values));
        Assert.Same(values, chosen);

        // Items loaded after the first render reach script too, once.
        var loaded = new[] { new BrareniaSelect.cItems { Text = "Green", Value = "g" } };
        cut.Render(p => p.Add(s => s.Items, loaded));
        // The same array a second time must not reach script again, so the calls hold items and
        // then loaded, two in all.
        cut.Render(p => p.Add(s => s.Items, loaded));
        Assert.Equal(new object[] { items, loaded }, JSInterop.Invocations["setBrareniaSelect"].Select(i => i.Arguments[1]));
    }

    [Fact]
    public void Navigation_shows_items_with_icon_or_image_and_a_click_raises_the_items_link()
    {
        string link = null;
        var cut = Render<BrareniaNavigation>(p => p.Add(n => n.NavItemClicked, l => link = l)
            .Add(n => n.Items, new List<BrareniaNavigation.BrareniaNavItem>
            {
                new() { Header = "Home", CssClass = "icon-home", NavigationLink = "/" },
                new() { Header = "Docs", Image = new cImage { src = "docs.svg", alt = "Docs" }, NavigationLink = "/docs" },
            }));

        var items = cut.FindAll("brarenia-nav-item");
        Assert.Equal("Home", items[0].GetAttribute("header"));
        // An item with CssClass gets an i element carrying that class.
        Assert.Equal("icon-home", items[0].QuerySelector("i")!.ClassName);
        // An item with an Image gets an img element with that image's src.
        Assert.Equal("docs.svg", items[1].QuerySelector("img")!.GetAttribute("src"));
        // Clicking the second item reports its NavigationLink.
        items[1].Click();
        Assert.Equal("/docs", link);
    }
}

public class InitTests : BunitContext
{
    [Fact]
    public async Task StartUp_loads_the_script_through_the_runtime_it_was_handed()
    {
        JSInterop.SetupModule("./_content/MireVel/MireVel.js");
        Init.JsRuntime = JSInterop.JSRuntime;
        Assert.True(await Init.StartUp());
        // Confirms the module was loaded through the runtime handed in.
        JSInterop.VerifyInvoke("import");
    }

    [Fact]
    public async Task StartUp_without_a_runtime_returns_false()
    {
        // JsRuntime is static, so clearing it here lasts until another test sets it again.
        Init.JsRuntime = null;
        Assert.False(await Init.StartUp());
    }
}
