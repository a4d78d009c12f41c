/*
 * Progress dialog that runs a caller-supplied workload while shown and reports whether it
 * finished. AwaitResult requires WorkLoad, opens the dialog and awaits the workload with a token.
 * In every outcome it then marks the result available, asks the parent to hide the dialog and
 * re-renders. Result is true only when the workload completes.
 */
using com.evrivo.lib.modals.Abstractions.Interfaces;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace com.evrivo.lib.modals.GenericModals
{
    public partial class TaskModal : ComponentBase, IDisposable, IResultModal<bool>
    {
        private LayoutModal _layoutPopUp;

        [Parameter] public bool IsShown { get; set; }
        /// <summary>
        /// This only reports visibility to the parent, and IsShown changes when the parent passes
        /// the value back.
        /// </summary>
        public bool BoundIsShown 
        { 
            get => IsShown; 
            set {
                IsShownChanged.InvokeAsync(value);
            }
        }
        [Parameter]
        public EventCallback<bool> IsShownChanged { get; set; }
        [Parameter] public string Detail { get; set; } = null;

        /// <summary>
        /// The layout is skipped while it is not yet captured, such as before the first render.
        /// </summary>
        private async Task Update(){
            this.StateHasChanged();
            await Task.Delay(1);

            if(_layoutPopUp != null)
                await _layoutPopUp.Update();
        }

        public void Dispose(){
            _resultCancelation.Dispose();
        }

        public bool ResultAvailable { get; internal set; }

        public bool Result { get; internal set; }

        [Parameter] public string Class { get; set; } = "small-modal";
        [Parameter] public string Title { get; set; } = "Chargement";

        private CancellationTokenSource _resultCancelation = new CancellationTokenSource();
        public delegate Task WorkLoadMethod(CancellationToken cancellationToken);
        /// <summary>
        /// This is not a component parameter, so it must be assigned through a component reference
        /// before AwaitResult.
        /// </summary>
        public WorkLoadMethod WorkLoad { get; set; } = null;

        public async Task<bool> AwaitResult(bool forceShow = true, long Timeout = TimeSpan.TicksPerHour)
        {
            if(WorkLoad == null) throw new ArgumentNullException(nameof(WorkLoad));

            if(BoundIsShown == false && forceShow)
            {
                await ResetResult();
                BoundIsShown = true;
                await Update();
            }

            if(_resultCancelation.IsCancellationRequested) 
            {
                _resultCancelation.Dispose();
                _resultCancelation = new CancellationTokenSource();
            }

            // A result left from an earlier run that was not reset is returned without running the
            // workload again.
            if(!ResultAvailable)
            {
                try
                {
                    await WorkLoad.Invoke(_resultCancelation.Token);
                    this.Result = true;
                }
                catch (TaskCanceledException) {
                    this.Result = false;
                }
                catch (Exception) {
                    this.Result = false;
                    throw;
                }
                finally {
                    // This runs even when an exception is rethrown, so the dialog is closed and
                    // the result marked available.
                    ResultAvailable = true;
                    this.BoundIsShown = false;
                    await Update();
                }
            }

            return this.Result;
        }

        public async Task ResetResult(){
            this.Result = false;
            this.ResultAvailable = false;
            await Update();
        }

	}
}
