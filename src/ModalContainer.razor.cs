/*
 * Hosts every modal of the application along with the built-in dialogs. On initialization it
 * registers itself as the container of the injected IModalService, so service calls and each
 * BaseModal's visibility changes reach this instance. Rendering draws every shown entry of Modals
 * as a backdrop div with its own z-index and a clickable background, then instantiates the info,
 * loading, error, task, boolean-choice and full-screen loading modals and captures references to
 * them. The public methods fill those references and then either flip a visibility flag and
 * re-render, or await the modal's own result.
 */
using com.evrivo.lib.modals.Abstractions.Interfaces;
using com.evrivo.lib.modals.GenericModals;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace com.evrivo.lib.modals;

#pragma warning disable CA1416 
public partial class ModalContainer : ComponentBase, IModalContainer
{
    [Inject] private IModalService _modalService { get; set; }

    /// <summary>
    /// Filled and emptied by BaseModal.IsShown; the order is opening order, so the last entry is
    /// the topmost modal.
    /// </summary>
    public List<IBaseModal> Modals { get; set; } = new List<IBaseModal>();

    /// <summary>
    /// Guards TaskLoading and BooleanResul so that only one call of each is waiting at a time.
    /// </summary>
    private bool _taskLoadingWorking;
    private bool _booleanResultModalShown;
    
    private bool _showInfo;
    private bool _showLoading;
    private bool _showTaskModal;
    private bool _showBooleanResultModal;
    private bool _showError;
    private bool _showFullScreenLoading;

    
    private InfoModal _infoModal;
    private LoadingModal _loadingModal;
    private TaskModal _taskModal;
    private BooleanResultModal _booleanResultModal;
    private ErrorModal _errorModal;
    private FullScreenLoadingModal _fullScreenLoadingModal;
    
    public async Task ShowError(Exception exception)
    {
        await  _errorModal.ShowException(exception);
    }
    public async Task ShowInfo(string title, string message)
    {
        // Values are written straight onto the captured component before it is shown, so this
        // requires the first render to have happened.
        _infoModal.Title = title;
        _infoModal.Message = message;
        
        await _infoModal.AwaitResult();
        await Task.Delay(50);
    }

    public async Task ShowLoading(string title = "Chargement", string detail = null)
    {
        _loadingModal.Title = title;
        _loadingModal.Detail = detail;
        // Setting the flag and re-rendering passes IsShown=true down through LoadingModal and
        // LayoutModal to its BaseModal, whose setter adds it to Modals.
        _showLoading = true;
        await Update();
    }
    public async Task HideLoading()
    {
        _showLoading = false;
        await Update();
    }
    
    public async Task ShowFullScreenLoading()
    {
        _showFullScreenLoading = true;
        await Update();
    }
    public async Task HideFullScreenLoading()
    {
        _showFullScreenLoading = false;
        await Update();
    }
    
    public async Task<bool> TaskLoading(Task task, string title = "Chargement", string? detail = null)
    {
        // A second call while one is still waiting throws instead of replacing the workload.
        if(_taskLoadingWorking)
            throw new DuplicateWaitObjectException("Une tâche est déjà en cours dans la modale de chargemet");

        _taskLoadingWorking = true;
            
        _taskModal.Title = title;
        _taskModal.Detail = detail;
        // The workload ignores its argument and only awaits the caller's task; the returned bool
        // is whatever TaskModal.AwaitResult yields.
        _taskModal.WorkLoad = async _ =>
        {
            await task;
        };

        try
        {
            return await _taskModal.AwaitResult();
        }
        finally
        {
            // Cleared however the wait ends, a faulted task included, so the next call works.
            _taskLoadingWorking = false;
        }
    }
    
    public async Task<bool> BooleanResul(string title, string message, string trueBtnText = "Oui", string falseBtnText = "Non")
    {
        if(_booleanResultModalShown)
            throw new DuplicateWaitObjectException("Une modale \"BooleanResul\" est déjà affichée");
        
        _booleanResultModalShown = true;
        
        _booleanResultModal.Title = title;
        _booleanResultModal.Message = message;
        _booleanResultModal.TrueBtnText = trueBtnText;
        _booleanResultModal.FalseBtnText = falseBtnText;

        try
        {
            return await _booleanResultModal.AwaitResult();
        }
        finally
        {
            // Cleared even when the wait times out, so the next call works.
            _booleanResultModalShown = false;
        }
    }
    
    public async Task Clear()
    {
        // Iterates over a copy, so changes to Modals made while modals close do not affect the
        // loop; popping yields the most recently opened modal first. For [A, B, C], C closes
        // first, then B, then A.
        Stack<IBaseModal> stack = new Stack<IBaseModal>(Modals);
        while (stack.Any())
        {
            // Every entry must be a BaseModal, otherwise the cast throws.
            BaseModal modal = (BaseModal)stack.Pop();
 
            // Goes through the IsShownChanged chain, so the flag owned by the parent, such as
            // _showLoading, is reset as well.
            modal.BoundIsShown = false;
        }

        await Update();
    }
    
    // Affichage
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The <div> containing the different modals
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "modals-general-container");
        // Only entries with IsShown true are drawn, and the loop again assumes every entry is a
        // BaseModal.
        foreach (BaseModal modal in Modals)
        {
            if (modal.IsShown)
            {
                __builder.OpenElement(3, "div");
                // The last entry in Modals, the most recently opened, gets the extra
                // first-modal-container class. With Modals [A, B] both shown, B gets the class and
                // z-index 1001 while A gets 1000.
                __builder.AddAttribute(4, "class", "modal-container " + (Modals.Last() == modal
                    ? "first-modal-container"
                    : ""));
                __builder.AddAttribute(5, "style", $"z-index: {modal.ZIndex}");
                // A click on the dark background reaches OutsideClick with the modal captured by
                // this iteration.
                __builder.AddAttribute(6, "onclick", new Action(() =>
                {
                    OutsideClick(modal);
                }));
                // The actual modal content
                __builder.OpenElement(8, "div");
                __builder.AddAttribute(9, "class", "modal-evrivo " + modal.Class);
                // Stops clicks inside the modal from bubbling up to the background handler, so
                // they never close it.
                __builder.AddEventStopPropagationAttribute(10, "onclick", true);
                __builder.AddContent(12, modal.ChildContent);

                // Fermeture de la div qui englobe la modale
                __builder.CloseElement(); 
                // Fermeture de div ui gade le fond sombre
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();
        
        
        __builder.AddContent(13, @"

");
        
        // Instanciation des différentes Modals
        
        __builder.OpenComponent<InfoModal>(14);
        __builder.AddComponentParameter(15, "IsShown", _showInfo);
        __builder.AddComponentParameter(16, "IsShownChanged", EventCallback.Factory.Create<bool>(this, __value => _showInfo = __value));
        // Reference captures are how the public methods reach these instances; they stay null
        // until the first render completes.
        __builder.AddComponentReferenceCapture(17, __value => _infoModal = (InfoModal)__value);
        __builder.CloseComponent();
        
        __builder.AddContent(18, @"
");
        __builder.OpenComponent<LoadingModal>(19);
        __builder.AddComponentParameter(20, "IsShown", _showLoading);
        __builder.AddComponentParameter(21, "IsShownChanged", EventCallback.Factory.Create<bool>(this, __value => _showLoading = __value));
        __builder.AddComponentReferenceCapture(22, __value => _loadingModal = (LoadingModal)__value);
        __builder.CloseComponent();
        
        __builder.AddContent(23, @"
");
        __builder.OpenComponent<ErrorModal>(24);
        __builder.AddComponentParameter(25, "IsShown", _showError);
        __builder.AddComponentParameter(26, "IsShownChanged", EventCallback.Factory.Create<bool>(this, __value => _showError = __value));
        __builder.AddComponentReferenceCapture(27, __value => _errorModal = (ErrorModal)__value);
        __builder.CloseComponent();
        
        __builder.AddContent(28, @"

");
        __builder.OpenComponent<TaskModal>(29);
        __builder.AddComponentParameter(30, "IsShown", _showTaskModal);
        __builder.AddComponentParameter(31, "IsShownChanged", EventCallback.Factory.Create<bool>(this, __value => _showTaskModal = __value));
        __builder.AddComponentReferenceCapture(32, __value => _taskModal = (TaskModal)__value);
        __builder.CloseComponent();
        
        __builder.AddContent(33, @"

");
        __builder.OpenComponent<BooleanResultModal>(34);
        __builder.AddComponentParameter(35, "IsShown", _showBooleanResultModal);
        __builder.AddComponentParameter(36, "IsShownChanged", EventCallback.Factory.Create<bool>(this, __value => _showBooleanResultModal = __value));
        __builder.AddComponentReferenceCapture(37, __value => _booleanResultModal = (BooleanResultModal)__value);
        __builder.CloseComponent();
        
        __builder.AddContent(38, @"

");
        __builder.OpenComponent<FullScreenLoadingModal>(39);
        __builder.AddComponentParameter(40, "IsShown", _showFullScreenLoading);
        __builder.AddComponentParameter(41, "IsShownChanged", EventCallback.Factory.Create<bool>(this, __value => _showFullScreenLoading = __value));
        __builder.AddComponentReferenceCapture(42, __value => _fullScreenLoadingModal = (FullScreenLoadingModal)__value);
        __builder.CloseComponent();
    }



    public int Position { get; set; } = 0;
    
    //Méthodes
    protected override void OnInitialized()
    {
        // Registration point: ModalService forwards every call to this instance, and BaseModal
        // reads the container from the service in order to register itself.
        _modalService.Container = this;
        base.OnInitialized();
    }

    private void OutsideClick(BaseModal modal)
    {
        // Modals with CloseOnClickOutside false ignore background clicks.
        if (modal.CloseOnClickOutside)
        {
            modal.BoundIsShown = false;
        }
    }

    public async Task Update()
    {
        // Queues a re-render, then yields for one millisecond so it can run before the caller
        // continues.
        StateHasChanged();
        await Task.Delay(1);
    }
}
#pragma warning restore CA1416 
