/*
 * Error dialog that shows an exception and lets a caller await its dismissal. ShowException stores
 * the exception and calls AwaitResult, which opens the dialog, resets the flags and waits until a
 * close through BoundIsShown cancels its token or the timeout passes. Result is never set to true
 * here, so a successful wait returns false.
 */
using com.evrivo.lib.modals.Abstractions.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace com.evrivo.lib.modals.GenericModals
{
    public partial class ErrorModal: ComponentBase, IResultModal<bool>, IDisposable
    {
        /// <summary>
        /// The exception is stored before the dialog is shown, so it is in place when the component
        /// renders.
        /// </summary>
        private Exception _exception { get; set; }
        [Parameter] public string Title { get; set; } = "Une erreur est survenue";
        [Parameter] public string CloseBtnText { get; set; } = "Fermer";

        /// <summary>
        /// Action à invoquer à la place du comportement par défaut quand on clique sur Ok (qui ferme le modal)
        /// </summary>
        [Parameter] public Action OnClickOk { get; set; }


        [Parameter] public bool IsShown { get; set; }
        /// <summary>
        /// This setter never assigns IsShown and only reports the value through IsShownChanged, so
        /// IsShown changes when the parent passes it back. A shown-to-hidden change still marks the
        /// result available and cancels the pending wait.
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
            }
        }

        [Parameter]
        public EventCallback<bool> IsShownChanged { get; set; }
        [Parameter] public bool CloseOnClickOutside { get; set; }


        [Parameter] public string Class { get; set; } = ModalClasses.MediumModal;
        [Parameter] public string HeaderClass { get; set; } = "header-modal";
        [Parameter] public string BodyClass { get; set; } = "body-modal";
        [Parameter] public string FooterClass { get; set; } = "footer-modal";

        private LayoutModal _layoutPopUp { get; set; }

        /// <summary>
        /// With OnClickOk set, the dialog is not closed here, so a pending AwaitResult keeps
        /// waiting until something else closes it.
        /// </summary>
        private void _onclickOk(){

            if(OnClickOk != null){
                OnClickOk?.Invoke();
            }else{
                BoundIsShown = false;
            }
        }

        /// <summary>
        /// This waits until the dialog is dismissed and returns 50 ms later. If the one-hour
        /// default timeout passes first, the TimeoutException from AwaitResult propagates.
        /// </summary>
        public async Task ShowException(Exception e){
            
            this._exception = e;

            await AwaitResult(true);

            await Task.Delay(50);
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

        private CancellationTokenSource _resultCancelation = new CancellationTokenSource();

        /// <summary>
        /// Timeout is in ticks, one hour by default. Flags are reset only when this call opens the
        /// dialog.
        /// </summary>
        public async Task<bool> AwaitResult(bool forceShow = true, long Timeout = TimeSpan.TicksPerHour)
        {
            if(!BoundIsShown && forceShow)
            {
                await ResetResult();
                BoundIsShown = true;
                await Update();
            }
            
            // A source already cancelled by an earlier close would end the delay immediately, so
            // it is replaced before waiting.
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

            // This is reached when the full delay elapses without the dialog being closed.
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
