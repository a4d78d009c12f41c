/*
 * Drives IModalService against a rendered ModalContainer, checking what each call puts in the
 * markup, when its returned task completes, and how modals stack. The tests answer each modal by
 * clicking buttons or backdrops in the rendered markup. A second BooleanResul or TaskLoading made
 * while one is pending is expected to throw DuplicateWaitObjectException. Exceptions given to
 * ShowError are thrown first so they carry a stack trace.
 */
using Bunit;
using com.evrivo.lib.modals.Abstractions.Interfaces;
using com.evrivo.lib.modals.Composants;
using com.evrivo.lib.modals.Extents;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace com.evrivo.lib.modals.Tests;

/// <summary>
/// Each test joins the library as a host does: RegisterModalServices, one rendered ModalContainer,
/// and the injected IModalService called on the renderer's dispatcher.
/// </summary>
public class ModalServiceTests : BunitContext
{
    /// <summary>
    /// It is rendered before the service is resolved, so the service's Container is already set
    /// when a test starts.
    /// </summary>
    private readonly IRenderedComponent<ModalContainer> _container;
    private readonly IModalService _modals;

    public ModalServiceTests()
    {
        Services.RegisterModalServices();
        _container = Render<ModalContainer>();
        _modals = Services.GetRequiredService<IModalService>();
    }

    /// <summary>
    /// Calls run inside InvokeAsync because they change component state on the renderer's
    /// dispatcher. The returned task is the call's own, so it stays pending while a modal waits for
    /// input.
    /// </summary>
    private Task Call(Func<IModalService, Task> call) => _container.InvokeAsync(() => call(_modals));

    private Task<T> Call<T>(Func<IModalService, Task<T>> call) => _container.InvokeAsync(() => call(_modals));

    private void WaitForMarkup(string text) => _container.WaitForAssertion(() => Assert.Contains(text, _container.Markup));

    /// <summary>
    /// Matches buttons on trimmed text, and Single fails the test when no button or more than one
    /// has that text.
    /// </summary>
    private void ClickButton(string text) => _container.FindAll("button").Single(b => b.TextContent.Trim() == text).Click();

    /// <summary>
    /// Throwing and catching gives the exception a stack trace, which the error view shows under
    /// Stack Trace. An exception that was never thrown has none.
    /// </summary>
    private static Exception Thrown(Exception exception)
    {
        try { throw exception; }
        catch (Exception caught) { return caught; }
    }

    [Fact]
    public void Container_registers_itself_in_the_service()
    {
        Assert.Same(_container.Instance, _modals.Container);
    }

    [Fact]
    public async Task ShowInfo_returns_once_OK_is_clicked()
    {
        var shown = Call(m => m.ShowInfo("Titre info", "Message info"));

        WaitForMarkup("Titre info");
        Assert.Contains("Message info", _container.Markup);
        // The short delay gives a wrongly finished task time to complete, so IsCompleted being
        // false shows the call really waits for OK.
        await Task.Delay(100);
        Assert.False(shown.IsCompleted);

        _container.Find("button").Click();
        await shown.WaitAsync(TimeSpan.FromSeconds(5));
        _container.WaitForAssertion(() => Assert.DoesNotContain("Titre info", _container.Markup));
    }

    [Fact]
    public async Task BooleanResul_answers_by_the_button_clicked()
    {
        var first = Call(m => m.BooleanResul("Question", "Continuer ?", "Oui !", "Non !"));
        WaitForMarkup("Continuer ?");
        // While the first question is open, a second one must fail at once rather than queue
        // behind it.
        await Assert.ThrowsAsync<DuplicateWaitObjectException>(() => Call(m => m.BooleanResul("Encore", "Deux fois ?")));
        ClickButton("Oui !");
        Assert.True(await first.WaitAsync(TimeSpan.FromSeconds(5)));

        var second = Call(m => m.BooleanResul("Question", "Arreter ?"));
        WaitForMarkup("Arreter ?");
        // Non is the default false-button text, since no button texts were passed for this
        // question.
        ClickButton("Non");
        Assert.False(await second.WaitAsync(TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public async Task ShowError_shows_message_and_inner_exception_until_Fermer()
    {
        var shown = Call(m => m.ShowError(Thrown(new InvalidOperationException("echec externe", new ArgumentException("echec interne")))));

        WaitForMarkup("Une erreur est survenue");
        Assert.Contains("echec externe", _container.Markup);
        Assert.Contains("echec interne", _container.Markup);
        Assert.Contains("Stack Trace", _container.Markup);
        Assert.False(shown.IsCompleted);

        _container.Find("button").Click();
        await shown;
        _container.WaitForAssertion(() => Assert.DoesNotContain("Une erreur est survenue", _container.Markup));
    }

    [Fact]
    public async Task Loading_resists_backdrop_click_and_is_removed_by_HideLoading()
    {
        await Call(m => m.ShowLoading("Titre du chargement", "Detail du chargement"));
        WaitForMarkup("Titre du chargement");
        Assert.Contains("Detail du chargement", _container.Markup);

        // A backdrop click must leave a normal loading modal in place, and only HideLoading
        // removes it.
        _container.Find(".modal-container").Click();
        Assert.Contains("Titre du chargement", _container.Markup);

        await Call(m => m.HideLoading());
        _container.WaitForAssertion(() => Assert.Empty(_container.FindAll(".modal-container")));
    }

    [Fact]
    public async Task FullScreenLoading_is_closed_by_backdrop_click()
    {
        await Call(m => m.ShowFullScreenLoading());
        _container.WaitForAssertion(() => Assert.Single(_container.FindAll(".full-screen-loading-base")));

        // Unlike normal loading, the full-screen loading modal is removed by a backdrop click
        // alone.
        _container.Find(".modal-container").Click();
        _container.WaitForAssertion(() => Assert.Empty(_container.FindAll(".modal-container")));
    }

    [Fact]
    public async Task TaskLoading_answers_by_how_the_task_ends()
    {
        var running = new TaskCompletionSource();
        var pending = Call(m => m.TaskLoading(running.Task, "Tache", "en cours"));
        WaitForMarkup("en cours");
        // The same duplicate rule holds for TaskLoading while the first task is still running.
        await Assert.ThrowsAsync<DuplicateWaitObjectException>(() => Call(m => m.TaskLoading(Task.CompletedTask)));
        running.SetResult();
        Assert.True(await pending);

        var cancelled = new TaskCompletionSource();
        cancelled.SetCanceled();
        // A canceled task yields false, not an exception.
        Assert.False(await Call(m => m.TaskLoading(cancelled.Task)));

        // A faulted task rethrows its own exception type and message. A completed task still gives
        // true afterwards, so the failure left nothing pending.
        var failure = await Assert.ThrowsAsync<InvalidOperationException>(() => Call(m => m.TaskLoading(Task.FromException(new InvalidOperationException("tache en echec")))));
        Assert.Equal("tache en echec", failure.Message);
        Assert.True(await Call(m => m.TaskLoading(Task.CompletedTask)));
    }

    [Fact]
    public async Task Clear_ends_a_pending_ShowError()
    {
        var shown = Call(m => m.ShowError(new Exception("a fermer")));
        WaitForMarkup("a fermer");

        // Clear removes every modal and also completes the pending ShowError task instead of
        // leaving it waiting.
        await Call(m => m.Clear());
        await shown.WaitAsync(TimeSpan.FromSeconds(5));
        _container.WaitForAssertion(() => Assert.Empty(_container.FindAll(".modal-container")));
    }

    [Fact]
    public async Task Newest_modal_is_stacked_on_top()
    {
        await Call(m => m.ShowLoading("Dessous"));
        await Call(m => m.ShowFullScreenLoading());

        _container.WaitForAssertion(() => Assert.Equal(2, _container.FindAll(".modal-container").Count));
        var layers = _container.FindAll(".modal-container");
        // The later modal gets z-index 1001 over 1000 and the first-modal-container class. That
        // class marks the top layer, not the first modal shown.
        Assert.Equal("z-index: 1000", layers[0].GetAttribute("style"));
        Assert.Equal("z-index: 1001", layers[1].GetAttribute("style"));
        Assert.False(layers[0].ClassList.Contains("first-modal-container"));
        Assert.True(layers[1].ClassList.Contains("first-modal-container"));
        Assert.Single(layers[1].QuerySelectorAll(".full-screen-loading-base"));
    }

    [Fact]
    public void InfoException_nests_the_inner_exception()
    {
        // Only the outer exception was thrown, so a single code element holds its stack trace. The
        // inner exception appears in the second details element.
        var view = Render<InfoException>(p => p.Add(x => x.Exception, Thrown(new Exception("externe", new Exception("interne")))));

        Assert.Contains("externe", view.Markup);
        Assert.Single(view.FindAll("code"));
        Assert.Contains("interne", view.FindAll("details")[1].TextContent);
    }
}
