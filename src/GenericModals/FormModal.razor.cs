/*
 * Generic form dialog that wraps child content with validate and cancel buttons. Each button runs
 * the caller's action when one is given, and otherwise asks the parent to hide the dialog through
 * IsShownChanged. The parent owns visibility: BoundIsShown only reports the new value, and every
 * assignment to IsShown re-renders.
 */
using com.evrivo.lib.modals.Composants;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace com.evrivo.lib.modals.GenericModals
{
    public partial class FormModal : ComponentBase
    {
        [Parameter] public string Title { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }
        private LayoutModal _layoutPopUp { get; set; }

        [Parameter] public Action OnClickAnnuler { get; set; }
        [Parameter] public Action OnClickValider { get; set; }
        [Parameter] public DisplayOption DisplayOpt { get; set; } = DisplayOption.Default;

        [Parameter] public string HeaderClass { get; set; } = "header-modal";
        [Parameter] public string BodyClass { get; set; } = "body-modal";
        [Parameter] public string FooterClass { get; set; } = "footer-modal";
        [Parameter] public string Class { get; set; } = ModalClasses.MediumModal;
        [Parameter] public string ValidationBtnText { get; set; } = "Valider";
        [Parameter] public string FermerBtnText { get; set; } = "Fermer";

        public enum DisplayOption { Default, CloseInHeader, HideClose}

        private bool _isShown;
        /// <summary>
        /// Every assignment, including each parameter pass from the parent, calls StateHasChanged.
        /// </summary>
        [Parameter]
        public bool IsShown {
            get => _isShown; 
            set{
                _isShown = value;
                this.StateHasChanged();
            }
        }
        /// <summary>
        /// Setting this leaves IsShown unchanged, so the dialog closes only once the parent writes
        /// the value back.
        /// </summary>
        public bool BoundIsShown 
        { 
            get => IsShown; 
            set => IsShownChanged.InvokeAsync(value);
        }
        [Parameter]
        public EventCallback<bool> IsShownChanged { get; set; }

        [Parameter] public bool CloseOnClickOutside { get; set; }
        [Parameter] public bool ReadOnly { get; set; } = false;

        /// <summary>
        /// A supplied OnClickAnnuler replaces closing, so that action must hide the dialog itself
        /// if needed.
        /// </summary>
        private void _onclickAnnuler(){
            
            if(OnClickAnnuler != null){
               OnClickAnnuler?.Invoke();
            }else{
                BoundIsShown = false;
            }
        }

        private void _onclickValider(){

            if(OnClickValider != null){
               OnClickValider?.Invoke();
            }else{
                BoundIsShown = false;
            }
        }

        /// <summary>
        /// This refreshes this component, yields a millisecond, then refreshes the inner layout.
        /// _layoutPopUp is used without a null check, so the component must have rendered first.
        /// </summary>
        public async Task Update(){
            this.StateHasChanged();
            await Task.Delay(1);
            await _layoutPopUp.Update();
        }

    }
}
