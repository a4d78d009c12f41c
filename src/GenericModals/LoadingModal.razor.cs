/*
 * Small loading dialog built on LayoutModal: the header shows Title and the body stacks the Detail
 * text in an h4 above an animated spinner, centred with flexbox. No footer is supplied, and
 * visibility is passed down and reported back through IsShownChanged like the other wrappers.
 * ModalContainer sets Title and Detail directly on its instance before showing it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace com.evrivo.lib.modals.GenericModals;

public partial class LoadingModal : ComponentBase
{
    [Parameter] public string Class { get; set; } = "small-modal";
    
    [Parameter] public string? Title { get; set; } = "Chargement";
    
    [Parameter] public bool IsShown { get; set; }
    public bool BoundIsShown
    {
        get => IsShown;
        set => IsShownChanged.InvokeAsync(value);
    }
    
    [Parameter] public EventCallback<bool> IsShownChanged { get; set; }
    
    /// <summary>
    /// When null, the h4 is rendered empty and only the spinner is visible.
    /// </summary>
    [Parameter] public string? Detail { get; set; } = null;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // CloseOnClickOutside is not set, so LayoutModal's false default applies and a backdrop
        // click leaves this dialog open.
        __builder.OpenComponent<LayoutModal>(0);
        __builder.AddComponentParameter(1, "Class", Class);
        __builder.AddComponentParameter(2, "IsShown", this.BoundIsShown);
        __builder.AddComponentParameter(3, "IsShownChanged", EventCallback.Factory.Create<bool>(this, __value => BoundIsShown = __value));
        __builder.AddAttribute(4, "Header", (RenderFragment)((__builder2) => {
            __builder2.AddContent(5, Title);
        }));
        __builder.AddAttribute(6, "Body", (RenderFragment)((__builder2) => {
            __builder2.OpenElement(7, "div");
            __builder2.AddAttribute(8, "style", "display: flex; flex-direction: column; justify-content: center; align-items: center;");
            __builder2.OpenElement(9, "h4");
            __builder2.AddContent(10, Detail);
            __builder2.CloseElement();
            __builder2.AddContent(11, "\n            ");
            __builder2.AddMarkupContent(12, "<div class=\"fa fa-spinner icon-spin fa-3x fa-fw\" role=\"status\"><span class=\"sr-only\"></span></div>");
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
