/*
 * Three-part modal layout: a BaseModal whose content is a main-modal div holding header, body and
 * footer divs, each styled by its own class parameter and filled from the matching render
 * fragment. Size class, visibility and click-outside behaviour are passed straight through to the
 * BaseModal, while visibility changes coming back are forwarded to this component's parent through
 * IsShownChanged. LoadingModal builds on it by supplying only the fragments.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace com.evrivo.lib.modals.GenericModals;

public partial class LayoutModal : ComponentBase
{
    /// <summary>
    /// Defaults to false and is always passed on, so a BaseModal inside this layout closes on
    /// backdrop click only when the caller opts in, unlike a bare BaseModal whose default is true.
    /// </summary>
    [Parameter] public bool CloseOnClickOutside { get; set; } 
    
    
    [Parameter] public string HeaderClass { get; set; } = "header-modal";
    [Parameter] public string BodyClass { get; set; } = "body-modal";
    [Parameter] public string FooterClass { get; set; } = "footer-modal";
    
    [Parameter] public string Class { get; set; } = "medium-modal";
    
    
    /// <summary>
    /// Any of the three may be null; the matching section div is still rendered, only empty.
    /// </summary>
    [Parameter] public RenderFragment? Header { get; set; }
    [Parameter] public RenderFragment? Body { get; set; }
    [Parameter] public RenderFragment? Footer { get; set; }
    
    
    [Parameter] public bool IsShown { get; set; }
    public bool BoundIsShown
    {
        get => IsShown;
        set => IsShownChanged.InvokeAsync(value);
    }
    [Parameter] public EventCallback<bool> IsShownChanged { get; set; }
    
    private BaseModal _baseModal;
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<BaseModal>(0);
        __builder.AddComponentParameter(1, "CloseOnClickOutside", CloseOnClickOutside);
        __builder.AddComponentParameter(2, "Class", Class);
        __builder.AddComponentParameter(3, "IsShown", this.BoundIsShown);
        __builder.AddComponentParameter(4, "IsShownChanged", EventCallback.Factory.Create<bool>(this, __value => BoundIsShown = __value));
        __builder.AddAttribute(5, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenElement(6, "div");
            __builder2.AddAttribute(7, "class", "main-modal");
            
            __builder2.OpenElement(8, "div");
            __builder2.AddAttribute(9, "class", HeaderClass);
            __builder2.AddContent(10, Header);
            __builder2.CloseElement(); 
            __builder2.AddContent(11, "\n        ");
            __builder2.OpenElement(12, "div");
            __builder2.AddAttribute(13, "class", BodyClass);
            __builder2.AddContent(14, Body);
            __builder2.CloseElement(); 
            __builder2.AddContent(15, "\n        ");
            __builder2.OpenElement(16, "div");
            __builder2.AddAttribute(17, "class", FooterClass);
            __builder2.AddContent(18, Footer);
            __builder2.CloseElement();
            
            __builder2.CloseElement();
        }));
        // This captured reference is what Update refreshes after re-rendering the layout.
        __builder.AddComponentReferenceCapture(19, __value => _baseModal = (BaseModal)__value);
        __builder.CloseComponent();
    }
    
    
    public async Task Update()
    {
        this.StateHasChanged();

        await Task.Delay(1);
        await _baseModal.Update();
    }
}
