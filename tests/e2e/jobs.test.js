// Drives the example app (started by .ci/run on EXAMPLE_URL) in Debian's Chromium, as a user would:
// each event goes through the stand-in element and MireVel.js to the component's callback, whose value
// the page shows in its "Last:" line.
const { test, before, after } = require("node:test");
const assert = require("node:assert");
const { chromium } = require("playwright-core");

let browser, page;
const last = () => page.locator("#last");
const rows = id => page.locator(`#${id} brarenia-datatable-row`);

before(async () => {
    browser = await chromium.launch({
        executablePath: "/usr/bin/chromium",
        args: ["--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run", "--disable-background-networking",
            "--disable-component-update", "--disable-sync"],
    });
    page = await browser.newPage();
    await page.goto(process.env.EXAMPLE_URL ?? "http://127.0.0.1:5080/");
    await page.locator("#last").waitFor({ timeout: 30000 });
});
after(() => browser?.close());

for (const [job, act, shown] of [
    ["header menu", () => page.click("brarenia-header-new >> [part=menu]"), "header: menu"],
    ["header profile", () => page.click("brarenia-header-new >> [part=profile]"), "header: profile"],
    ["navigation", () => page.click('brarenia-nav-item[nav-link="/docs"]'), "navigation: /docs"],
    ["alert close", () => page.click("brarenia-alert >> [part=close]"), "alert: closed"],
    ["box help", () => page.click("brarenia-box >> [part=help]"), "box: help"],
    ["button", () => page.click('brarenia-button:has-text("Click me")'), "button: clicked"],
    ["modal close", async () => {
        await page.click('brarenia-button:has-text("Open modal")');
        await page.click("brarenia-modal >> [part=close]");
    }, "modal: closed"],
    ["content switcher", () => page.click('brarenia-content-switcher-item:has-text("Week")'), "content switcher: week"],
    ["checkbox", () => page.click("brarenia-checkbox >> input"), "checkbox: True"],
    ["number input", () => page.fill("#number >> input", "42"), "number: 42"],
    ["text input", () => page.locator("#text >> input").pressSequentially("Ann"), "text: Ann"],
    ["multi-select", () => page.selectOption("#colours >> select", ["red", "blue"]), 'multi-select: ["red","blue"]'],
    ["typed table row", () => rows("typed-table").first().click(), "typed table: Bob"],
    ["selection table row", () => rows("selection-table").nth(1).click(), "selection table: Ann"],
    ["footer", () => page.click("brarenia-footer-new"), "footer: clicked"],
]) {
    test(job, async () => {
        await act();
        await last().filter({ hasText: `Last: ${shown}` }).waitFor({ timeout: 5000 });
    });
}

test("a disabled button raises nothing", async () => {
    await page.click('brarenia-button:has-text("Disabled")');
    await page.waitForTimeout(500);
    assert.doesNotMatch(await last().textContent(), /disabled/);
});

test("script table shows its data as rows", async () => {
    assert.deepStrictEqual(await rows("script-table").allTextContents(), ["Bob40", "Ann31", "Cy25"]);
});

test("typed table sorts by a header cell, asc then desc", async () => {
    const nameCell = page.locator('#typed-table brarenia-datatable-header-cell:has-text("Name")');
    await nameCell.click();
    await page.waitForFunction(() => document.querySelector("#typed-table brarenia-datatable-row").textContent === "Ann31");
    await nameCell.click();
    await page.waitForFunction(() => document.querySelector("#typed-table brarenia-datatable-row").textContent === "Cy25");
});

test("reflection table marks the clicked row", async () => {
    await rows("reflection-table").nth(2).click();
    await page.locator("#reflection-table brarenia-datatable-row[selected]").filter({ hasText: "Cy" }).waitFor({ timeout: 5000 });
});
