/*
 * Holds one modal's content and settings without drawing anything itself; ModalContainer draws its
 * ChildContent. Visibility is tied to membership in the container's Modals list: IsShown set to
 * true adds the instance, false removes it, and list order gives the stacking. When a parameter
 * update changes IsShown, SetParametersAsync re-renders this component and the container so the
 * overlay list is redrawn.
 */
using com.evrivo.lib.modals.Abstractions.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace com.evrivo.lib.modals.GenericModals;

public partial class BaseModal : ComponentBase, IBaseModal
{
    [Inject] private IModalService? _modalService { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }
    
    /// <summary>
    /// Les deux styles par défaut : "small-modal" et "medium-modal"
    /// </summary>
    [Parameter] public string Class { get; set; } = "medium-modal";

    /// <summary>
    /// Indique si la modale doit se fermer si l'utilisateur clique sur sa partie transparante
    /// </summary>
    [Parameter] public bool CloseOnClickOutside { get; set; } = true;




    private IModalContainer? _modalContainer => _modalService!.Container;
    /// <summary>
    /// Stacking order comes from list position: the third registered modal (index 2) gets 1002,
    /// while an unregistered modal or a missing container gives 999.
    /// </summary>
    public int ZIndex => 1000 + (_modalContainer?.Modals.IndexOf(this) ?? -1);
    
    
    // Note : on ne peut pas utiliser les champs privés de [Parameter]
    public bool BoundIsShown
    {
        get => IsShown;
        // The setter does not change IsShown; it asks the parent to, and the new value comes back
        // through parameters.
        set => IsShownChanged.InvokeAsync(value); 
    }

    public bool? _isShown = null; 
    [Parameter] public bool IsShown 
    {
        // Computed once from list membership and then cached, so later reads return the cached
        // value until the setter replaces it.
        get => _isShown ??= (_modalContainer?.Modals.Contains(this) ?? false) ;
        set
        {
            if (_modalContainer != null)
            {
                // Reading IsShown here gives the value from before this assignment, so an already
                // shown modal is not added twice.
                if (value && !IsShown)
                {
                    _modalContainer.Modals.Add(this);
                }
                
                if (!value)
                {
                    _modalContainer.Modals.Remove(this);
                }
            }
            _isShown = value;
        }
    }

    [Parameter]
    public EventCallback<bool> IsShownChanged { get; set; }
    
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
    }

    public async Task Update()
    {
        this.StateHasChanged();
        _modalContainer?.Update();
        await Task.Delay(1);
    }
    
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // Compared before base.SetParametersAsync applies the new value, so Update runs only when
        // visibility actually changes.
        var isShownUpdated = parameters.TryGetValue(nameof(this.IsShown), out bool value) && value != this.IsShown;
        await base.SetParametersAsync(parameters);
        if (isShownUpdated) { await Update(); }
    }


}
