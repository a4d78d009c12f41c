/*
 * Yes/no dialog whose caller can await the user's answer. AwaitResult can open the dialog, then
 * waits on a cancellation token and returns Result. The click handlers store Result before
 * closing, and the close through BoundIsShown cancels that token, which ends the wait. The
 * handlers and AwaitResult share ResultAvailable, Result and the token source.
 */
using com.evrivo.lib.modals.Abstractions.Interfaces;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace com.evrivo.lib.modals.GenericModals
{
    public partial class BooleanResultModal : ComponentBase, IResultModal<bool>, IDisposable
    {
        [Parameter] public string Title { get; set; } = "Error";
        [Parameter] public string Message { get; set; }

        [Parameter] public string HeaderClass { get; set; } = "header-modal";
        [Parameter] public string BodyClass { get; set; } = "body-modal";
        [Parameter] public string FooterClass { get; set; } = "footer-modal";
        [Parameter] public string Class { get; set; } = "medium-modal";

        /// <summary>
        /// When set, this replaces the default close, so the dialog stays open and a pending
        /// AwaitResult keeps waiting until something else closes it.
        /// </summary>
        [Parameter] public Action OnClickTrue { get; set; }
        [Parameter] public Action OnClickFalse { get; set; }

        [Parameter] public string TrueBtnText { get; set; } = "Oui";
        [Parameter] public string FalseBtnText { get; set; } = "Non";


        [Parameter] public bool IsShown { get; set; }
        /// <summary>
        /// Only a change from shown to hidden marks the result available and wakes AwaitResult. For
        /// example, with IsShown true and value false, ResultAvailable becomes true and the delay
        /// is cancelled; setting true only notifies the parent.
        /// </summary>
        public bool BoundIsShown 
        { 
            get => IsShown;
            set {
                if(value == false && value != this.IsShown) {
                    ResultAvailable = true;
                    _resultCancelation.Cancel();
                }

                IsShownChanged.InvokeAsync(value);
                IsShown = value;
            }
        }

        [Parameter]
        public EventCallback<bool> IsShownChanged { get; set; }
        [Parameter] public bool CloseOnClickOutside { get; set; }
        private FormModal _formModal { get; set; }
        /// <summary>
        /// A cancelled source cannot be reset, so AwaitResult replaces it once cancelled.
        /// </summary>
        private CancellationTokenSource _resultCancelation = new CancellationTokenSource();

        /// <summary>
        /// Result is written before closing so the woken wait reads the chosen value.
        /// </summary>
        private async void _onClickTrue(){
            Result = true;

            if(OnClickTrue != null){
                OnClickTrue?.Invoke();
            }else{
                BoundIsShown = false;
            }

            await Update();
        }
        private async void _onClickFalse(){
            Result = false;

            if(OnClickFalse != null){
                OnClickFalse?.Invoke();
            }else{
                BoundIsShown = false;
            }

            await Update();
        }

        public override async Task SetParametersAsync(ParameterView parameters)
        {
            // This is compared before base.SetParametersAsync overwrites IsShown, so only a real
            // change from the parent triggers Update.
            bool isShownUpdated = parameters.TryGetValue<bool>(nameof(IsShown), out var isShown) && !EqualityComparer<bool>.Default.Equals(isShown, this.IsShown);
            await base.SetParametersAsync(parameters);

            if (isShownUpdated)
            {
               await Update();
            }
        }

        private async Task Update(){
            this.StateHasChanged();
            await Task.Delay(1);
        }

        public bool ResultAvailable { get; internal set; }

        public bool Result { get; internal set; }

        /// <summary>
        /// Timeout is in ticks, one hour by default, and a wait that runs out throws
        /// TimeoutException. The result flags are reset only when this call opens the dialog.
        /// </summary>
        public async Task<bool> AwaitResult(bool forceShow = true, long Timeout = TimeSpan.TicksPerHour)
        {
            if(BoundIsShown == false && forceShow)
            {
                await ResetResult();
                BoundIsShown = true;
                await Update();
            }

            // A source cancelled by an earlier close would end the delay at once, so it is swapped
            // for a fresh one first.
            if(_resultCancelation.IsCancellationRequested) 
            {
                _resultCancelation.Dispose();
                _resultCancelation = new CancellationTokenSource();
            }

            if(!ResultAvailable){
                try
                {
                    await Task.Delay(new TimeSpan(Timeout), _resultCancelation.Token);
                }
                catch (TaskCanceledException) {}
            }

            if(!ResultAvailable)
                throw new TimeoutException();
            
            return this.Result;
        }

        public async Task ResetResult(){
            this.Result = false;
            this.ResultAvailable = false;
            await Update();
        }

        public void Dispose(){
            _resultCancelation.Dispose();
        }
    }
}
