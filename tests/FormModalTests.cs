using Bunit;
using com.evrivo.lib.modals.Extents;
using Xunit;

namespace com.evrivo.lib.modals.Tests;

public class FormModalTests : BunitContext
{
    public FormModalTests()
    {
        Services.RegisterModalServices();
    }

    [Fact]
    public void Bound_FormModal_is_shown_by_its_flag_and_closed_by_Valider()
    {
        var host = Render<FormHost>(p => p.Add(h => h.Shown, true));

        host.WaitForAssertion(() => Assert.Contains("Contenu du formulaire", host.Markup));
        Assert.Single(host.FindAll(".modal-evrivo.small-modal"));

        host.FindAll("button").Single(b => b.TextContent == "Valider").Click();
        host.WaitForAssertion(() => Assert.False(host.Instance.Shown));
        host.WaitForAssertion(() => Assert.DoesNotContain("Contenu du formulaire", host.Markup));
    }

    [Fact]
    public void ReadOnly_FormModal_has_no_Valider()
    {
        var host = Render<FormHost>(p => p.Add(h => h.Shown, true).Add(h => h.ReadOnly, true));

        host.WaitForAssertion(() => Assert.Contains("Contenu du formulaire", host.Markup));
        Assert.Equal(new[] { "Fermer" }, host.FindAll("button").Select(b => b.TextContent));
    }
}
