/*
 * Checks that modals.css has a rule for every preset class in ModalClasses and for each layout
 * class the markup uses.
 */
using System.Text.RegularExpressions;
using com.evrivo.lib.modals.GenericModals;
using Xunit;

namespace com.evrivo.lib.modals.Tests;

public class StylesheetTests
{
    [Fact]
    public void Stylesheet_defines_the_classes_that_the_markup_uses()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the build output folder to the folder holding the solution file, under
        // which src sits.
        while (!File.Exists(Path.Combine(root.FullName, "com.evrivo.lib.modals.slnx")))
            root = root.Parent!;
        string css = File.ReadAllText(Path.Combine(root.FullName, "src", "wwwroot", "modals.css"));

        var presets = typeof(ModalClasses).GetFields().Select(f => (string)f.GetValue(null)!);
        var layout = new[] { "modal-container", "first-modal-container", "modal-evrivo", "full-screen-loading-base", "header-modal", "body-modal", "footer-modal" };
        foreach (string name in presets.Concat(layout))
            Assert.Matches(@"\." + name + @"(?![\w-])[^{}]*\{", css);
    }
}
