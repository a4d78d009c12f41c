/*
 * Full-screen spinner overlay: wraps a BaseModal with the fixed class full-screen-loading-base and
 * places a div carrying Class, an icon class list by default, inside it. IsShown flows down to the
 * BaseModal, and close requests come back up through IsShownChanged to the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace com.evrivo.lib.modals.GenericModals;

public partial class FullScreenLoadingModal : ComponentBase
{
    [Parameter] public string Class { get; set; } = "fa fa-spinner icon-spin full-screen-font";


    [Parameter] public bool IsShown { get; set; }

    public bool BoundIsShown
    {
        get => IsShown;
        set => IsShownChanged.InvokeAsync(value);
    }

    [Parameter] public EventCallback<bool> IsShownChanged { get; set; }

    private BaseModal? _baseModal;
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<BaseModal>(0);
        __builder.AddComponentParameter(1, "Class", "full-screen-loading-base");
        __builder.AddComponentParameter(2, "IsShown", this.BoundIsShown);
        // No CloseOnClickOutside is passed, so the BaseModal keeps its default of true and a
        // backdrop click asks the parent to hide this overlay.
        __builder.AddComponentParameter(3, "IsShownChanged", EventCallback.Factory.Create<bool>(this, __value => BoundIsShown = __value));
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenElement(5, "div");
            __builder2.AddAttribute(6, "class", Class);
            __builder2.AddMarkupContent(7, "<span class=\"sr-only\"></span>");
            __builder2.CloseElement();
        }));
        __builder.AddComponentReferenceCapture(8, __value => _baseModal = (BaseModal)__value);
        __builder.CloseComponent();
    }

    /// <summary>
    /// Re-renders this component, yields briefly so that render can happen, then refreshes the
    /// captured BaseModal and, through it, the container.
    /// </summary>
    public async Task Update()
    {
        this.StateHasChanged();

        await Task.Delay(1);
        await _baseModal.Update();
    }
}
