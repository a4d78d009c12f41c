/*
 * Implements an info modal whose caller can await a boolean result. The modal is shown through
 * BoundIsShown or AwaitResult. Closing it through BoundIsShown marks the result available and
 * cancels the pending delay, which wakes AwaitResult. The OK handler sets Result to true before
 * closing, so any other way of closing yields false. A change to IsShown triggers a render and
 * then a layout refresh.
 */
using com.evrivo.lib.modals.Abstractions.Interfaces;
using Microsoft.AspNetCore.Components;

namespace com.evrivo.lib.modals.GenericModals;
public partial class InfoModal:
    IResultModal<bool>, IDisposable
{
    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string Message { get; set; }

    [Parameter]
    public string ValidationBtnText { get; set; }

    [Parameter]
    public Action OnClickOk { get; set; }

    [Parameter]
    public bool IsShown { get; set; } = false;
    public bool BoundIsShown
    {
        get => IsShown;
        set
        {
            // Only a change from shown to hidden ends the wait; setting false while the modal is
            // already hidden leaves any pending result untouched.
            if (value == false && value != IsShown)
            {
                ResultAvailable = true;
                _resultCancelation.Cancel();
            }
            IsShownChanged.InvokeAsync(value);
        }
    }
    [Parameter]
    public EventCallback<bool> IsShownChanged { get; set; }

    [Parameter]
    public bool CloseOnClickOutside { get; set; } = false;

    [Parameter]
    public string Class { get; set; } = ModalClasses.MediumModal;
    [Parameter]
    public string HeaderClass { get; set; } = "header-modal";
    [Parameter]
    public string BodyClass { get; set; } = "body-modal";
    [Parameter]
    public string FooterClass { get; set; } = "footer-modal";

    private LayoutModal _layoutPopUp { get; set; }
    /// <summary>
    /// When OnClickOk is supplied, closing is left to that callback; Result is already true either
    /// way.
    /// </summary>
    private void _onclickOk()
    {
        Result = true;
        if(OnClickOk != null)
        {
            OnClickOk?.Invoke();
        }else
        {
            BoundIsShown = false;
        }
    }

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // Compared before base applies the parameters, because afterwards IsShown already holds
        // the new value.
        bool isShownUpdated = parameters.TryGetValue<bool>("IsShown", out var newValue)
            && !EqualityComparer<bool>.Default.Equals(newValue, this.IsShown);

        await base.SetParametersAsync(parameters);

        if (isShownUpdated)
        {
            await this.Update();
        }
    }
    private async Task Update()
    {
        this.StateHasChanged();

        await Task.Delay(1); // wait next frame for effective show 
        await _layoutPopUp.Update();
    }

    #region IResultModal
    private CancellationTokenSource _resultCancelation = new();
    public bool ResultAvailable { get; internal set; } = false;
    public bool Result { get; internal set; } = default;

    /// <summary>
    /// Timeout is in ticks of 100 ns; the default is one hour. Closing
    /// without confirming yields false.
    /// </summary>
    public async Task<bool> AwaitResult(bool forceShow = true, long Timeout = TimeSpan.TicksPerHour)
    {
        // The result is reset only when this call itself opens the modal; awaiting an already open
        // modal keeps its current state.
        if (!BoundIsShown && forceShow)
        {
            await ResetResult();
            BoundIsShown = true;
            await Update();
        }
        // A source cancelled by an earlier close cannot be reused, so it is replaced before
        // waiting.
        if (_resultCancelation.IsCancellationRequested)
        {
            _resultCancelation.Dispose();
            _resultCancelation = new();
        }

        if (!ResultAvailable)
        {
            try
            {
                // Timeout counts 100 ns ticks, so 10,000,000 waits one second; a close cancels the
                // delay early and the resulting exception is swallowed.
                await Task.Delay(new TimeSpan(Timeout), _resultCancelation.Token);
            }
            catch (TaskCanceledException) { }
        }

        // Reaching this point without a result means the full delay elapsed while the modal stayed
        // open.
        if (!ResultAvailable)
        {
            throw new TimeoutException();
        }
        else
        {
            return Result;
        }
    }

    public async Task ResetResult()
    {
        // Clearing these makes the next AwaitResult wait again instead of returning a stale value.
        Result = default;
        ResultAvailable = false;
        await Update();
    }

    public void Dispose()
    {
        _resultCancelation.Dispose();
    }

    #endregion
}
