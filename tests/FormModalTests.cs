/*
 * Renders form, info and error modals with bUnit. It checks that a host's bound Shown flag opens a
 * form modal and that Valider closes it, that read-only mode leaves only Fermer, and that class
 * parameters reach the rendered markup.
 */
using Bunit;
using com.evrivo.lib.modals.Extents;
using com.evrivo.lib.modals.GenericModals;
using Xunit;

namespace com.evrivo.lib.modals.Tests;

public class FormModalTests : BunitContext
{
    public FormModalTests()
    {
        // Registers the library's services before any component is rendered, as a host app does.
        Services.RegisterModalServices();
    }

    [Fact]
    public void Bound_FormModal_is_shown_by_its_flag_and_closed_by_Valider()
    {
        var host = Render<FormHost>(p => p.Add(h => h.Shown, true));

        host.WaitForAssertion(() => Assert.Contains("Contenu du formulaire", host.Markup));
        Assert.Single(host.FindAll(".modal-evrivo.small-modal"));

        // Valider must write false back through the binding, so both the host's Shown flag and the
        // form content are expected to clear.
        host.FindAll("button").Single(b => b.TextContent == "Valider").Click();
        host.WaitForAssertion(() => Assert.False(host.Instance.Shown));
        host.WaitForAssertion(() => Assert.DoesNotContain("Contenu du formulaire", host.Markup));
    }

    [Fact]
    public void ReadOnly_FormModal_has_no_Valider()
    {
        var host = Render<FormHost>(p => p.Add(h => h.Shown, true).Add(h => h.ReadOnly, true));

        host.WaitForAssertion(() => Assert.Contains("Contenu du formulaire", host.Markup));
        // The sequence of button texts must equal exactly Fermer, so any extra Valider button
        // fails the test.
        Assert.Equal(new[] { "Fermer" }, host.FindAll("button").Select(b => b.TextContent));
    }

    [Fact]
    public void InfoModal_and_ErrorModal_take_their_classes_as_parameters()
    {
        // The container is rendered first, and the assertions below search its markup, not the
        // info or error components' own markup.
        var container = Render<ModalContainer>();
        var info = Render<InfoModal>(p => p.Add(m => m.IsShown, true).Add(m => m.Class, ModalClasses.SmallModal).Add(m => m.HeaderClass, "entete-info"));
        var error = Render<ErrorModal>(p => p.Add(m => m.Class, ModalClasses.LargeModal).Add(m => m.FooterClass, "pied-erreur"));
        // ShowException's task is discarded rather than awaited, and IsShown is passed afterwards
        // in a second render.
        _ = error.InvokeAsync(() => error.Instance.ShowException(new Exception("Erreur")));
        error.Render(p => p.Add(m => m.IsShown, true));

        container.WaitForAssertion(() => Assert.Single(container.FindAll(".modal-evrivo.small-modal .entete-info")));
        container.WaitForAssertion(() => Assert.Single(container.FindAll(".modal-evrivo.large-modal .pied-erreur")));
    }
}
